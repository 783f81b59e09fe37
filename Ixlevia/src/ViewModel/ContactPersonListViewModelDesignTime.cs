/*
 * Design-time subclass that gives the contact list three sample contacts, so the view shows data
 * without running a search. The constructor passes a no-op search action to the base and then
 * calls Fill on itself. Fill takes the base type, so it can populate any
 * ContactPersonListViewModel.
 */
using Ixlevia.BusinessLogic;
using Ixlevia.Core;
using Ixlevia.Model;

namespace Ixlevia.ViewModel
{
    public class ContactPersonListViewModelDesignTime : ContactPersonListViewModel
    {
        /// <summary>
        /// The empty lambda means executing SearchCommand does nothing here.
        /// </summary>
        public ContactPersonListViewModelDesignTime() : base(searchExecutionAction: (args) => { })
        {
            Fill(viewModel: this);

        }

        public static void Fill(ContactPersonListViewModel viewModel)
        {
            // Keeps the view in its non-searching state while the samples are shown.
            viewModel.IsSearching = false;

            // Fill appends without clearing, so calling it twice on one instance lists each sample
            // twice.
            viewModel.ContactPersons.Add(new ContactPerson()
            {
                Name = "Anna Beispiel",
                PhoneNumberPrimary = "+43 699 10000001",
                PhoneNumberSecondary = "+43 000 3333 214",
                Email = "anna.beispiel@mail.example",
                Department = "A.B.C.D."
            });

            viewModel.ContactPersons.Add(new ContactPerson()
            {
                Name = "Lukas",
                PhoneNumberPrimary = "+43 676 1000002",
                PhoneNumberSecondary = "+43 000 3333 214",
                Email = "lukas.muster@mail.example",
                Department = "D.E.A."
            });

            viewModel.ContactPersons.Add(new ContactPerson()
            {
                Name = "Chimichanga",
                PhoneNumberPrimary = "+49 888 777 666",
                PhoneNumberSecondary = "+43 000 3333 214",
                Email = "chimichange.taccos@deadpool.com",
                Department = "Foobar"
            });
        }
    }
}
