/*
 * Backs the place details page: a title, a description, a media area that switches between
 * picture, map and video tabs, and four sections of related posts. Init loads a place and takes
 * the picture and map from its attachments and the video from its first media link. It then opens
 * the first tab that has content, fills the sections and raises DetailsSectionFillingFinished.
 * ShowImage, ShowMap and ShowVideo flip the tab flags and button icons together. Init can run
 * again for another place, and the sections are cleared and refilled each time.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using MistaksInHaramin.HelperClasses;
using MistaksInHaramin.Helpers;
using MistaksInHaramin.Pages;
using MistaksInHaramin.Resx;

using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace MistaksInHaramin.Models
{
    public class PlaceDetailsViewModel : BaseViewModel
    {
        private Post place;
        /// <summary>
        /// Read-only from outside; only Init replaces the place.
        /// </summary>
        public Post Place
        {
            get { return place; }
        }

        private string title;
        public string Title { get { return title; } set { title = value; RaisePropertyChanged("Title"); } }

        private string parentTitle;
        public string ParentTitle { get { return parentTitle; } set { parentTitle = value; RaisePropertyChanged("ParentTitle"); } }

        private string descirption;
        public string Description { get { return descirption; } set { descirption = value; RaisePropertyChanged("Description"); } }

        private bool isimage;
        public bool IsImage { get { return isimage; } set { isimage = value; RaisePropertyChanged("IsImage"); } }

        private bool iswebview;
        public bool IsWebView { get { return iswebview; } set { iswebview = value; RaisePropertyChanged("IsWebView"); } }

        private bool ismapCoordinate;
        public bool IsMapCoordinate { get { return ismapCoordinate; } set { ismapCoordinate = value; RaisePropertyChanged("IsMapCoordinate"); } }

        private ImageSource image;
        public ImageSource Image { get { return image; } set { image = value; RaisePropertyChanged("Image"); } }

        /// <summary>
        /// Set without notification. Init assigns both before setting the notifying Image, HasImage
        /// and HasMap.
        /// </summary>
        public ImageSource ImageSource { get; set; }
        public ImageSource MapSource { get; set; }

        /// <summary>
        /// Set only when HasCoordinate holds; otherwise it keeps the previous place's value or the
        /// default.
        /// </summary>
        public Position Coordinate { get; internal set; }

        private HtmlWebViewSource webviewSource;
        public HtmlWebViewSource WebViewSource { get { return webviewSource; } set { webviewSource = value; RaisePropertyChanged("WebViewSource"); } }

        private string imagebuttonIcon;
        public string ImageButtonIcon
        {
            get { return imagebuttonIcon; }
            set
            {
                // Equal values are ignored, so re-selecting a tab raises no extra notification.
                if (imagebuttonIcon == value)
                    return;
                imagebuttonIcon = value;
                RaisePropertyChanged("ImageButtonIcon");
            }
        }

        private string mapbuttonIcon;
        public string MapButtonIcon
        {
            get { return mapbuttonIcon; }
            set
            {
                if (mapbuttonIcon == value)
                    return;
                mapbuttonIcon = value;
                RaisePropertyChanged("MapButtonIcon");
            }
        }

        private string webviewbuttonIcon;
        public string WebViewButtonIcon
        {
            get { return webviewbuttonIcon; }
            set
            {
                if (webviewbuttonIcon == value)
                    return;
                webviewbuttonIcon = value;
                RaisePropertyChanged("WebViewButtonIcon");
            }
        }

        private bool hasimage;
        public bool HasImage
        {
            get { return hasimage; }
            set { hasimage = value; RaisePropertyChanged("HasImage"); }
        }

        private bool hasmap;
        public bool HasMap
        {
            get { return hasmap; }
            set { hasmap = value; RaisePropertyChanged("HasMap"); }
        }

        private bool hasvideo;
        public bool HasVideo
        {
            get { return hasvideo; }
            set { hasvideo = value; RaisePropertyChanged("HasVideo"); }
        }
        /// <summary>
        /// Raised once the four sections hold the rows of the current place.
        /// </summary>
        public event EventHandler DetailsSectionFillingFinished;

        /// <summary>
        /// Created once with the view model and reused for every place, so each load clears them
        /// before adding rows.
        /// </summary>
        public PlaceDetailsSection VirtueSection { get; set; } = new PlaceDetailsSection(AppResources.FeaturesAndVirtues, PlaceDetailsPage.VIRTUE_ICON, PlaceDetailsType.Virtue);
        public PlaceDetailsSection AhkamSection { get; set; } = new PlaceDetailsSection(AppResources.AhkamAndRulesTitle, PlaceDetailsPage.AHKAM_ICON, PlaceDetailsType.Rules);
        public PlaceDetailsSection MistakesSection { get; set; } = new PlaceDetailsSection(AppResources.MistakesOccurredTitle, PlaceDetailsPage.MISTAKES_ICON, PlaceDetailsType.Mistakes);
        public PlaceDetailsSection AzkarSection { get; set; } = new PlaceDetailsSection(AppResources.AzkarAndSupplicationsTitle, PlaceDetailsPage.AZKAR_ICON, PlaceDetailsType.Supplications);

        private string favoriteSource;
        public string FavoriteSource
        {
            get { return favoriteSource; }
            set { favoriteSource = value; RaisePropertyChanged(nameof(FavoriteSource)); }
        }

        public PlaceDetailsViewModel()
        {
        }

        /// <summary>
        /// Expects place, its Content.ar and Taxonomies.Area to be non-null. Because the web view
        /// source is awaited, the sections fill and the finishing event fires only after it
        /// completes.
        /// </summary>
        public async Task Init(Post place)
        {
            this.place = place;

            this.Title = place.Content.ar.Title;
            this.ParentTitle = place.Taxonomies.Area.Contains(App.Makka.Id) ? App.Makka.Contents.ar.Title : App.Madina.Contents?.ar?.Title;
            Description = place.Content.ar.CurrentDescription.RemoveHtml();

            this.favoriteSource = Favorite.FAVORITE_FOOTER_ICON_URI;
            this.ImageSource = GetPlaceImageSource();
            this.MapSource = GetMapImageSource();
            // Picture first, with the map as fallback, before any tab is chosen.
            Image = ImageSource ?? this.MapSource;

            // Only the first media entry is used.
            if (place.media != null && place.media.Count > 0)
                WebViewSource = await Helper.GetHTMLWebViewSource(place?.media?[0]?.embeddedLink);
            else
                WebViewSource = null;
            // Invariant culture makes a '.' decimal separator parse on any device locale.
            // HasCoordinate has already checked that both strings parse.
            if (HasCoordinate())
            {
                this.Coordinate = new Position(double.Parse(place.Latitude, CultureInfo.InvariantCulture), double.Parse(place.Longitude, CultureInfo.InvariantCulture));
            }
            // The Has flags record which media exist, while the Show methods below decide which
            // one is open.
            if (ImageSource != null)
                HasImage = true;
            else
                HasImage = false;
            if (MapSource != null)
                HasMap = true;
            else
                HasMap = false;
            if (webviewSource != null)
                HasVideo = true;
            else
                HasVideo = false;
            // Opens the first available tab in the order picture, map, video. If none exists, no
            // Show method runs, and the tab flags and icons keep their earlier values.
            if (ImageSource != null)
                ShowImage();
            else if (MapSource != null)
                ShowMap();
            else if (WebViewSource != null)
                ShowVideo();

            // Replaces the value written to the field earlier in Init, this time with
            // notification.
            FavoriteSource = Favorite.GetAutoFavoriteIcon(place.Id);

            InitPlaceDetailsDataSection();
        }

        /// <summary>
        /// Sorts every loaded post whose Relations.Place contains this place's Id into the four
        /// sections by type; posts of other types are dropped.
        /// </summary>
        void InitPlaceDetailsDataSection()
        {
            VirtueSection.Clear();
            AhkamSection.Clear();
            MistakesSection.Clear();
            AzkarSection.Clear();


            // Scans all loaded posts, skipping those without content or relations.
            var placeRelationList = App.Data.Data.Where(x => x.Content != null && x.Relations != null && x.Relations.Place != null && x.Relations.Place.Contains(place.Id)).ToList();
            if (placeRelationList == null && placeRelationList.Count == 0)
                return;
            foreach (var item in placeRelationList)
            {
                var detailRow = new DetailRowViewModel();
                detailRow.Post = item;
                detailRow.Title = item.Content.ar.Title;
                detailRow.Description = item.Content.ar.CurrentDescription.CutString(40);
                switch (item.Type)
                {
                    // Virtue and Ahkam rows clear their title and keep only the shortened
                    // description; Mistake and Azkar rows keep both.
                    case PostTypeKey.Virtue:
                        detailRow.Title = null;
                        VirtueSection.Add(detailRow);
                        break;
                    case PostTypeKey.Ahkam:
                        detailRow.Title = null;
                        AhkamSection.Add(detailRow);
                        break;
                    case PostTypeKey.Mistake:
                        MistakesSection.Add(detailRow);
                        break;
                    case PostTypeKey.Azkar:
                        AzkarSection.Add(detailRow);
                        break;
                }
            }
            // Tells listeners the four sections are refilled; it is raised on every pass through
            // this method.
            if (this.DetailsSectionFillingFinished != null)
                this.DetailsSectionFillingFinished(this, new EventArgs());
        }
        /// <summary>
        /// Uses the first attachment whose upper-cased link contains 'MAP_', so map pictures are
        /// recognised by name in any letter case. Returns null when nothing matches or there are no
        /// attachments.
        /// </summary>
        public ImageSource GetMapImageSource()
        {
            var attachments = place.Content.ar.Attachments;
            if (attachments != null && attachments.Any())
            {
                var attach = attachments.Find(x => x.Link.ToUpper().Contains("MAP_"));
                if (attach == null)
                    return null;
                return CashImageHelper.GetImageSource(attach, PostType.Place);
            }
            return null;
        }

        /// <summary>
        /// Counterpart of GetMapImageSource: the first attachment without 'MAP_' in its link is
        /// taken as the place picture.
        /// </summary>
        public ImageSource GetPlaceImageSource()
        {
            var attachments = place.Content.ar.Attachments;
            if (attachments != null && attachments.Any())
            {
                var attach = attachments.Find(x => !x.Link.ToUpper().Contains("MAP_"));
                if (attach == null)
                    return null;
                return CashImageHelper.GetImageSource(attach, PostType.Place);
            }
            return null;
        }

        public bool HasCoordinate()
        {
            // Both strings must be numbers, as Init parses them; missing, empty or other text means
            // no coordinate.
            if (place != null && double.TryParse(place.Latitude, NumberStyles.Float, CultureInfo.InvariantCulture, out _) && double.TryParse(place.Longitude, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Image tab: highlighted image icon, plain map and video icons, and the place picture in
        /// the shared image view.
        /// </summary>
        public void ShowImage()
        {
            ImageButtonIcon = PlaceDetailsPage.IMAGE_ORANGE_ICON;
            MapButtonIcon = PlaceDetailsPage.MAP_ICON;
            WebViewButtonIcon = PlaceDetailsPage.VIDEO_ICON;
            IsImage = true;
            IsMapCoordinate = false;
            IsWebView = false;
            Image = ImageSource;
        }
        public void ShowMap()
        {
            ImageButtonIcon = PlaceDetailsPage.IMAGE_ICON;
            MapButtonIcon = PlaceDetailsPage.MAP_ORANGE_ICON;
            WebViewButtonIcon = PlaceDetailsPage.VIDEO_ICON;
            // IsImage stays true because the map picture shares the image view. The enlarge-map
            // button shows only when the place has coordinates.
            IsImage = true;
            IsWebView = false;
            Image = MapSource;
            IsMapCoordinate = HasCoordinate();
        }
        /// <summary>
        /// The video tab hides the image view and shows the web view; Image is left as it was.
        /// </summary>
        public void ShowVideo()
        {
            ImageButtonIcon = PlaceDetailsPage.IMAGE_ICON;
            MapButtonIcon = PlaceDetailsPage.MAP_ICON;
            WebViewButtonIcon = PlaceDetailsPage.VIDEO_ORANGE_ICON;
            IsImage = false;
            IsMapCoordinate = false;
            IsWebView = true;
        }
    }
}
