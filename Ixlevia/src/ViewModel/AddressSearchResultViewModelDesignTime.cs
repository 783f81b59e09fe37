/*
 * Supplies a view model filled with sample results so a page can show populated data in the
 * designer without a frame or a live search. Fill is static and works on any
 * AddressSearchResultViewModel, so the same samples can also fill another instance.
 */
using Ixlevia.Model;
using Ixlevia.Core;
using Windows.Devices.Geolocation;
using Windows.UI.Xaml.Controls;
using Windows.ApplicationModel.Calls;
using Windows.UI.Popups;
using Windows.Services.Maps;
using Windows.System;

namespace Ixlevia.ViewModel
{
    public class AddressSearchResultViewModelDesignTime : AddressSearchResultViewModel
    {
        /// <summary>
        /// Passes a null frame, which leaves ShowDetailsCommand inert, then fills itself with the
        /// sample entries.
        /// </summary>
        public AddressSearchResultViewModelDesignTime() : base(null) => Fill(this);

        public static void Fill(AddressSearchResultViewModel viewModel)
        {
            // Clears the searching flag so loading indicators stay hidden. IsEmptyResult is left
            // untouched.
            viewModel.IsSearching = false;
            // Each sample has both phone numbers set, so both phone commands go to the call UI
            // rather than the error dialog.
            viewModel.SearchResults.Add(new Model.Address()
            {
                ErpId = "1337",
                Location = "Unterweitersdorf, Österreich",
                Name = "Anna Beispiel",
                ZipCode = "4210",
                PhoneNumberPrimary = "+43 666 777 888",
                PhoneNumberSecondary = "+43 000 3333 214",
                Email = "anna.beispiel@mail.example"
            });
            viewModel.SearchResults.Add(new Model.Address()
            {
                ErpId = "1742",
                Location = "Hagenberg, Österreich",
                Name = "Batman",
                ZipCode = "4232",
                PhoneNumberPrimary = "+44 777 888 999",
                PhoneNumberSecondary = "+43 000 3333 214",
                Email = "batman.robin@gotham.example"
            });
            viewModel.SearchResults.Add(new Model.Address()
            {
                ErpId = "D34DP00L",
                Location = "Badlands, Österreich",
                Name = "Chimichanga",
                ZipCode = "3111",
                PhoneNumberPrimary = "+49 888 777 666",
                PhoneNumberSecondary = "+43 000 3333 214",
                Email = "chimichange.taccos@badlands.example"
            });
        }
    }
}
