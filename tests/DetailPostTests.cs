/*
 * Checks the shared post details page as reached from the rows of the list pages. Open navigates
 * to a list page and taps the row whose title matches a post in the app's data, then waits until
 * the details view model holds that post's id. The page's HTML, its share output and its favourite
 * button are then read back. Share results come from the static fields of the headless Shareable,
 * and offline behaviour is forced through the static NetworkConnection.Connected, which is reset
 * in finally so later tests stay online.
 */
using System.Linq;
using System.Threading.Tasks;
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.HelperClasses;
using MistaksInHaramin.Helpers;
using MistaksInHaramin.Models;
using MistaksInHaramin.Pages;
using MistaksInHaramin.Resx;
using Xamarin.Forms;
using Xunit;
using static MistaksInHaramin.Tests.AppHost;

namespace MistaksInHaramin.Tests
{
    /// <summary>
    /// The post details page, opened from the rows of the azkar and virtues pages.
    /// </summary>
    public class DetailPostTests
    {
        /// <summary>
        /// Text expected at the end of every shared message.
        /// </summary>
        const string ClosingLine = "\n\nللمزيد من برامجنا\nhttp://apps.example/ar";

        static DetailPostViewModel viewModel => (DetailPostViewModel)One<DetailPostGrid>(App.DetailPostPage).BindingContext;

        /// <summary>
        /// The cast throws if the details page holds a web view source that is not HTML.
        /// </summary>
        static string html => ((HtmlWebViewSource)viewModel.WebViewSource).Html;

        /// <summary>
        /// Pops to the root only when the list page is not current, then pushes it if it is still
        /// not current; calling Open while on the details page therefore returns through the home
        /// page.
        /// </summary>
        static async Task Open(Page page, int postId)
        {
            if (CurrentPage != page)
                await App.NavigationPage.PopToRootAsync();
            if (CurrentPage != page)
                await App.NavigationPage.PushAsync(page);
            var row = One<DetailRowCategoryGrid>(page, x => x.ViewModel.Title == App.Data.Data.Single(p => p.Id == postId).Content.ar.Title);
            // The wait also checks the post id, because the details page is shared and may still
            // show the previous post when it becomes current.
            await TapAndWait(row, () => CurrentPage == App.DetailPostPage && viewModel.Post.Id == postId);
        }

        static async Task Share()
        {
            // The first ExtendedImage on the details page is used as the share button; Click waits
            // until its Clicked handlers have run.
            await Click(All<ExtendedImage>(App.DetailPostPage)[0]);
        }

        [Fact]
        public async Task APostShowsItsImageIconAndTitleAndIsFavoritedOnce()
        {
            await StartAtHome();
            await Open(App.AzkarPage, 103);

            Assert.Equal("الذكر بين الركنين", viewModel.Title);
            Assert.Equal("مكة المكرمة", viewModel.AreaTitle);
            // The background is expected as a base64 data URL of the image DBManager stores for
            // that upload link.
            Assert.Contains("url(data:image/png;base64," + DBManager.GetImageBase64("http://api.example/uploads/makkah_azkar_rukn.png") + ")", html);
            Assert.Contains("<img src='hands_icon_clear_green.png'", html);
            Assert.Contains("#@ربنا آتنا", html);
            Assert.DoesNotContain("iframe", html);

            await Share();
            // The shared text is the title, a blank line, the body text, then ClosingLine.
            Assert.Equal("الذكر بين الركنين\n\n#@ربنا آتنا في الدنيا حسنة وفي الآخرة حسنة وقنا عذاب النار@#" + ClosingLine, Headless.Shareable.LastText);
            Assert.Equal(Helper.ShareTitleOfChooseApp, Headless.Shareable.LastTitle);

            // Empties the favourites, then clicks the favourite button twice: post 103 must appear
            // once, not be removed again or added twice, and the icon must stay the favourite one.
            Settings.Favorite = "";
            var favorite = All<ExtendedImage>(App.DetailPostPage)[1];
            await Click(favorite);
            await Click(favorite);
            Assert.Equal(new[] { 103 }, Favorite.FavoritList);
            Assert.Equal(Favorite.IS_FAVORITE_FOOTER_ICON_URI, viewModel.FavoriteIcon);
        }

        [Fact]
        public async Task OnlyAPostWithAClipShowsOneAndOfflineItsNotice()
        {
            await StartAtHome();
            await Open(App.FadaalPage, 107);
            // Post 107 has a clip: it is embedded as an iframe, and its link ends the shared text
            // just before ClosingLine.
            Assert.Contains("<iframe src='http://media.example/embed/arafat'", html);
            Assert.Contains("<img src='virtue_green_bg_big.png'", html);
            await Share();
            Assert.EndsWith("عبداً من النار من يوم عرفة+#\nhttp://media.example/embed/arafat" + ClosingLine, Headless.Shareable.LastText);

            // Post 105 has no clip, so there is no iframe and no media link in the shared text,
            // and its background falls back to the blank image.
            await Open(App.FadaalPage, 105);
            Assert.DoesNotContain("iframe", html);
            Assert.Contains("background-image:url(default_blank_image.png)", html);
            await Share();
            Assert.DoesNotContain("http://media.example", Headless.Shareable.LastText);

            Headless.NetworkConnection.Connected = false;
            try
            {
                // Reopening the clip post while offline shows the notice text instead of the
                // iframe.
                await Open(App.FadaalPage, 107);
                Assert.DoesNotContain("iframe", html);
                Assert.Contains(AppResources.UnableToShowClipConnectToInternetAndTryAgain, html);
            }
            finally
            {
                Headless.NetworkConnection.Connected = true;
            }
        }
    }
}
