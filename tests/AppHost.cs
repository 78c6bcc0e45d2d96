using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MistaksInHaramin.Pages;
using MistaksInHaramin.Start;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MistaksInHaramin.Tests
{
    /// <summary>
    /// One phone for the whole run: a fresh data folder, the headless platform with the app's
    /// services, and the API server stand-in on a free loopback port serving a copy of its data.
    /// </summary>
    public static class AppHost
    {
        public static string ServerUrl { get; private set; }

        public static string ServerData { get; private set; }

        public static string PhoneData { get; private set; }

        [ModuleInitializer]
        internal static void Init()
        {
            var root = Path.Combine(Path.GetTempPath(), "mih-tests-" + Guid.NewGuid().ToString("N"));
            // The phone's data folder does not exist yet: the app makes it.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "phone"));
            PhoneData = Path.Combine(root, "phone", "MistaksInHaramin");
            ServerData = Path.Combine(root, "server");
            CopyFolder(Path.Combine(AppContext.BaseDirectory, "data"), ServerData);

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            ServerUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            ApiServer.Server.Start(ServerUrl + "/", ServerData);

            Headless.Platform.Init();
            Program.RegisterServices();
        }

        public static void CopyFolder(string from, string to)
        {
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }

        /// <summary>
        /// Forgets what earlier starts stored, as a fresh install would.
        /// </summary>
        public static void ClearSettings()
        {
            var path = Path.Combine(PhoneData, "settings.json");
            if (File.Exists(path))
                File.Delete(path);
        }

        /// <summary>
        /// Starts a new App, online or offline, and waits until its welcome pages have loaded.
        /// </summary>
        public static async Task<App> Launch(bool online = true)
        {
            var app = await Task.Run(() => Program.StartApp(online ? ServerUrl : null));
            await Eventually(() => WelcomePage.MakkaPage.ViewModel.IsVisibleButton && WelcomePage.MadinaPage.ViewModel.IsVisibleButton);
            return app;
        }

        /// <summary>
        /// A fresh install started online and entered, showing its home page.
        /// </summary>
        public static async Task<NavigationPage> StartAtHome()
        {
            ClearSettings();
            await Launch();
            Application.Current.MainPage = App.NavigationPage;
            return App.NavigationPage;
        }

        public static Page CurrentPage => App.NavigationPage.CurrentPage;

        public static async Task Eventually(Func<bool> condition, string what = "condition")
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), what + " not met in time");
                await Task.Delay(10);
            }
        }

        public static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var descendant in Descendants(child))
                    yield return descendant;
            }
        }

        public static List<T> All<T>(Element root, Func<T, bool> where = null) where T : Element
        {
            return Descendants(root).OfType<T>().Where(x => where == null || where(x)).ToList();
        }

        public static T One<T>(Element root, Func<T, bool> where = null) where T : Element
        {
            return Assert.Single(All(root, where));
        }

        public static Label Label(Element root, string text)
        {
            return One<Label>(root, x => x.Text == text);
        }

        public static void Tap(View view)
        {
            foreach (var recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                recognizer.SendTapped(view);
        }

        /// <summary>
        /// Taps an ExtendedImage and waits until its Clicked handlers have run.
        /// </summary>
        internal static async Task Click(CustomControl.ExtendedImage image)
        {
            var clicked = new TaskCompletionSource<bool>();
            EventHandler handler = (s, e) => clicked.TrySetResult(true);
            image.Clicked += handler;
            Tap(image);
            await clicked.Task.WaitAsync(TimeSpan.FromSeconds(10));
            image.Clicked -= handler;
        }

        public static async Task TapAndWait(View view, Func<bool> condition)
        {
            Tap(view);
            await Eventually(condition);
        }
    }
}
