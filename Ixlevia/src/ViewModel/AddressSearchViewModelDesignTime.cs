/*
 * Gives the address search view a design-time instance whose address fields hold sample values.
 */
using Ixlevia.Model;

namespace Ixlevia.ViewModel
{
    public class AddressSearchViewModelDesignTime : AddressSearchViewModel
    {
        /// <summary>
        /// Two no-op delegates and a null third argument satisfy the base constructor without
        /// adding real behavior.
        /// </summary>
        public AddressSearchViewModelDesignTime()
            : base(o => { }, o => { }, null) => Fill(this);

        public static void Fill(AddressViewModel viewModel)
        {
            viewModel.ErpId = "13371742666";
            viewModel.Classification = "A";
            viewModel.Location = "Dummy Strasse 13/37, Neveland, Nirgendwo";
            viewModel.Name = "Max Mustermann";
            viewModel.ZipCode = "1742";
            viewModel.PhoneNumberPrimary = "+43 666 777 888";
            viewModel.PhoneNumberPrimary = "+43 666 888 999";
            viewModel.Email = "chimichanga@tacos.example";
            // Built last because it reads ZipCode and Name. With zip code 1742 it starts with
            // "1742 " followed by the name.
            viewModel.ShortDescription = $"{viewModel.ZipCode} {viewModel.Name}";
        }
    }
}
