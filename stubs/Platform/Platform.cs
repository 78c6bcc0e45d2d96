// Stand-in for the phone platform (a Xamarin.Forms platform such as Android; none is served or
// runs here). Headless: nothing is drawn. It gives Xamarin.Forms its platform services, a ticker
// with animations off, a phone screen, and the page events that a renderer sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Headless
{
    public static class Platform
    {
        static readonly HashSet<NavigationPage> hookedNavigationPages = new HashSet<NavigationPage>();

        /// <summary>
        /// The addresses the phone was asked to open, in order.
        /// </summary>
        public static List<Uri> OpenedUris { get; } = new List<Uri>();

        /// <summary>
        /// The alerts the pages displayed, in order; each is answered with its cancel button.
        /// </summary>
        public static List<AlertArguments> Alerts { get; } = new List<AlertArguments>();

        public static void Init()
        {
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneInfo();
            Ticker.SetDefault(new NoAnimationTicker());
            DependencyService.Register<SystemResourcesProvider>();
            // No dialog is shown: the alert's task completes inside the send, whereas Android
            // shows a dialog and completes the task only when the user taps a button.
            MessagingCenter.Subscribe<Page, AlertArguments>(Alerts, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine("alert: " + alert.Title + ": " + alert.Message);
                Alerts.Add(alert);
                alert.SetResult(false);
            });
        }

        /// <summary>
        /// Shows the application as a platform does: it starts it, shows its main page, and from
        /// then on sends Appearing and Disappearing as pages change, are pushed or are popped.
        /// </summary>
        public static void LoadApplication(Application application)
        {
            application.PropertyChanging += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    application.MainPage?.SendDisappearing();
            };
            application.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Show(application.MainPage);
            };
            application.ModalPushed += (s, e) =>
            {
                var stack = application.NavigationProxy.ModalStack;
                (stack.Count > 1 ? stack[stack.Count - 2] : application.MainPage).SendDisappearing();
                Appear(e.Modal);
            };
            application.ModalPopped += (s, e) =>
            {
                e.Modal.SendDisappearing();
                var stack = application.NavigationProxy.ModalStack;
                Appear(stack.Count > 0 ? stack[stack.Count - 1] : application.MainPage);
            };
            application.SendStart();
            Show(application.MainPage);
        }

        static void Show(Page page)
        {
            if (page is NavigationPage navigationPage && hookedNavigationPages.Add(navigationPage))
            {
                navigationPage.Pushed += (s, e) =>
                {
                    var stack = navigationPage.Navigation.NavigationStack;
                    if (stack.Count > 1)
                        stack[stack.Count - 2].SendDisappearing();
                    Appear(e.Page);
                };
                navigationPage.Popped += (s, e) =>
                {
                    e.Page.SendDisappearing();
                    Appear(navigationPage.CurrentPage);
                };
                navigationPage.PoppedToRoot += (s, e) =>
                {
                    foreach (var popped in ((PoppedToRootEventArgs)e).PoppedPages)
                        popped.SendDisappearing();
                    Appear(navigationPage.CurrentPage);
                };
            }
            if (page != null)
                Appear(page);
        }

        /// <summary>
        /// A page on screen has a renderer, so its alerts are shown.
        /// </summary>
        static void Appear(Page page)
        {
            page.IsPlatformEnabled = true;
            if (page is IPageContainer<Page> container && container.CurrentPage != null)
                container.CurrentPage.IsPlatformEnabled = true;
            page.SendAppearing();
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Runs the action at once on the calling thread, whereas Android posts it to the UI
            /// thread's queue and returns.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action)
            {
                action();
            }

            public Ticker CreateTicker()
            {
                return Ticker.Default;
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input)
            {
                return GetMD5Hash(input);
            }

            public string GetMD5Hash(string input)
            {
                using (var md5 = System.Security.Cryptography.MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small:
                    case NamedSize.Caption: return 12;
                    case NamedSize.Medium: return 16;
                    case NamedSize.Large: return 20;
                    case NamedSize.Title:
                    case NamedSize.Header: return 24;
                    case NamedSize.Subtitle: return 18;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name)
            {
                return Color.Default;
            }

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                return new System.Net.Http.HttpClient().GetStreamAsync(uri);
            }

            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                // Throws, whereas Android gives the app its isolated storage.
                throw new NotSupportedException("no isolated storage on the headless platform");
            }

            /// <summary>
            /// Logs and records the address, whereas Android hands it to another app to open.
            /// </summary>
            public void OpenUriAction(Uri uri)
            {
                Console.WriteLine("open: " + uri);
                OpenedUris.Add(uri);
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    if (!callback())
                        timer.Dispose();
                }, null, interval, interval);
            }

            public void QuitApplication()
            {
            }

            /// <summary>
            /// Reports every native view as 0 by 0, whereas Android measures the native control.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                return new SizeRequest(new Size(0, 0));
            }
        }

        class NoAnimationTicker : Ticker
        {
            public override bool SystemEnabled => false;

            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }

        /// <summary>
        /// A fixed 360 by 640 screen at scale 1, whereas a real device reports its own size and
        /// density.
        /// </summary>
        class PhoneInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(360, 640);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 1;
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }
    }
}
