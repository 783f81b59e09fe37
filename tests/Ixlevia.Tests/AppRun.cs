using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Ixlevia.AddressSearch.Uwp;
using Ixlevia.BusinessLogic;
using Ixlevia.Model;
using Ixlevia.ViewModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using WindowsStandIn;

namespace Ixlevia.Tests
{
    /// <summary>Starts the app as the host does, in a fresh host with its own app data.</summary>
    internal static class AppRun
    {
        public static Frame Start(string serverAddress = null, string email = null, bool signedInUser = true)
        {
            Host.Reset(Directory.CreateTempSubdirectory().FullName);
            Host.SignedInUser = signedInUser;
            // A new process starts without a phone cache fetched and without a logged-in token.
            typeof(AddressBusinessLogic).GetField("_isPhoneCacheInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            typeof(CoreBusinessLogic).GetProperty(nameof(CoreBusinessLogic.FullToken)).SetValue(null, null);

            AppSettings.ServerAddress = serverAddress ?? $"http://127.0.0.1:{ClosedPort()}/HostCmdLineApp/AddressSearchService/";
            if (email != null)
            {
                var settings = new AppSettings();
                settings.Initialize();
                settings.EmailAddress = email;
            }

            Application.Start(p => new App());
            return (Frame)Window.Current.Content;
        }

        /// <summary>Starts logged in as Anna and taps the main menu's tile of that context.</summary>
        public static void OpenTile(Server server, WorkflowSelectionContext context)
        {
            Start(server.Address, AppStartTests.Anna);
            var menu = (WorkflowSelectionViewModel)Page<WorkflowSelectionPage>().WorkflowSelection.DataContext;
            Tap(menu.NavigateToContextCommand, menu.WorkflowSelections.Single(w => w.Context == context));
        }

        /// <summary>The page that the window's frame shows, which must be of that type.</summary>
        public static T Page<T>() => Xunit.Assert.IsAssignableFrom<T>(((Frame)Window.Current.Content).Content);

        /// <summary>A tap on a control: the command that the view binds runs with its parameter.</summary>
        public static void Tap(System.Windows.Input.ICommand command, object parameter = null)
            => Host.Run(() => command.Execute(parameter));

        private static int ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
