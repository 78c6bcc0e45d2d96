/*
 * Calls the app's public helpers directly against the test server and the image store, and checks
 * the overlay and ExtendedImage click behaviour. Only the overlay test starts the app from home;
 * the others work without navigation.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.Helpers;
using MistaksInHaramin.Models;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;
using static MistaksInHaramin.Tests.AppHost;

namespace MistaksInHaramin.Tests
{
    /// <summary>
    /// The calls that the app offers its callers.
    /// </summary>
    public class PublicCallsTests
    {
        [Fact]
        public async Task HttpCallsReturnTheServersStatusAndBody()
        {
            // The synchronous call returns the status and the body as text; the taxonomies route
            // lists five entries under data.
            var result = HttpHelper.CallService(ServerUrl + "/api/v2/taxonomies?attachmentsList=1&limit=0&relations=1", HttpMethod.Get);
            Assert.Equal(HttpStatusCode.OK, result.StatusCode);
            Assert.Equal(5, JObject.Parse(result.ResponseAsString)["data"].Count());

            // An unknown route still yields a result instead of throwing, carrying 404 and the
            // server's message.
            var missing = await HttpHelper.CallServiceAsync(ServerUrl + "/api/v2/nothing", HttpMethod.Get);
            Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
            Assert.Contains("not found", missing.ResponseAsString);

            // The object is sent as the body of a POST, which this server answers with 404 on the
            // posts route.
            var posted = await HttpHelper.CallServiceAsync(ServerUrl + "/api/v2/posts", HttpMethod.Post, new { id = 1 });
            Assert.Equal(HttpStatusCode.NotFound, posted.StatusCode);
        }

        [Fact]
        public void ImagesAndThumbsAreStoredAndFoundByLink()
        {
            // Images and thumbs are kept in separate stores keyed by link. A thumb's link finds
            // nothing among the images, and an unknown link gives null.
            DBManager.AddImage(new ImageEntity { ImageLink = "test://image.png", ImageBase64 = "aW1hZ2U=" });
            DBManager.AddThumb(new ThumbEntity { ImageLink = "test://thumb.png", ImageThumbBase64 = "dGh1bWI=" });

            Assert.Equal("aW1hZ2U=", DBManager.GetImageBase64("test://image.png"));
            Assert.Equal("dGh1bWI=", DBManager.GetThumbBase64("test://thumb.png"));
            Assert.Null(DBManager.GetImageBase64("test://thumb.png"));
            Assert.Null(DBManager.GetThumbBase64("test://missing.png"));
        }

        [Fact]
        public async Task ShowOverlayCoversEveryPageInTheStack()
        {
            var navigation = await StartAtHome();
            await navigation.PushAsync(App.MakkaPage);

            // Only pages in the navigation stack get the overlay; the Madina page, which was never
            // pushed, keeps it hidden.
            App.ShowOverlay();

            Assert.True(App.HomePage.OverlayGrid.IsVisible);
            Assert.True(App.MakkaPage.OverlayGrid.IsVisible);
            Assert.False(App.MadinaPage.OverlayGrid.IsVisible);
        }

        [Fact]
        public async Task AnExtendedImageFiresOnlyWhileClickable()
        {
            var image = new ExtendedImage();
            var commands = 0;
            image.Command = new Command(() => commands++);

            await Click(image);
            await Eventually(() => commands == 1);

            // Once unclickable, a tap fires neither Clicked nor the command. The 150 ms delay
            // gives a late click time to arrive before the counts are checked.
            image.IsClickable = false;
            var clicks = 0;
            image.Clicked += (s, e) => clicks++;
            Tap(image);
            await Task.Delay(150);
            Assert.Equal(0, clicks);
            Assert.Equal(1, commands);
        }
    }
}
