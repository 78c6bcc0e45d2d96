using MistaksInHaramin.Pages;
using MistaksInHaramin.Resx;
using MistaksInHaramin.Views;
using Xamarin.Forms;

namespace MistaksInHaramin
{
    /// <summary>
    /// Base of the app's pages: the search bar, the body, the overlay and the menu. A page fills
    /// MainBodyScrollView, or hides it and fills MainForAdjDataView.
    /// </summary>
    public class BasicLayout : ContentPage
    {
        public ScrollView MainBodyScrollView { get; private set; }

        public StackLayout MainForAdjDataView { get; private set; }

        /// <summary>
        /// Shown over the page while a tap is handled, so that further taps do nothing; hidden
        /// again each time the page appears.
        /// </summary>
        public Grid OverlayGrid { get; private set; }

        /// <summary>
        /// Set on the home page when it is shown only on the way to another page; its next
        /// OnAppearing then skips its work and clears it.
        /// </summary>
        public bool IsNotBack { get; set; }

        public BasicLayout() : this(false)
        {
        }

        /// <summary>
        /// hideSearchBar is true for the pages that show search results or favourites.
        /// </summary>
        public BasicLayout(bool hideSearchBar)
        {
            var searchBar = new SearchBar { Placeholder = AppResources.Search, IsVisible = !hideSearchBar };
            searchBar.SearchButtonPressed += async (s, e) => await Navigation.PushAsync(new SearchPage(searchBar.Text));

            MainBodyScrollView = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand };
            MainForAdjDataView = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            OverlayGrid = new Grid { IsVisible = false, BackgroundColor = Color.Transparent };

            Content = new Grid
            {
                Padding = 0,
                Children =
                {
                    new StackLayout { Spacing = 0, Children = { searchBar, MainBodyScrollView, MainForAdjDataView } },
                    OverlayGrid
                }
            };

            AddMenuItem(AppResources.HolyHaramainTitle, () => Navigation.PopToRootAsync());
            AddMenuItem(AppResources.FavoriteList, () => Navigation.PushAsync(new FavoritePage()));
            AddMenuItem(AppResources.Settings, () => Navigation.PushAsync(new SettingPage()));
            AddMenuItem(AppResources.About, () => Navigation.PushAsync(new InfoPage()));
            AddMenuItem("طريقة الاستخدام", () => Navigation.PushModalAsync(new IntroductionPage(false)));
        }

        void AddMenuItem(string text, System.Func<System.Threading.Tasks.Task> open)
        {
            ToolbarItems.Add(new ToolbarItem
            {
                Text = text,
                Order = ToolbarItemOrder.Secondary,
                Command = new Command(async () => await open())
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            OverlayGrid.IsVisible = false;
        }
    }
}
