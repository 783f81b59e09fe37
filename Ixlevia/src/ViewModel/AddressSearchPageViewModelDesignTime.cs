/*
 * Design-time subclass of the address search view model. Its constructor calls Fill on itself, and
 * Fill sets nothing, so instances carry no sample data.
 */
using Ixlevia.BusinessLogic;
using Ixlevia.Model;

namespace Ixlevia.ViewModel
{
    public class AddressSearchPageViewModelDesignTime : AddressSearchPageViewModel
    {
        public AddressSearchPageViewModelDesignTime()
        {
            Fill(viewModel: this);
        }

        public static void Fill(AddressSearchPageViewModelDesignTime viewModel)
        {
        }
    }
}
