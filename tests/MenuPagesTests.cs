/*
 * Drives the app's toolbar menu, search bar, about and settings pages, and list rows, and checks
 * which page each opens and what the navigation stack holds afterward. Open activates a toolbar
 * item on the current page and returns the page that replaces it. The tests use item 0 for home, 1
 * for favorites, 2 for settings and 3 for about. TapTwiceQuickly swaps in HeldTicker so that a
 * row's press animation keeps running while a second tap arrives, then lets the animation end.
 * Tests that change the language or the ticker put the old value back in finally blocks, so later
 * tests start from Arabic and the host's ticker.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.HelperClasses;
using MistaksInHaramin.Helpers;
using MistaksInHaramin.Pages;
using MistaksInHaramin.Resx;
using MistaksInHaramin.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using static MistaksInHaramin.Tests.AppHost;

namespace MistaksInHaramin.Tests
{
    /// <summary>
    /// What every page's menu and search bar open, the about and settings pages, and rows that
    /// take taps again once the user is back.
    /// </summary>
    public class MenuPagesTests
    {
        static async Task<Page> Open(int menuItem)
        {
            // Kept before activating so the wait below can tell when navigation has replaced the
            // current page. If the item reopens the same page, that condition is never met.
            var from = CurrentPage;
            ((IMenuItemController)from.ToolbarItems[menuItem]).Activate();
            await Eventually(() => CurrentPage != from);
            return CurrentPage;
        }

        [Fact]
        public async Task TheMenuAndTheSearchBarOpenTheirPages()
        {
            var navigation = await StartAtHome();
            await navigation.PushAsync(App.MadinaPage);

            // Menu items work from any page, not only home: each page here is opened from the one
            // the previous item opened.
            Assert.IsType<FavoritePage>(await Open(1));
            // The favorites page hides its search bar, while the area page pushed below keeps its
            // own visible.
            Assert.False(One<SearchBar>(CurrentPage).IsVisible);
            Assert.IsType<SettingPage>(await Open(2));
            Assert.IsType<InfoPage>(await Open(3));
            await navigation.PopAsync();
            // After popping back to the area page, item 0 returns the same home page instance
            // rather than a new one.
            Assert.Same(App.HomePage, await Open(0));

            await navigation.PushAsync(App.MadinaPage);
            var searchBar = One<SearchBar>(App.MadinaPage);
            Assert.True(searchBar.IsVisible);
            Assert.Equal(AppResources.Search, searchBar.Placeholder);
            // Setting the text and pressing search opens SearchPage, and that page's own search
            // bar is hidden.
            searchBar.Text = "آداب";
            searchBar.OnSearchButtonPressed();
            await Eventually(() => CurrentPage is SearchPage);
            Assert.False(One<SearchBar>(CurrentPage).IsVisible);
        }

        /// <summary>
        /// Holds every animation until Release, as a press's 100 ms bounce lasts on a phone.
        /// </summary>
        class HeldTicker : Ticker
        {
            /// <summary>
            /// Reporting the system as enabled lets animations run frame by frame instead of being
            /// finished at once.
            /// </summary>
            public override bool SystemEnabled => true;

            /// <summary>
            /// Left empty so that no real timer ever sends frames; animation time moves only
            /// through Release.
            /// </summary>
            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }

            public void Release()
            {
                // Fifty signals of 16 ms each advance 800 ms, well past the 100 ms bounce, so
                // every held animation completes.
                for (var i = 0; i < 50; i++)
                    SendSignals(16);
            }
        }

        /// <summary>
        /// Taps the row a second time while the first tap's press animation still runs.
        /// </summary>
        static async Task TapTwiceQuickly(View row, BasicLayout page, Page opened)
        {
            // The host's default ticker, kept so that the finally block restores it even when an
            // assertion fails. Leaving HeldTicker installed would freeze animations in later
            // tests.
            var animationsOff = Ticker.Default;
            var ticker = new HeldTicker();
            Ticker.SetDefault(ticker);
            try
            {
                Tap(row);
                // The first tap already shows the page's overlay while its animation is still
                // held, and the second tap lands during that time.
                Assert.True(page.OverlayGrid.IsVisible);
                Tap(row);
                ticker.Release();
            }
            finally
            {
                Ticker.SetDefault(animationsOff);
            }
            // The navigation is awaited only after Release and after the host's ticker is back in
            // place.
            await Eventually(() => CurrentPage == opened);
        }

        [Fact]
        public async Task EachKindOfRowTakesOnlyTheFirstOfTwoQuickTaps()
        {
            var navigation = await StartAtHome();
            await navigation.PushAsync(App.AzkarPage);
            // Each block checks one kind of row on its own page. The exact stack afterward proves
            // that the second tap pushed no second detail page.
            await TapTwiceQuickly(All<DetailRowCategoryGrid>(App.AzkarPage)[0], App.AzkarPage, App.DetailPostPage);
            Assert.Equal(new Page[] { App.HomePage, App.AzkarPage, App.DetailPostPage }, navigation.Navigation.NavigationStack);

            await navigation.PopToRootAsync();
            await navigation.PushAsync(App.MakkaPage);
            await TapAndWait(All<PlaceGrid>(App.MakkaPage)[1], () => CurrentPage == App.PlaceDetailsPage);
            // Child 0 of the azkar section is its title, so child 1 is the first azkar row.
            var azkar = One<PlaceDetailsGrid>(App.PlaceDetailsPage).FindByName<StackLayout>("azkarStackLayout").Children[1];
            await TapTwiceQuickly(azkar, App.PlaceDetailsPage, App.DetailPostPage);
            Assert.Equal(new Page[] { App.HomePage, App.MakkaPage, App.PlaceDetailsPage, App.DetailPostPage }, navigation.Navigation.NavigationStack);

            await navigation.PopToRootAsync();
            await navigation.PushAsync(App.MakkaPage);
            // The mistakes tab must be selected before the Makkah page lists DetailRowMistakeGrid
            // rows.
            App.MakkaPage.CustomMainGrid.FindByName<Button>("buttonMistakesTab").SendClicked();
            await TapAndWait(All<DetailRowMistakeGrid>(App.MakkaPage)[0], () => CurrentPage is MistakePlacesPage);
            var mistakePlaces = (MistakePlacesPage)CurrentPage;
            await TapTwiceQuickly(All<DetailRowCircleImageGrid>(mistakePlaces)[0], mistakePlaces, App.DetailPostPage);
            Assert.Equal(new Page[] { App.HomePage, App.MakkaPage, mistakePlaces, App.DetailPostPage }, navigation.Navigation.NavigationStack);

            await navigation.PopToRootAsync();
            // Emptying the stored favorites and adding only id 10 leaves exactly one favorite row
            // to tap.
            Settings.Favorite = "";
            Favorite.AddToFavofite(10);
            var favorites = (FavoritePage)await Open(1);
            await TapTwiceQuickly(One<DetailRowFavoriteGrid>(favorites), favorites, App.PlaceDetailsPage);
            // The expected stack has no favorites page: home is followed directly by the place
            // details page.
            Assert.Equal(new Page[] { App.HomePage, App.PlaceDetailsPage }, navigation.Navigation.NavigationStack);
        }

        [Fact]
        public async Task RowsTakeTapsAgainWhenTheUserComesBack()
        {
            var navigation = await StartAtHome();
            await navigation.PushAsync(App.AzkarPage);
            var row = All<DetailRowCategoryGrid>(App.AzkarPage)[0];

            // The same row object is tapped twice. The second tap proves the row takes taps again
            // once the overlay from the first tap is hidden on return.
            await TapAndWait(row, () => CurrentPage == App.DetailPostPage);
            await navigation.PopAsync();
            Assert.False(App.AzkarPage.OverlayGrid.IsVisible);
            await TapAndWait(row, () => CurrentPage == App.DetailPostPage);
        }

        [Fact]
        public async Task TheAboutPageShowsItsTextsAndOpensItsThreeAddresses()
        {
            await StartAtHome();
            var page = await Open(3);
            Assert.Equal(AppResources.About, page.Title);
            Label(page, AppResources.InfoPageDescription);
            var logos = All<ExtendedImage>(page);
            // Cleared so the assertion below sees only the addresses these three clicks open, in
            // click order.
            Headless.Platform.OpenedUris.Clear();

            await Click(logos[0]);
            await Click(logos[1]);
            // The third address comes from the more-apps button, not from a logo.
            One<Button>(page, x => x.Text == AppResources.MoreAppButton).SendClicked();

            Assert.Equal(new[] { "http://www.sponsor.example/", "http://www.studio.example/", "http://www.catalog.example/" },
                Headless.Platform.OpenedUris.Select(x => x.ToString()));
        }

        [Fact]
        public async Task TheSettingsStoreLocationAlertsAndTheLanguage()
        {
            await StartAtHome();
            var page = await Open(2);
            // The location provider is read alongside the stored setting, because the switch must
            // change both, in both directions.
            var location = DependencyService.Get<ILocationProvider>();

            var alerts = One<Switch>(page);
            Assert.False(alerts.IsToggled);
            alerts.IsToggled = true;
            Assert.True(Settings.IsLocationEnabled);
            Assert.True(location.Enabled);
            alerts.IsToggled = false;
            Assert.False(Settings.IsLocationEnabled);
            Assert.False(location.Enabled);

            var language = One<Picker>(page);
            Label(page, AppResources.Arabic);
            try
            {
                // Index 1 stores "1" and switches the resources to English at once, after which a
                // label with the English title is on the page.
                language.SelectedIndex = 1;
                Assert.Equal("1", Settings.Language);
                Assert.Equal("Settings", AppResources.Settings);
                Label(page, "English");
                language.SelectedIndex = 0;
                Assert.Equal("0", Settings.Language);
                Assert.Equal("الإعدادات", AppResources.Settings);
            }
            finally
            {
                // Restores Arabic, stored as "0", and reloads the resources so tests after this
                // one read Arabic texts.
                Settings.Language = "0";
                LanguageHelper.AdaptLanguageResource();
            }
        }
    }
}
