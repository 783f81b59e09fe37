/*
 * Design-time subclass that builds the base with no contact person. Fill then sets a sample name,
 * two numbers, an e-mail and a department.
 */
using Ixlevia.BusinessLogic;
using Ixlevia.Core;
using Ixlevia.Model;

namespace Ixlevia.ViewModel
{
    public class ContactPersonViewModelDesignTime : ContactPersonViewModel
    {
        public ContactPersonViewModelDesignTime() : base(contactPerson: null)
        {
            Fill(viewModel: this);

        }

        /// <summary>
        /// Fill writes through the base's settable properties, so it accepts any
        /// ContactPersonViewModel.
        /// </summary>
        public static void Fill(ContactPersonViewModel viewModel)
        {
            viewModel.Name = "Max Mustermann";
            viewModel.PhoneNumberPrimary = "+43 666 777 888";
            viewModel.PhoneNumberSecondary = "+43 666 888 999";
            viewModel.Email = "chimichanga@taccos.com";
            viewModel.Department = "A.B.C.D";
        }
    }
}
