/*
 * Tests the pages that list posts. Titles collects category and favourite rows in tree order and
 * reads each row's title, so the expected arrays also fix the row order. The type page is checked
 * through its two area tabs, favourites through the toolbar item that opens them and the delete
 * image on each row, and search through the home page's search bar. Each test ends by checking
 * which post or place opened, using AreaPageTests' helpers.
 */
using System.Linq;
using System.Threading.Tasks;
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.HelperClasses;
using MistaksInHaramin.Pages;
using MistaksInHaramin.Resx;
using Xamarin.Forms;
using Xunit;
using static MistaksInHaramin.Tests.AppHost;

namespace MistaksInHaramin.Tests
{
    /// <summary>
    /// The pages that list posts: azkar, ahkam and virtues, favourites, and search results.
    /// </summary>
    public class ListPagesTests
    {
        static string[] Titles(Element root)
        {
            // Both row types are expected to carry a DetailRowViewModel; any other binding context
            // makes the cast throw.
            return All<Grid>(root, x => x is DetailRowCategoryGrid || x is DetailRowFavoriteGrid)
                .Select(x => ((Models.DetailRowViewModel)x.BindingContext).Title).ToArray();
        }

        [Fact]
        public async Task TheTypePageListsEachAreasPostsInItsTab()
        {
            var navigation = await StartAtHome();
            await navigation.PushAsync(App.AhkamPage);
            var grid = One<CategoryMistakesGrid>(App.AhkamPage);
            Assert.Equal("الأحكام", grid.FindByName<Label>("labelTitle").Text);
            // Each area tab is expected to list exactly one post, with Makkah's list shown first.
            Assert.Equal(new[] { "الطهارة للطواف" }, Titles(grid.FindByName<Grid>("gridMistakesMakaTab")));
            Assert.Equal(new[] { "آداب الزيارة" }, Titles(grid.FindByName<Grid>("gridMistakesAlamdinaTab")));
            Assert.True(grid.FindByName<ScrollView>("scrollMistakesMakaTab").IsVisible);

            var madinaTab = grid.FindByName<Grid>("gridAlamdinaTab");
            // Tapping the Madinah tab header shows its list, hides Makkah's and gives the header
            // the green-white colour.
            await TapAndWait(madinaTab, () => grid.FindByName<ScrollView>("scrollMistakesAlmadinaTab").IsVisible);
            Assert.False(grid.FindByName<ScrollView>("scrollMistakesMakaTab").IsVisible);
            Assert.Equal(BriretecSpecialDesigen.BriretecGreenWhite, madinaTab.BackgroundColor);

            await TapAndWait(grid.FindByName<Grid>("gridMakaTab"), () => grid.FindByName<ScrollView>("scrollMistakesMakaTab").IsVisible);
            Assert.False(grid.FindByName<ScrollView>("scrollMistakesAlmadinaTab").IsVisible);

            // The one Madinah row is expected to open post 203.
            await TapAndWait(All<DetailRowCategoryGrid>(grid.FindByName<Grid>("gridMistakesAlamdinaTab"))[0], () => CurrentPage == App.DetailPostPage);
            Assert.Equal(203, AreaPageTests.ShownPostId);
        }

        [Fact]
        public async Task FavoritesListInOrderOpenAPostAndAreDeleted()
        {
            var navigation = await StartAtHome();
            // The second toolbar item opens the favourites; with none stored, the page shows the
            // empty-list message.
            var openFavorites = (IMenuItemController)App.HomePage.ToolbarItems[1];
            openFavorites.Activate();
            await Eventually(() => CurrentPage is FavoritePage);
            Label(CurrentPage, AppResources.NoFavoriteList);
            await navigation.PopAsync();

            // Favourites are expected in the order they were added: post 105 first, then place 10.
            Favorite.AddToFavofite(105);
            Favorite.AddToFavofite(10);
            openFavorites.Activate();
            await Eventually(() => CurrentPage is FavoritePage);
            var page = CurrentPage;
            Label(page, AppResources.BrowseFavoriteList);
            Assert.Equal(new[] { "فضل الطواف", "الكعبة المشرفة" }, Titles(page));

            var rows = All<DetailRowFavoriteGrid>(page);
            var delete = rows[0].FindByName<Image>("deleteImage");
            // Deleting the first row leaves only 10 in the stored list and one row on the page.
            await TapAndWait(delete, () => Titles(page).Length == 1);
            Assert.Equal(new[] { 10 }, Favorite.FavoritList);
            Assert.Equal(new[] { "الكعبة المشرفة" }, Titles(page));

            // The GPS message is closed first so the final check shows that this navigation keeps
            // it hidden.
            One<Button>(One<GpsMessageGrid>(App.HomePage), x => x.Text == null).SendClicked();
            await TapAndWait(All<DetailRowFavoriteGrid>(page)[0], () => CurrentPage == App.PlaceDetailsPage);
            // The favourites page is expected to be gone from the stack, with the place details
            // directly above home.
            Assert.Equal(new Page[] { App.HomePage, App.PlaceDetailsPage }, navigation.Navigation.NavigationStack);
            Assert.Equal(10, AreaPageTests.ShownPlaceId);
            Assert.False(App.HomePage.IsNotBack);
            Assert.False(One<GpsMessageGrid>(App.HomePage).IsVisible);
        }

        [Fact]
        public async Task SearchListsTheMatchingPostsOrSaysThereAreNone()
        {
            var navigation = await StartAtHome();
            var searchBar = One<SearchBar>(App.HomePage);
            searchBar.Text = "فضل";
            // A query matching three posts gives the count label ending in " 3", and the back
            // button stays hidden while there are results.
            searchBar.OnSearchButtonPressed();
            await Eventually(() => CurrentPage is SearchPage);
            Label(CurrentPage, AppResources.SearchResultsCount + " 3");
            Assert.Equal(new[] { "فضل الطواف", "فضل يوم عرفة", "فضل الصلاة في المسجد النبوي" }, Titles(CurrentPage));
            Assert.False(One<Button>(CurrentPage).IsVisible);

            var search = One<SearchBar>(App.HomePage);
            await navigation.PopAsync();
            // A place's exact title gives one row, and that row opens place 10.
            search.Text = "الكعبة المشرفة";
            search.OnSearchButtonPressed();
            await Eventually(() => CurrentPage is SearchPage);
            await TapAndWait(One<DetailRowCategoryGrid>(CurrentPage), () => CurrentPage == App.PlaceDetailsPage);
            Assert.Equal(10, AreaPageTests.ShownPlaceId);

            await navigation.PopToRootAsync();
            search.Text = "لا شيء يطابق";
            search.OnSearchButtonPressed();
            await Eventually(() => CurrentPage is SearchPage);
            // With no match, the label names the query, no rows are listed, and the visible back
            // button returns to the home page.
            Label(CurrentPage, AppResources.NoResultsFor + " لا شيء يطابق");
            Assert.Empty(Titles(CurrentPage));
            var back = One<Button>(CurrentPage);
            Assert.True(back.IsVisible);
            back.SendClicked();
            await Eventually(() => CurrentPage == App.HomePage);
        }
    }
}
