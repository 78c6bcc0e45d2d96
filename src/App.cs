/*
 * Starts the app and holds its shared pages and data in static fields. The constructor starts
 * InitApp without awaiting it. InitApp applies image and language settings, sets the location
 * service from the stored setting, shows the welcome carousel and then awaits initData. If Data
 * and Categroies are set after ServerHelper.InitData, initData builds the home navigation page and
 * each section page once, so other code reaches them through App. WelcomePage.FinishLoading runs
 * last.
 */
using MistaksInHaramin.HelperClasses;
using MistaksInHaramin.Helpers;
using MistaksInHaramin.Models;
using MistaksInHaramin.Pages;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace MistaksInHaramin
{
    public class App : Application
    {
        public static MistaksInHaramin.Models.JsonDataFromApi Data;

        public static MistaksInHaramin.Models.MainCategories Categroies;

        public static BasicLayout HomePage;

        public static MistaksInHaramin.Pages.PlacesMistakesTabsPage MakkaPage;

        public static MistaksInHaramin.Pages.PlacesMistakesTabsPage MadinaPage;

        public static MistaksInHaramin.Pages.CategoryMistakesPage AzkarPage;

        public static MistaksInHaramin.Pages.CategoryMistakesPage AhkamPage;

        public static MistaksInHaramin.Pages.CategoryMistakesPage FadaalPage;

        public static MistaksInHaramin.Pages.DetailPostPage DetailPostPage;

        public static MistaksInHaramin.Pages.PlaceDetailsPage PlaceDetailsPage;

        public static Cateogry Makka;
        public static Cateogry Madina;

        private HelperClasses.ILocationProvider LocService;

        public static NavigationPage NavigationPage;

        public App()
        {
            // The call is not awaited, so the constructor returns before data loading ends.
            InitApp();
        }

        public async System.Threading.Tasks.Task InitApp()
        {
            Helpers.Settings.WorkWithBase64Image = true;
            Helpers.LanguageHelper.AdaptLanguageResource();
            LocService = DependencyService.Get<HelperClasses.ILocationProvider>();
            LocService.Enabled = Helpers.Settings.IsLocationEnabled;
            // The carousel becomes MainPage before the data load is awaited, so it is what shows
            // while loading runs.
            MainPage = WelcomePage.InitCarouselPage();
            await initData();
        }

        public static void ShowOverlay()
        {

            // Shows the overlay grid on each BasicLayout in the current main page's navigation
            // stack. Pages of other types are skipped.
            foreach (var page in Application.Current.MainPage.Navigation.NavigationStack)
            {
                var basic = page as BasicLayout;

                if (basic != null)
                {
                    basic.OverlayGrid.IsVisible = true;
                }

            }
        }

        public static void SetNotBack()
        {
            // HomePage is only assigned in initData, so this needs a finished data load.
            HomePage.IsNotBack = true;
        }
        private async System.Threading.Tasks.Task initData()
        {
            await ServerHelper.InitData();
            // With no data stored or downloaded there is nothing to build: the welcome stays.
            if (Data == null || Categroies == null)
                return;
            CashImageHelper.InitThumbsDictionary();
            HomePage = new HomePage();
            NavigationPage = new NavigationPage(HomePage)
            {
                BarBackgroundColor = BriretecSpecialDesigen.BriretecGreenNavBar,
                BarTextColor = Color.White,
                Icon = "icon2.png"
            };
            // Makka and Madina are not assigned in this class and must be set before this line
            // runs.
            MakkaPage = new PlacesMistakesTabsPage(Makka);
            MadinaPage = new PlacesMistakesTabsPage(Madina);
            AzkarPage = new CategoryMistakesPage(PostTypeKey.Azkar, "الأذكار");
            FadaalPage = new CategoryMistakesPage(PostTypeKey.Virtue, "الفضائل");
            AhkamPage = new CategoryMistakesPage(PostTypeKey.Ahkam, "الأحكام");
            PlaceDetailsPage = new PlaceDetailsPage();
            DetailPostPage = new DetailPostPage();
            // Runs only after every page above is constructed.
            WelcomePage.FinishLoading();
        }
        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
