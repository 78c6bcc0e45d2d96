/*
 * Prepares one post for a detail page that shows it as HTML in a web view. Init copies the title,
 * area name and description, picks a DataType from the post's media and attachments, builds the
 * HTML with getWebViewSource, then looks up the favorite icon. At the top, the HTML shows either a
 * header picture, an embedded clip in an iframe, or an offline notice when a clip exists but there
 * is no connection. Setters notify bindings, so a reused page updates when Init runs again.
 */
using System.Linq;
using MistaksInHaramin.HelperClasses;
using MistaksInHaramin.Helpers;
using Xamarin.Forms;

namespace MistaksInHaramin.Models
{
    public class DetailPostViewModel : BaseViewModel
    {
        private string title;
        private string areaTitle;
        private string description;
        private WebViewSource webviewSource;
        private string mediaSource;
        private string favoriteIcon;

        public Post Post { get; internal set; }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }
        public string AreaTitle
        {
            get { return areaTitle; }
            set
            {
                areaTitle = value;
                RaisePropertyChanged(nameof(AreaTitle));
            }
        }

        public string Description { get { return description;}
            set
            {
                description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }
        public DataType DataType { get; set; }

        /// <summary>
        /// Read from the current main page on every access and never raised through
        /// PropertyChanged, so size changes are not pushed to bindings.
        /// </summary>
        public double DeviceHeight
        {
            get { return Application.Current.MainPage.Height; }
        }

        public double DeviceWidth
        {
            get { return Application.Current.MainPage.Width; }
        }

        public WebViewSource WebViewSource
        {
            get { return webviewSource; }
            set { webviewSource = value;RaisePropertyChanged("WebViewSource"); }
        }

        public string MediaSource
        {
            get { return mediaSource; }
            set { mediaSource = value; RaisePropertyChanged(nameof(MediaSource)); }
        }

        public string FavoriteIcon
        {
            get { return favoriteIcon; }
            set { favoriteIcon = value; RaisePropertyChanged(nameof(FavoriteIcon)); }
        }

        public DetailPostViewModel()
        {
        }

        /// <summary>
        /// Expects post, its Content.ar and Taxonomies.Area to be non-null, since they are read
        /// before any check.
        /// </summary>
        public void Init(Post post)
        {
            Post = post;
            Title = post.Content.ar.Title;
            // The area name comes from Makka when the post's areas include Makka's Id, and from
            // Madina otherwise.
            AreaTitle = post.Taxonomies.Area.Contains(App.Makka.Id) ? App.Makka.Contents.ar.Title : App.Madina.Contents?.ar?.Title;
            Description = post.Content.ar.CurrentDescription;
            if (Post != null && Post.Content != null)
            {
                var media = Post.media;
                var attachments = Post.Content.ar.Attachments;
                // The page is reused, so the previous post's clip is dropped first.
                MediaSource = null;
                // The first media entry decides the clip. A 'soundcloud' type counts as audio and
                // any other type as video, and its embedded link becomes MediaSource.
                if (media != null && media.Count > 0)
                {
                    if (media[0].type == "soundcloud")
                    {
                        DataType = DataType.Audio;
                    }
                    else
                    {
                        DataType = DataType.Video;
                    }
                    MediaSource = media[0].embeddedLink;
                }
                // Attachments win over media for DataType, but MediaSource stays set. A post with
                // one video and two attachments ends as Image yet still shows the clip, because
                // getWebViewSource checks MediaSource, not DataType.
                if (attachments != null && attachments.Count > 0)
                {
                    DataType = DataType.Image;
                }
                // None is chosen only when both lists exist and are empty. If either list is null
                // and neither branch above ran, DataType keeps the value it had before.
                if (media != null && media.Count == 0 && attachments != null && attachments.Count == 0)
                {
                    DataType = DataType.None;
                }
            }
            // Must run after DataType and MediaSource are set, because the HTML is built from
            // them.
            WebViewSource = getWebViewSource();
            FavoriteIcon = Favorite.GetAutoFavoriteIcon(Post.Id);

        }

        /// <summary>
        /// Builds the page HTML: a top block, a title row with the post icon, then the Description
        /// in a container. The top block is the header picture. When MediaSource is set, it becomes
        /// an iframe of the clip if online, or the two offline messages if not.
        /// </summary>
        WebViewSource getWebViewSource()
        {
            var image = GetImageForWebview();

            // GetImageForWebview can return null when the post has no attachments, so the default
            // picture fills in.
            if (string.IsNullOrEmpty(image))
                image = ResourceHelper.DEFAULT_NONE_IMAGE;
            var imagesrcDiv = string.Format(@"<div class='main-source-div' style='background-image:url({0})'></div>", image);

            if (HasVideoOrAudio())
            {
                var networkConnection = DependencyService.Get<INetworkConnection>();
                if (!networkConnection.IsConnected)
                { 
                    imagesrcDiv = string.Format(@"<div class='main-source-div'>
                                <h1 style='color:#666666; align = center ; padding=10px!important;'> {0} </h1>
                                <h2 style='color:#666666; align = center;padding=10px!important;text-align: center!important;' > {1} </h2></div>", MistaksInHaramin.Resx.AppResources.NoInternetConnection, MistaksInHaramin.Resx.AppResources.UnableToShowClipConnectToInternetAndTryAgain);
                }
                else
                    imagesrcDiv = string.Format(@"<div class='main-source-div'><iframe src='{0}' frameborder='0'></iframe></div>", MediaSource);
            }

            // Placeholders: {0} is the description inside the container, {1} the top block, {2}
            // the title and {3} the icon from ResourceHelper.
            var html = string.Format(@"<html>
                                          <head>
                                            <title>Xamarin Forms</title>
                                            <link rel=""stylesheet"" href=""default.css"">
                                          </head>
                                          <body dir='rtl'>
                                                {1}                                            
                                                <table border='0' width='100%' padding='0' cellspacing='0'>
                                                  <tbody>
                                                    <tr  style='background-color: #F0F4F5;'>
                                                        <td width='80'>
                                                          <img src='{3}' style='width: 60px; padding:10;'>
                                                        </td>
                                                        <td>
                                                          <span class='title-span'  style='padding:10 0 10 10;'>{2}</span>
                                                        </td>
                                                    </tr>
                                                  </tbody>
                                                </table>
                                             <div class='container'>
                                            {0}
                                              </div>
                                          </body>
                                        </html>", Description, imagesrcDiv, Title,Helpers.ResourceHelper.GetIconForDetailPage(Post));
            return new HtmlWebViewSource { Html = html };
        }

        /// <summary>
        /// Only Image posts get an attachment picture. Audio, Video and None all fall through to
        /// the default picture, which the clip block replaces whenever MediaSource is set.
        /// </summary>
        public string GetImageForWebview()
        {
            string imgHeader = ResourceHelper.DEFAULT_NONE_IMAGE;

            switch (DataType)
            {
                case DataType.Image:
                        imgHeader = GetPlaceImageSourceForWebview();

                    break;
                case DataType.None:
                        imgHeader = ResourceHelper.DEFAULT_NONE_IMAGE;
                    break;
            }
            return imgHeader;
        }

        /// <summary>
        /// Takes the first attachment whose link, upper-cased, lacks 'MAP_', so map pictures are
        /// skipped. Returns null when the list is null or empty.
        /// </summary>
        public string GetPlaceImageSourceForWebview()
        {
            var attachments = Post.Content.ar.Attachments;
            if (attachments != null && attachments.Any())
            {
                return CashImageHelper.GetImageSourceForWebview(attachments.Find(x=> !x.Link.ToUpper().Contains("MAP_")));
            }
            return null;
        }


        /// <summary>
        /// True for any non-empty MediaSource, whatever DataType says.
        /// </summary>
        public bool HasVideoOrAudio()
        {
            if (!string.IsNullOrEmpty(MediaSource))
                return true;
            else
                return false;
        }
    }
}
