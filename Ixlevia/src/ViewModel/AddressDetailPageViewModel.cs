/*
 * Backs the address detail page with a view model whose only state is whether the app's requested
 * theme is dark; a nested design-time subclass calls an empty Fill hook after construction.
 */
using Ixlevia.Core;
using Ixlevia.Model;

namespace Ixlevia.ViewModel
{
    public class AddressDetailPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Reads the application theme on every get and raises no change notification.
        /// </summary>
        public bool IsDarkThemeRequested { get => Windows.UI.Xaml.Application.Current.RequestedTheme == Windows.UI.Xaml.ApplicationTheme.Dark; }

        public AddressDetailPageViewModel()
        {
        }

        public class AddressDetailPageViewModelDesignTime : AddressDetailPageViewModel
        {
            public AddressDetailPageViewModelDesignTime() : base()
            {
                Fill(this);
            }

            public static void Fill(AddressDetailPageViewModel viewModel)
            {
            }
        }
    }
}
