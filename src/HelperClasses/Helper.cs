/*
 * Holds shared helpers: a membership test on int arrays that tolerates null, and the builder of a
 * WebView source that picks its body from the INetworkConnection service registered with
 * DependencyService and wraps it in a right-to-left HTML page.
 */
using System.Linq;
using System.Threading.Tasks;
using MistaksInHaramin.Resx;
using Xamarin.Forms;

namespace MistaksInHaramin.HelperClasses
{
    public static class Helper
    {
        public const string ShareTitleOfChooseApp = "مشاركة عبر";

        /// <summary>
        /// False for a null array.
        /// </summary>
        public static bool IsExistsInArray(int value, int[] array)
        {
            return array != null && array.Contains(value);
        }

        /// <summary>
        /// A page that embeds the clip's link, or the no-connection notice while offline.
        /// </summary>
        public static Task<HtmlWebViewSource> GetHTMLWebViewSource(string link)
        {
            string body;
            // The connection is checked once, when the source is built, so a source built while
            // offline keeps the notice even after the connection returns.
            if (DependencyService.Get<INetworkConnection>().IsConnected)
                body = string.Format("<iframe src='{0}' frameborder='0' width='100%' height='100%'></iframe>", link);
            else
                body = string.Format("<h1 style='color:#666666;'> {0} </h1><h2 style='color:#666666;text-align: center!important;'> {1} </h2>", AppResources.NoInternetConnection, AppResources.UnableToShowClipConnectToInternetAndTryAgain);

            return Task.FromResult(new HtmlWebViewSource { Html = string.Format("<html><body dir='rtl'>{0}</body></html>", body) });
        }
    }
}
