/*
 * Opens places from the Makkah page's tiles and checks the place details page: its texts, the
 * image, map and video switches, the section lists and their bottom-bar buttons, the favorite
 * button, and the map page it opens. The details page object is reused across navigations. For
 * that reason grid and images look up the page's content on every access instead of keeping a
 * reference from an earlier place. Indexes into images follow the order in which All returns the
 * grid's ExtendedImage views. Tests that take the network offline switch it back on in a finally
 * block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.HelperClasses;
using MistaksInHaramin.Helpers;
using MistaksInHaramin.Pages;
using MistaksInHaramin.Views;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;
using static MistaksInHaramin.Tests.AppHost;

namespace MistaksInHaramin.Tests
{
    /// <summary>
    /// The place details page, opened from the Makkah page, and the map page it opens.
    /// </summary>
    public class PlaceDetailsTests
    {
        /// <summary>
        /// Positions in images. Indexes 4 to 7 are the bottom-bar images, which the first test
        /// reaches through Skip(4).Take(4).
        /// </summary>
        const int EnlargeMap = 0, ImageSwitch = 1, MapSwitch = 2, VideoSwitch = 3, FavoriteButton = 8;

        static PlaceDetailsGrid grid => One<PlaceDetailsGrid>(App.PlaceDetailsPage);

        static List<ExtendedImage> images => All<ExtendedImage>(grid);

        /// <summary>
        /// Starts from home each time and opens the Makkah tile at this index. Tiles 1, 2 and 3
        /// open the three places whose titles the tests check.
        /// </summary>
        static async Task<NavigationPage> OpenPlace(int tile)
        {
            var navigation = await StartAtHome();
            await navigation.PushAsync(App.MakkaPage);
            await TapAndWait(All<PlaceGrid>(App.MakkaPage)[tile], () => CurrentPage == App.PlaceDetailsPage);
            return navigation;
        }

        static List<View> Section(string name)
        {
            // Copied into a list so that indexing and Skip work on a snapshot of the section's
            // children at that moment.
            return grid.FindByName<StackLayout>(name).Children.ToList();
        }

        [Fact]
        public async Task APlaceShowsItsTextImagesSectionsAndKeepsItsFavorite()
        {
            await OpenPlace(1);
            var viewModel = grid.ViewModel;
            Assert.Equal("الكعبة المشرفة", viewModel.Title);
            Assert.Equal("مكة المكرمة", viewModel.ParentTitle);
            Assert.Equal("بيت الله الحرام، أول بيت وضع للناس.", grid.FindByName<Label>("descriptionLabel").Text);
            // Tile 1's place has an image and a map but no video, so its image is shown first and
            // the image button carries the orange icon.
            Assert.True(viewModel.HasImage && viewModel.HasMap && !viewModel.HasVideo);
            Assert.True(viewModel.IsImage);
            Assert.Same(viewModel.ImageSource, viewModel.Image);
            Assert.Equal("detail_image_icon_orange.png", viewModel.ImageButtonIcon);

            // The map switch swaps the shown picture to MapSource and marks the coordinates as
            // present; the image switch swaps it back.
            await Click(images[MapSwitch]);
            Assert.Same(viewModel.MapSource, viewModel.Image);
            Assert.True(viewModel.IsMapCoordinate);
            Assert.Equal("detail_map_icon_orange.png", viewModel.MapButtonIcon);
            await Click(images[ImageSwitch]);
            Assert.Same(viewModel.ImageSource, viewModel.Image);

            // Each section starts with a TitleIconStackLayout header, followed by its
            // DetailRowPlaceGrid rows.
            Assert.IsType<TitleIconStackLayout>(Section("virtueStackLayout")[0]);
            var virtue = Assert.IsType<DetailRowPlaceGrid>(Assert.Single(Section("virtueStackLayout").Skip(1)));
            Assert.False(virtue.FindByName<Label>("titleLable").IsVisible);
            // Rows in the virtue and ahkam sections hide their titles, while mistake rows show
            // them.
            Assert.False(((DetailRowPlaceGrid)Section("ahkamStackLayout")[1]).FindByName<Label>("titleLable").IsVisible);
            var mistakes = Section("mistakesStackLayout").Skip(1).Cast<DetailRowPlaceGrid>().ToList();
            // The mistake rows appear in this order of post ids: 100, then 102.
            Assert.Equal(new[] { 100, 102 }, mistakes.Select(x => ((Models.DetailRowViewModel)x.BindingContext).Post.Id));
            Assert.True(mistakes[0].FindByName<Label>("titleLable").IsVisible);
            // With all four sections filled, every bottom-bar image takes clicks and is fully
            // opaque.
            Assert.All(images.Skip(4).Take(4), x => Assert.True(x.IsClickable && x.Opacity == 1));

            // Clearing first means the favorite list depends only on these two clicks, which must
            // leave id 10 stored once and the filled footer icon shown.
            Settings.Favorite = "";
            await Click(images[FavoriteButton]);
            await Click(images[FavoriteButton]);
            Assert.Equal(new[] { 10 }, Favorite.FavoritList);
            Assert.Equal(Favorite.IS_FAVORITE_FOOTER_ICON_URI, viewModel.FavoriteSource);

            // The azkar row opens the detail page for post 103, as reported by
            // AreaPageTests.ShownPostId.
            await TapAndWait(Section("azkarStackLayout")[1], () => CurrentPage == App.DetailPostPage);
            Assert.Equal(103, AreaPageTests.ShownPostId);
        }

        [Fact]
        public async Task ASecondPlaceReplacesTheSectionsAndShowsItsClip()
        {
            var navigation = await OpenPlace(1);
            await navigation.PopAsync();
            // The same page instance receives a second place. The asserts below check that the
            // first place's rows were removed rather than appended to.
            await TapAndWait(All<PlaceGrid>(App.MakkaPage)[2], () => CurrentPage == App.PlaceDetailsPage);
            var viewModel = grid.ViewModel;
            Assert.Equal("جبل عرفات", viewModel.Title);

            // Two children: the section header and a single row.
            Assert.Equal(2, Section("virtueStackLayout").Count);
            Assert.Empty(Section("ahkamStackLayout"));
            Assert.Empty(Section("mistakesStackLayout"));
            Assert.Empty(Section("azkarStackLayout"));
            Assert.All(new[] { "ahkam", "mistake", "azkar" }, name =>
            {
                // An empty section's bottom-bar image stops taking clicks, and its label fades to
                // 0.7 opacity.
                Assert.False(grid.FindByName<ExtendedImage>(name + "BottomBarImage").IsClickable);
                Assert.Equal(0.7, grid.FindByName<Label>(name + "BottomBarLabel").Opacity);
            });

            // Records every element the scroll view is asked to scroll to.
            var scrolledTo = new List<Element>();
            ((IScrollViewController)grid.FindByName<ScrollView>("MainScrollView")).ScrollToRequested += (s, e) => scrolledTo.Add(e.Element);
            // Tapping the unclickable azkar image requests no scroll. Only the virtue click below
            // does, so the list ends up holding a single element.
            Tap(grid.FindByName<ExtendedImage>("azkarBottomBarImage"));
            await Click(grid.FindByName<ExtendedImage>("virtueBottomBarImage"));
            Assert.Equal(new Element[] { grid.FindByName<StackLayout>("virtueStackLayout") }, scrolledTo);

            Assert.True(viewModel.HasVideo);
            // The video switch hides the image and shows the web view, loaded with the place's
            // embed address.
            await Click(images[VideoSwitch]);
            Assert.True(viewModel.IsWebView);
            Assert.False(viewModel.IsImage);
            Assert.Equal("detail_video_icon_orange.png", viewModel.WebViewButtonIcon);
            Assert.Equal("http://media.example/embed/arafat", ((UrlWebViewSource)grid.WebViewPlayer.Source).Url);
        }

        [Fact]
        public async Task APlaceWithOnlyAMapPictureHidesThePreviousPlacesMapButton()
        {
            // Leaves the first place showing its map with the enlarge button visible. The next
            // place must therefore hide that button itself.
            var navigation = await OpenPlace(1);
            await Click(images[MapSwitch]);
            Assert.True(images[EnlargeMap].IsVisible);
            await navigation.PopAsync();

            await TapAndWait(All<PlaceGrid>(App.MakkaPage)[3], () => CurrentPage == App.PlaceDetailsPage);
            var viewModel = grid.ViewModel;
            Assert.Equal("مزدلفة", viewModel.Title);
            // Tile 3's place opens on its map picture, yet its enlarge button stays hidden.
            Assert.Same(viewModel.MapSource, viewModel.Image);
            Assert.False(images[EnlargeMap].IsVisible);

            // Coordinates that are empty or not numbers are none either.
            var place = App.Data.Data.Single(x => x.Id == 13);
            // Re-initialises the view model with place 13, now carrying an empty latitude and a
            // longitude that is not a number. The map picture is still shown and the enlarge
            // button stays hidden.
            place.Latitude = "";
            place.Longitude = "شمال";
            await viewModel.Init(place);
            Assert.Same(viewModel.MapSource, viewModel.Image);
            Assert.False(images[EnlargeMap].IsVisible);
        }

        [Fact]
        public async Task TheMapButtonOpensTheMapOnlineAndAlertsOffline()
        {
            await OpenPlace(1);

            // Online, the enlarge button opens MapPage centred on the place's coordinates at the
            // default distance, with one pin carrying the place's title.
            await Click(images[EnlargeMap]);
            await Eventually(() => CurrentPage is MapPage);
            var map = One<Map>(CurrentPage);
            Assert.Equal("الكعبة المشرفة", CurrentPage.Title);
            Assert.Equal(new Position(21.4225, 39.8262), map.VisibleRegion.Center);
            Assert.Equal(BriretecSpecialDesigen.DefaultCoordinateDistance, map.VisibleRegion.Radius.Meters);
            var pin = Assert.Single(map.Pins);
            Assert.Equal("الكعبة المشرفة", pin.Label);
            Assert.Equal(map.VisibleRegion.Center, pin.Position);

            await App.NavigationPage.PopAsync();
            // Offline, the same click adds exactly one alert and leaves the place details page on
            // top. The finally block reconnects the network for later tests.
            Headless.NetworkConnection.Connected = false;
            try
            {
                var alerts = Headless.Platform.Alerts.Count;
                await Click(images[EnlargeMap]);
                Assert.Equal("لا يوجد اتصال بالإنترنت", Headless.Platform.Alerts.Last().Title);
                Assert.Equal(alerts + 1, Headless.Platform.Alerts.Count);
                Assert.Same(App.PlaceDetailsPage, CurrentPage);
            }
            finally
            {
                Headless.NetworkConnection.Connected = true;
            }
        }
    }
}
