/*
 * Drives the area pages of the headless app. Each test starts a fresh install at the home page,
 * reads the area page's view model and custom grid, taps tiles or rows, and waits on CurrentPage
 * to see where navigation landed. ShownPostId and ShownPlaceId report which record the shared
 * detail pages are showing, and other test classes reuse them. One test edits the server's
 * posts.json before launch and restores it in a finally block, so the tests after it get the
 * original data even if an assertion fails.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.Helpers;
using MistaksInHaramin.Models;
using MistaksInHaramin.Pages;
using MistaksInHaramin.Views;
using Xamarin.Forms;
using Xunit;
using static MistaksInHaramin.Tests.AppHost;

namespace MistaksInHaramin.Tests
{
    /// <summary>
    /// The area pages with their places and mistakes tabs, and the places of a mistake category.
    /// </summary>
    public class AreaPageTests
    {
        /// <summary>
        /// Reads the post id from the binding context of the details page's DetailPostGrid; One
        /// fails the test when there is no such grid or more than one.
        /// </summary>
        public static int ShownPostId => ((DetailPostViewModel)One<DetailPostGrid>(App.DetailPostPage).BindingContext).Post.Id;

        /// <summary>
        /// Same as ShownPostId, but reads the place from the PlaceDetailsGrid's view model.
        /// </summary>
        public static int ShownPlaceId => One<PlaceDetailsGrid>(App.PlaceDetailsPage).ViewModel.Place.Id;

        /// <summary>
        /// Each case gives the area, its title, its main image file, its slider text and its place
        /// ids in tile order; Makkah's tiles are expected as 11, 10, 12, 13, which is not id order.
        /// </summary>
        [Theory]
        [InlineData(true, "مكة المكرمة", "Makkah_Full.jpg", "أحب البلاد إلى الله، فيها المسجد الحرام والكعبة المشرفة.", new[] { 11, 10, 12, 13 })]
        [InlineData(false, "المدينة المنورة", "almadina_full.jpg", "مدينة رسول الله صلى الله عليه وسلم ومهاجره.", new[] { 20, 21 })]
        public async Task TheAreaPageShowsItsTextImagesAndPlacesInOrder(bool makkah, string title, string image, string slider, int[] placeIds)
        {
            var navigation = await StartAtHome();
            var page = makkah ? App.MakkaPage : App.MadinaPage;
            var grid = page.CustomMainGrid;

            Assert.Equal(title, page.ViewModel.Title);
            Assert.Equal(image, page.ViewModel.MainImageSource);
            // The place description is expected as three spans: the title in double quotes, one
            // space, then the slider text.
            Assert.Equal(new[] { "\"" + title + "\"", " ", slider }, grid.LabelDescriptionPlace.FormattedText.Spans.Select(x => x.Text));
            // Assert.Same requires the label to hold the view model's own FormattedString
            // instance, not an equal copy.
            Assert.Same(page.ViewModel.FormattedStringDescription, grid.LabelDescriptionMistakes.FormattedText);

            var tiles = All<PlaceGrid>(grid.ScrollPlacesTab);
            // Single fails if an expected id is missing from the loaded data or appears twice.
            var places = placeIds.Select(id => App.Data.Data.Single(x => x.Id == id)).ToList();
            Assert.Equal(places.Select(x => x.Content.ar.Title), tiles.Select(x => x.ViewModel.Title));
            // The first tile's image has to be the very object cached under its first attachment's
            // thumbnail link, so a second download or decode would fail here.
            Assert.Same(CashImageHelper.ThumbsDictionary[places[0].Content.ar.Attachments[0].ThumbnailLink], tiles[0].ViewModel.ImageSource);

            // The area page is pushed first so the tile tap navigates from it; tapping the second
            // tile should show placeIds[1] (10 for Makkah).
            await navigation.PushAsync(page);
            await TapAndWait(tiles[1], () => CurrentPage == App.PlaceDetailsPage);
            Assert.Equal(placeIds[1], ShownPlaceId);
        }

        [Fact]
        public async Task APlaceTileShowsTheBlankPictureWithoutAThumbnailAndTheSharedOneWithASharedThumbnail()
        {
            var postsFile = Path.Combine(ServerData, "posts.json");
            var original = File.ReadAllText(postsFile);
            try
            {
                var posts = JsonNode.Parse(original).AsArray();
                JsonNode FirstAttachment(int id) => posts.Single(x => (int)x["id"] == id)["content"]["ar"]["attachments"][0];
                // Place 13 loses its thumbnail and place 12 borrows place 11's link; in Makkah's
                // tile order these are tiles 3, 2 and 0.
                FirstAttachment(13)["thumbnailLink"] = null;
                FirstAttachment(12)["thumbnailLink"] = (string)FirstAttachment(11)["thumbnailLink"];
                File.WriteAllText(postsFile, posts.ToJsonString());

                await StartAtHome();

                var tiles = All<PlaceGrid>(App.MakkaPage.CustomMainGrid.ScrollPlacesTab);
                // Tiles 0 and 2 share one thumbnail link, so they are expected to share one cached
                // image object.
                Assert.Same(tiles[0].ViewModel.ImageSource, tiles[2].ViewModel.ImageSource);
                Assert.Equal("default_blank_image.png", ((FileImageSource)tiles[3].ViewModel.ImageSource).File);
            }
            finally
            {
                // Restores the original posts and wipes the phone settings even when an assertion
                // above fails.
                File.WriteAllText(postsFile, original);
                ClearSettings();
            }
        }

        [Fact]
        public async Task TheMistakesTabListsTheCategoriesWithPlacesAndTheTabsSwitch()
        {
            var navigation = await StartAtHome();
            var grid = App.MadinaPage.CustomMainGrid;
            await navigation.PushAsync(App.MadinaPage);
            // The places tab is shown first and the mistakes tab hidden.
            Assert.True(grid.ScrollPlacesTab.IsVisible);
            Assert.False(grid.ScrollMistakesTab.IsVisible);

            grid.FindByName<Button>("buttonMistakesTab").SendClicked();
            Assert.True(grid.ScrollMistakesTab.IsVisible);
            Assert.False(grid.ScrollPlacesTab.IsVisible);
            var rows = All<DetailRowMistakeGrid>(grid.ScrollMistakesTab);
            Assert.Equal(new[] { "أخطاء الطواف والزيارة", "أخطاء التبرك" }, rows.Select(x => x.ViewModel.Title));
            // Makkah is expected to list two categories as well.
            Assert.Equal(2, All<DetailRowMistakeGrid>(App.MakkaPage.CustomMainGrid.ScrollMistakesTab).Count);

            // The second Madinah category opens a MistakePlacesPage whose title is that category's
            // title.
            await TapAndWait(rows[1], () => CurrentPage is MistakePlacesPage);
            Assert.Equal("أخطاء التبرك", CurrentPage.Title);

            // The tabs still switch after navigating away from the area page.
            grid.FindByName<Button>("buttonPlacesTab").SendClicked();
            Assert.True(grid.ScrollPlacesTab.IsVisible);
            Assert.False(grid.ScrollMistakesTab.IsVisible);
        }

        [Fact]
        public async Task TheMistakePlacesRowsOpenThePostOfThatCategoryAtThePlace()
        {
            var navigation = await StartAtHome();
            await navigation.PushAsync(App.MakkaPage);
            App.MakkaPage.CustomMainGrid.FindByName<Button>("buttonMistakesTab").SendClicked();
            // Opens Makkah's first mistake category.
            await TapAndWait(All<DetailRowMistakeGrid>(App.MakkaPage)[0], () => CurrentPage is MistakePlacesPage);
            var page = CurrentPage;

            var rows = All<DetailRowCircleImageGrid>(page);
            Assert.Equal(new[] { "مقام إبراهيم", "الكعبة المشرفة" }, rows.Select(x => x.ViewModel.Title));
            Assert.All(rows, x => Assert.True(x.IsMistakeSection));
            // The exact-type check leaves out Image subclasses; exactly one plain Image must carry
            // a stream source.
            One<Image>(page, x => x.GetType() == typeof(Image) && x.Source is StreamImageSource);

            // The second row is expected to open post 100 and the first post 101; PopAsync returns
            // to the mistake places page between the two taps.
            await TapAndWait(rows[1], () => CurrentPage == App.DetailPostPage);
            Assert.Equal(100, ShownPostId);
            await navigation.PopAsync();
            await TapAndWait(rows[0], () => CurrentPage == App.DetailPostPage);
            Assert.Equal(101, ShownPostId);
        }
    }
}
