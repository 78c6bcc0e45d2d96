/*
 * Starts the app as a phone would, through Program.StartApp or the host's Launch, and checks what
 * each kind of start leaves in settings, the image store, the welcome pages and App's static
 * pages. Most tests begin with ClearSettings so that the next start counts as a first one. Tests
 * that rewrite the server's JSON files restore them and clear the settings in finally blocks. The
 * later-start tests stamp posts five seconds past the current Unix time, so the changes are dated
 * after the previous start.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using MistaksInHaramin.Helpers;
using MistaksInHaramin.Models;
using MistaksInHaramin.Pages;
using MistaksInHaramin.Resx;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;
using static MistaksInHaramin.Tests.AppHost;

namespace MistaksInHaramin.Tests
{
    /// <summary>
    /// The app's start: first online, later online after the server's data changed, offline, and
    /// the welcome access button.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public async Task FirstStartOnlineDownloadsEverythingAndFinishesTheWelcome()
        {
            ClearSettings();
            // The App constructor returns at the first download, so the welcome still says so.
            var (app, welcomeText) = await Task.Run(() => (MistaksInHaramin.Start.Program.StartApp(ServerUrl), WelcomePage.MakkaPage.ViewModel.DescriptionText));
            // The main page is still the welcome carousel, and the text read when StartApp
            // returned is the downloading message.
            Assert.IsType<CarouselPage>(app.MainPage);
            Assert.Equal(AppResources.DataIsDownloading, welcomeText);

            // The button appears only when the download finishes, and every check below relies on
            // that.
            await Eventually(() => WelcomePage.MakkaPage.ViewModel.IsVisibleButton);

            Assert.Equal("أحب البلاد إلى الله، فيها المسجد الحرام والكعبة المشرفة.", WelcomePage.MakkaPage.ViewModel.DescriptionText);
            Assert.Equal("مدينة رسول الله صلى الله عليه وسلم ومهاجره.", WelcomePage.MadinaPage.ViewModel.DescriptionText);
            Assert.True(WelcomePage.MadinaPage.ViewModel.IsVisibleButton);
            // Pictures and thumbs land in the image store, keyed by their server links.
            Assert.NotEmpty(DBManager.GetImageBase64("http://api.example/uploads/makkah_kaaba.png"));
            Assert.NotEmpty(DBManager.GetThumbBase64("http://api.example/uploads/thumbs/madinah_baqi.png"));
            // The downloaded posts (19) and categories (5) are cached in settings as JSON.
            Assert.Equal(19, JsonConvert.DeserializeObject<JsonDataFromApi>(Settings.PostsData).Data.Count);
            Assert.Equal(5, JsonConvert.DeserializeObject<MainCategories>(Settings.CategroyData).CategoryList.Count);
            // LastDate holds the Unix seconds of this start, so it must fall within the last
            // minute.
            Assert.InRange(long.Parse(Settings.LastDate), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            Assert.Equal("مكة المكرمة", App.Makka.Contents.ar.Title);
            Assert.NotNull(App.HomePage);
            Assert.NotNull(App.DetailPostPage);
            // The settings file and both store files are written to the phone data folder.
            Assert.All(new[] { "settings.json", DBManager.ImageFileName, DBManager.ThumFileName }, x => Assert.True(File.Exists(Path.Combine(PhoneData, x)), x));
        }

        [Fact]
        public async Task AFirstStartThatGetsNoDataKeepsTheWelcomeAndTheNextStartDownloadsEverything()
        {
            ClearSettings();
            // A null server address makes the start get no data, so App.Data stays null and the
            // welcome button stays hidden.
            var app = await Task.Run(() => MistaksInHaramin.Start.Program.StartApp(null));
            await app.InitApp();
            Assert.Null(App.Data);
            Assert.False(WelcomePage.MakkaPage.ViewModel.IsVisibleButton);

            // Online, but the posts fail to download.
            var posts = new HttpListener();
            // The listener takes the posts route, and its single task answers the first request
            // there with 503 and closes.
            posts.Prefixes.Add(ServerUrl + "/api/v2/posts/");
            posts.Start();
            _ = Task.Run(async () =>
            {
                var context = await posts.GetContextAsync();
                context.Response.StatusCode = 503;
                context.Response.Close();
            });
            try
            {
                Headless.NetworkConnection.Connected = true;
                Settings.ServerUrl = ServerUrl;
                // InitData runs against the server address while posts fail. It leaves no data and
                // LastDate stays empty.
                await ServerHelper.InitData();
            }
            finally
            {
                posts.Close();
            }
            Assert.Null(App.Data);
            // With LastDate still empty, the next Launch downloads all 19 posts.
            Assert.Equal("", Settings.LastDate);

            await Launch();
            Assert.Equal(19, App.Data.Data.Count);
        }

        [Fact]
        public async Task ALaterStartAppliesTheServersChanges()
        {
            ClearSettings();
            await Launch();
            var postsFile = Path.Combine(ServerData, "posts.json");
            var original = File.ReadAllText(postsFile);
            try
            {
                // Five seconds past now, so each change is dated after the first start.
                var later = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 5;
                var posts = JsonNode.Parse(original).AsArray();
                // Post 400 is a copy of post 104 with a new id and creation time. Post 101 gets a
                // new title and update time, and post 102 gets a deletion time.
                var created = posts.Single(x => (int)x["id"] == 104).DeepClone();
                created["id"] = 400;
                created["createdAt"] = later;
                posts.Add(created);
                var updated = posts.Single(x => (int)x["id"] == 101);
                updated["content"]["ar"]["title"] = "عنوان جديد";
                updated["updatedAt"] = later;
                posts.Single(x => (int)x["id"] == 102)["deletedAt"] = later;
                File.WriteAllText(postsFile, posts.ToJsonString());

                await Launch();

                Assert.Contains(App.Data.Data, x => x.Id == 400);
                Assert.Equal("عنوان جديد", App.Data.Data.Single(x => x.Id == 101).Content.ar.Title);
                Assert.DoesNotContain(App.Data.Data, x => x.Id == 102);
                var cached = JsonConvert.DeserializeObject<JsonDataFromApi>(Settings.PostsData).Data;
                // After the merge, the JSON cached in settings must hold the same ids as the
                // loaded data.
                Assert.Equal(App.Data.Data.Select(x => x.Id).OrderBy(x => x), cached.Select(x => x.Id).OrderBy(x => x));
            }
            finally
            {
                // Puts the server file back and clears settings even when an assertion fails, so
                // other tests see the unchanged data.
                File.WriteAllText(postsFile, original);
                ClearSettings();
            }
        }

        [Fact]
        public async Task ALaterStartKeepsThePicturesWhenTheirDownloadFails()
        {
            ClearSettings();
            await Launch();
            var postsFile = Path.Combine(ServerData, "posts.json");
            var taxonomiesFile = Path.Combine(ServerData, "taxonomies.json");
            var (originalPosts, originalTaxonomies) = (File.ReadAllText(postsFile), File.ReadAllText(taxonomiesFile));
            try
            {
                var posts = JsonNode.Parse(originalPosts).AsArray();
                // Marking post 101 as updated gives the later start something to download.
                posts.Single(x => (int)x["id"] == 101)["updatedAt"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 5;
                File.WriteAllText(postsFile, posts.ToJsonString());
                // The server reads the taxonomies for the attachments too, so their route fails.
                File.WriteAllText(taxonomiesFile, "");

                await Launch();

                // After the failed downloads, the pictures stored by the first start are still
                // there.
                Assert.NotEmpty(DBManager.GetImageBase64("http://api.example/uploads/makkah_kaaba.png"));
                Assert.NotEmpty(DBManager.GetThumbBase64("http://api.example/uploads/thumbs/madinah_baqi.png"));
            }
            finally
            {
                File.WriteAllText(postsFile, originalPosts);
                File.WriteAllText(taxonomiesFile, originalTaxonomies);
                ClearSettings();
            }
        }

        [Fact]
        public async Task AnOfflineStartLoadsWhatTheFirstStartCached()
        {
            ClearSettings();
            await Launch();

            // The offline start reads the posts and welcome texts that the first start cached. The
            // Makkah page is built on the same area object as App.Makka.
            await Launch(online: false);

            Assert.Equal(19, App.Data.Data.Count);
            Assert.Equal("مدينة رسول الله صلى الله عليه وسلم ومهاجره.", WelcomePage.MadinaPage.ViewModel.DescriptionText);
            Assert.Same(App.Makka, App.MakkaPage.CustomMainGrid.Area);
        }

        [Fact]
        public async Task TheAccessButtonShowsTheIntroductionOnceThenTheApp()
        {
            ClearSettings();
            var app = await Launch();
            var button = One<Button>(WelcomePage.MakkaPage);

            // On first use the button opens IntroductionPage modally, flagged as first, and
            // records in settings that the app has been opened.
            button.SendClicked();
            await Eventually(() => app.MainPage.Navigation.ModalStack.Count == 1);
            var introduction = Assert.IsType<IntroductionPage>(app.MainPage.Navigation.ModalStack[0]);
            Assert.True(introduction.IsFirst);
            Assert.False(Settings.FirstOpen);

            await Launch();
            // On a later start the button skips the introduction and makes the navigation page the
            // main page at once.
            One<Button>(WelcomePage.MadinaPage).SendClicked();
            Assert.Same(App.NavigationPage, Application.Current.MainPage);
        }
    }
}
