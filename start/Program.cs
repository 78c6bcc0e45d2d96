using System;
using System.Diagnostics;
using System.Threading;
using Headless;
using MistaksInHaramin.HelperClasses;
using MistaksInHaramin.Helpers;
using MistaksInHaramin.Pages;
using Xamarin.Forms;

namespace MistaksInHaramin.Start
{
    /// <summary>
    /// The platform head: starts the app on the headless phone platform, as the Android head
    /// does on a phone. Its argument is the API server's address; without one the phone is offline.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Platform.Init();
            RegisterServices();
            var serverUrl = args.Length > 0 ? args[0] : null;
            var app = StartApp(serverUrl);

            var finished = WaitForWelcome(TimeSpan.FromMinutes(1));
            foreach (var page in new[] { WelcomePage.MakkaPage, WelcomePage.MadinaPage })
                Console.WriteLine(page.ViewModel.DescriptionText + " | access button " + (page.ViewModel.IsVisibleButton ? "visible" : "hidden"));
            return finished ? 0 : 1;
        }

        public static void RegisterServices()
        {
            DependencyService.Register<ISQLite, SQLiteService>();
            DependencyService.Register<INetworkConnection, NetworkConnection>();
            DependencyService.Register<ILocationProvider, LocationProvider>();
            DependencyService.Register<IShareable, Shareable>();
        }

        /// <summary>
        /// Points the app at the server, or takes the phone offline when there is none, and starts
        /// a new App.
        /// </summary>
        public static App StartApp(string serverUrl)
        {
            NetworkConnection.Connected = serverUrl != null;
            if (serverUrl != null)
                Settings.ServerUrl = serverUrl.TrimEnd('/');
            var app = new App();
            Platform.LoadApplication(app);
            return app;
        }

        /// <summary>
        /// True once both welcome pages have finished loading, false after the time-out.
        /// </summary>
        public static bool WaitForWelcome(TimeSpan timeout)
        {
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < timeout)
            {
                if (WelcomePage.MakkaPage.ViewModel.IsVisibleButton && WelcomePage.MadinaPage.ViewModel.IsVisibleButton)
                    return true;
                Thread.Sleep(20);
            }
            return false;
        }
    }
}
