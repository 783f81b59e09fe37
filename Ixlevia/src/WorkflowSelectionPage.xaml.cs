using Ixlevia.BusinessLogic;
using Ixlevia.View;
using System;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Ixlevia.Model;
using Ixlevia.ViewModel;
using Windows.UI.Xaml.Media.Imaging;

namespace Ixlevia
{
    public sealed partial class WorkflowSelectionPage : Page
    {
        private VersionInformationViewModel _versionInformationViewModel;
        /// <summary>
        /// Created in Page_Loaded, and stays null until the version panel is first filled.
        /// </summary>
        private CoreBusinessLogic _coreBusinessLogic;
        private AddressBusinessLogic _addressBusinessLogic;

        public WorkflowSelectionPage()
        {
            InitializeComponent();
        }

        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
            SystemNavigationManager.GetForCurrentView().AppViewBackButtonVisibility =
                AppViewBackButtonVisibility.Visible;

            if (this.WorkflowSelection.DataContext == null)
            {
                var wsvm = new WorkflowSelectionViewModel(this.Frame);

                wsvm.WorkflowSelections.Add(new WorkflowSelectionModel
                {
                    Context = WorkflowSelectionContext.AddressSearch,
                    Name = LocalizedStrings.GetString("AddressSearch"),
                    Image = new BitmapImage(new Uri("ms-appx:///Assets/icons/search.png"))
                });

                wsvm.WorkflowSelections.Add(new WorkflowSelectionModel
                {
                    Context = WorkflowSelectionContext.VisitorList,
                    Name = LocalizedStrings.GetString("VisitorList"),
                    Image = new BitmapImage(new Uri("ms-appx:///Assets/icons/team.png"))
                });

                wsvm.WorkflowSelections.Add(new WorkflowSelectionModel
                {
                    Context = WorkflowSelectionContext.TodoList,
                    Name = LocalizedStrings.GetString("TodoList"),
                    Image = new BitmapImage(new Uri("ms-appx:///Assets/icons/todos.png"))
                });

                // Unlike the other three tiles, this one sets no Name, so only its image
                // identifies it.
                wsvm.WorkflowSelections.Add(new WorkflowSelectionModel
                {
                    Context = WorkflowSelectionContext.Info,
                    Image = new BitmapImage(new Uri("ms-appx:///Assets/icons/info.png"))
                });

                this.WorkflowSelection.DataContext = wsvm;
            }

            if (this.VersionInformation.DataContext == null)
            {
                this._coreBusinessLogic = new CoreBusinessLogic();
                this._addressBusinessLogic = new AddressBusinessLogic();

                // Both objects finish initializing before GetServerVersion is called. If any await
                // here throws, VersionInformation.DataContext stays null, and the next load builds
                // fresh instances and tries again.
                await this._coreBusinessLogic.Initialize();
                await this._addressBusinessLogic.Initialize();

                this._versionInformationViewModel = new VersionInformationViewModel
                {
                    ClientVersion = CoreBusinessLogic.GetClientVersion(),
                    ServerVersion = await this._coreBusinessLogic.GetServerVersion()
                };

                // Assigned only after both versions are set.
                this.VersionInformation.DataContext = this._versionInformationViewModel;
            }
        }
    }
}
