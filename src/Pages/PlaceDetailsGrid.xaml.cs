/*
 * Shows the details of one place in a grid. Init loads a Post into a PlaceDetailsViewModel, and
 * the view model's DetailsSectionFillingFinished event then rebuilds four section stacks (virtue,
 * ahkam, mistakes, azkar) and enables or dims the matching bottom-bar buttons. Bottom-bar taps
 * scroll the ScrollView to the matching stack. The image, map and video buttons switch the media
 * area through the view model and load the first media item's embedded link into the WebView. The
 * BasicLayout passed to the constructor is shared with every detail row and shows this grid's
 * alerts.
 */
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.HelperClasses;
using MistaksInHaramin.Models;
using MistaksInHaramin.Views;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MistaksInHaramin.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaceDetailsGrid : Grid
    {
        /// <summary>
        /// Host page; each DetailRowPlaceGrid receives it, and the offline map alert is shown on
        /// it.
        /// </summary>
        private BasicLayout page;

        public Models.PlaceDetailsViewModel ViewModel { get; set; }

        /// <summary>
        /// Exposes the named WebView so code outside the grid can reach the player.
        /// </summary>
        public WebView WebViewPlayer => webViewPlayer;

        public PlaceDetailsGrid(BasicLayout pageParam)
        {
            InitializeComponent();
            page = pageParam;
            ViewModel = new PlaceDetailsViewModel();
            // The handler is attached before BindingContext is set and before Init can run, so the
            // first filling of the sections is not missed.
            ViewModel.DetailsSectionFillingFinished += ViewModel_DetailsSectionFillingFinished;
            BindingContext = ViewModel;
        }

        /// <summary>
        /// Because this is async void, callers cannot await it; the description and scroll reset
        /// happen only after the view model's Init has completed.
        /// </summary>
        public async void Init(Post place)
        {
            await ViewModel.Init(place);

            descriptionLabel.FormattedText = ViewModel.Description;
            descriptionLabel.Text = ViewModel.Description;
            // Jumps to the top without animation, so a grid showing a new place does not keep the
            // previous scroll position.
            MainScrollView.ScrollToAsync(0, 0, false);
        }

        private void ViewModel_DetailsSectionFillingFinished(object sender, EventArgs e)
        {
            // All four stacks are cleared first so that rows from an earlier filling do not pile
            // up when the event fires again.
            virtueStackLayout.Children.Clear();
            ahkamStackLayout.Children.Clear();
            mistakesStackLayout.Children.Clear();
            azkarStackLayout.Children.Clear();

            // Each of the four blocks follows the same pattern. With data, the bottom-bar image
            // becomes clickable at full opacity, and the stack gets a title row followed by one
            // DetailRowPlaceGrid per detail row. Without data, the stack stays empty and the image
            // and label are dimmed to 0.7, with the image marked not clickable.
            if (ViewModel.VirtueSection.HasData())
            {
                virtueBottomBarImage.IsClickable = true;
                virtueBottomBarImage.Opacity = 1;
                virtueBottomBarLabel.Opacity = 1;

                TitleIconStackLayout titleIconStackLayout = new TitleIconStackLayout(ViewModel.VirtueSection.Title, ViewModel.VirtueSection.Icon);
                virtueStackLayout.Children.Add(titleIconStackLayout);

                foreach (var detailRow in ViewModel.VirtueSection.DetailRows)
                {
                    virtueStackLayout.Children.Add(new DetailRowPlaceGrid(detailRow, page));
                }
            }
            else
            {
                virtueBottomBarImage.IsClickable = false;
                virtueBottomBarImage.Opacity = 0.7;
                virtueBottomBarLabel.Opacity = 0.7;
            }

            if (ViewModel.AhkamSection.HasData())
            {
                ahkamBottomBarImage.IsClickable = true;
                ahkamBottomBarImage.Opacity = 1;
                ahkamBottomBarLabel.Opacity = 1;

                TitleIconStackLayout titleIconStackLayout = new TitleIconStackLayout(ViewModel.AhkamSection.Title, ViewModel.AhkamSection.Icon);
                ahkamStackLayout.Children.Add(titleIconStackLayout);

                foreach (var detailRow in ViewModel.AhkamSection.DetailRows)
                {
                    ahkamStackLayout.Children.Add(new DetailRowPlaceGrid(detailRow, page));
                }
            }
            else
            {
                ahkamBottomBarImage.IsClickable = false;
                ahkamBottomBarImage.Opacity = 0.7;
                ahkamBottomBarLabel.Opacity = 0.7;
            }

            if (ViewModel.MistakesSection.HasData())
            {
                mistakeBottomBarImage.IsClickable = true;
                mistakeBottomBarImage.Opacity = 1;
                mistakeBottomBarLabel.Opacity = 1;

                TitleIconStackLayout titleIconStackLayout = new TitleIconStackLayout(ViewModel.MistakesSection.Title, ViewModel.MistakesSection.Icon);
                mistakesStackLayout.Children.Add(titleIconStackLayout);

                foreach (var detailRow in ViewModel.MistakesSection.DetailRows)
                {
                    mistakesStackLayout.Children.Add(new DetailRowPlaceGrid(detailRow, page));
                }
            }
            else
            {
                mistakeBottomBarImage.IsClickable = false;
                mistakeBottomBarImage.Opacity = 0.7;
                mistakeBottomBarLabel.Opacity = 0.7;
            }

            if (ViewModel.AzkarSection.HasData())
            {
                azkarBottomBarImage.IsClickable = true;
                azkarBottomBarImage.Opacity = 1;
                azkarBottomBarLabel.Opacity = 1;

                TitleIconStackLayout titleIconStackLayout = new TitleIconStackLayout(ViewModel.AzkarSection.Title, ViewModel.AzkarSection.Icon);
                azkarStackLayout.Children.Add(titleIconStackLayout);

                foreach (var detailRow in ViewModel.AzkarSection.DetailRows)
                {
                    azkarStackLayout.Children.Add(new DetailRowPlaceGrid(detailRow, page));
                }
            }
            else
            {
                azkarBottomBarImage.IsClickable = false;
                azkarBottomBarImage.Opacity = 0.7;
                azkarBottomBarLabel.Opacity = 0.7;
            }
        }

        /// <summary>
        /// Only the first media item is used. A null Place, a null or empty media list, a null
        /// first item or an empty link leaves the current Source unchanged. Because the method is
        /// async void, the helper-built source is assigned later, without the caller waiting.
        /// </summary>
        public async void RetrieveVideoAsync()
        {
            var videos = ViewModel.Place?.media;
            if (videos != null && videos.Any())
            {
                String embededLink = videos[0]?.embeddedLink;
                if (!String.IsNullOrEmpty(embededLink))
                {
                    WebViewPlayer.Source = await Helper.GetHTMLWebViewSource(embededLink);
                }
            }
        }


        /// <summary>
        /// Uses the same guard as RetrieveVideoAsync but assigns the embedded link string directly,
        /// relying on the implicit string-to-WebViewSource conversion.
        /// </summary>
        public void RetrieveVideo()
        {
            var videos = ViewModel.Place?.media;

            if (videos != null && videos.Any())
            {
                String embededLink = videos[0]?.embeddedLink;
                if (!String.IsNullOrEmpty(embededLink))
                {
                    WebViewPlayer.Source = embededLink;
                }
            }
        }

        // Event Handlers
        private void ImageButtonIcon_Clicked(object sender, EventArgs e)
        {
            // When the place has a video, the WebView source is reassigned from the first media
            // link after the view switches.
            ViewModel.ShowImage();
            if (ViewModel.HasVideo)
            {
                RetrieveVideo();
            }
        }

        private void MapButtonIcon_Clicked(object sender, EventArgs e)
        {
            ViewModel.ShowMap();
            if (ViewModel.HasVideo)
            {
                RetrieveVideo();
            }
        }

        private void WebViewButtonIcon_Clicked(object sender, EventArgs e)
        {
            ViewModel.ShowVideo();

            // With no connection, the source built by Helper.GetHTMLWebViewSource is used; with a
            // connection, the raw embedded link is loaded directly.
            if (DependencyService.Get<INetworkConnection>().IsConnected == false)
            {
                RetrieveVideoAsync();
            }
            else
            {
                RetrieveVideo();
            }
        }

        private void MapPageButton_Clicked(object sender, EventArgs e)
        {
            // Offline, an alert is shown on the host page and no navigation takes place.
            if (DependencyService.Get<INetworkConnection>().IsConnected == false)
            {
                page.DisplayAlert("لا يوجد اتصال بالإنترنت", "لا يمكن عرض الخريطة، يرجى الاتصال بالإنترنت والمحاولة مرة أخرى", "موافق");
            }
            else
            {
                // Pushes a MapPage onto the application MainPage's navigation stack, centred on
                // the place coordinate with BriretecSpecialDesigen.DefaultCoordinateDistance and a
                // single pin labelled with the place title.
                Application.Current.MainPage.Navigation.PushAsync(new MapPage(ViewModel.Coordinate, BriretecSpecialDesigen.DefaultCoordinateDistance, new Xamarin.Forms.Maps.Pin()
                {
                    Position = ViewModel.Coordinate,
                    Label = ViewModel.Title,
                }, ViewModel.Title));
            }
        }

        private void VirtueButton_Clicked(object sender, EventArgs e)
        {
            // Each section button scrolls, with animation, until the start of its stack is aligned
            // with the start of the visible area.
            MainScrollView.ScrollToAsync(virtueStackLayout, ScrollToPosition.Start, true);
        }

        private void AhkamButton_Clicked(object sender, EventArgs e)
        {
            MainScrollView.ScrollToAsync(ahkamStackLayout, ScrollToPosition.Start, true);
        }

        private void MistakesButton_Clicked(object sender, EventArgs e)
        {
            MainScrollView.ScrollToAsync(mistakesStackLayout, ScrollToPosition.Start, true);
        }

        private void AzkarButton_Clicked(object sender, EventArgs e)
        {
            MainScrollView.ScrollToAsync(azkarStackLayout, ScrollToPosition.Start, true);
        }

        private void FavoriteButton_Clicked(object sender, EventArgs e)
        {
            // The icon switches to the favourite state on every tap. The id is added only when
            // Favorite.InFavorite reports it absent, so repeated taps do not add it again.
            ViewModel.FavoriteSource = Favorite.GetIsFavoriteIconUri();

            if (Favorite.InFavorite(ViewModel.Place.Id) == false)
            {
                Favorite.AddToFavofite(ViewModel.Place.Id);
            }
        }
    }
}
