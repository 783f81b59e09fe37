/*
 * Empty view model for the address search page; it adds nothing to BaseViewModel.
 */
using Ixlevia.BusinessLogic;
using Ixlevia.Core;
using Ixlevia.Model;

namespace Ixlevia.ViewModel
{
    public class AddressSearchPageViewModel : BaseViewModel
    {

    }
}
