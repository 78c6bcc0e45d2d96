/*
 * Builds a two-page swipeable carousel of welcome screens, each with its own dot and background
 * images and its own view model. Both pages are kept in static properties so FinishLoading can
 * reach their view models later, which means InitCarouselPage must run first. The Go button sends
 * a first-time user to a modal introduction page and anyone else to the app's navigation page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MistaksInHaramin.Helpers;

namespace MistaksInHaramin.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomePage : ContentPage
    {
        /// <summary>
        /// Shared statics that every InitCarouselPage call overwrites with fresh pages.
        /// </summary>
        public static WelcomePage MakkaPage { get; set; }
        public static WelcomePage MadinaPage { get; set; }

        public WelcomeViewModel ViewModel { get; set; }

        public WelcomePage(string pointImageSource,string backgrounImageSource, bool isMaka)
        {
            InitializeComponent();

            ViewModel = new WelcomeViewModel(pointImageSource, backgrounImageSource, isMaka);

            BindingContext = ViewModel;
        }

        public static CarouselPage InitCarouselPage()
        {
            CarouselPage carouselPage = new CarouselPage();

            MakkaPage = new WelcomePage("intro_dots_2.png", "intro_screen_1.jpg", true);
            MadinaPage = new WelcomePage("intro_dots1.png", "intro_screen_2.jpg", false);

            carouselPage.Children.Add(MakkaPage);
            carouselPage.Children.Add(MadinaPage);

            return carouselPage;
        }

        public static void FinishLoading()
        {
            MakkaPage.ViewModel.FinishLoading();
            MadinaPage.ViewModel.FinishLoading();
        }

        async void GoButton_Clicked(object sender, EventArgs e)
        {
            (sender as Button).IsEnabled = false;

            // The button is already disabled, so repeated taps cannot push the introduction twice;
            // the flag is cleared before awaiting so later launches skip it.
            if (Settings.FirstOpen)
            {
                Settings.FirstOpen = false;

                await App.Current.MainPage.Navigation.PushModalAsync(new IntroductionPage(true));
            }
            else
            {
                // Replacing the root page, rather than pushing, leaves no back path to the
                // carousel.
                Application.Current.MainPage = App.NavigationPage;
            }
        }
    }
}
