/*
 * A Xamarin.Forms page that hides the base layout's scrolling body and shows a PlaceDetailsGrid in
 * its place. Init hands a Post to the grid and hides OverlayGrid, so it is meant to run after the
 * constructor. The grid's video methods are tied to the page's appear and disappear events.
 */
using Xamarin.Forms;
using MistaksInHaramin.Models;

namespace MistaksInHaramin.Pages
{
    public class PlaceDetailsPage : BasicLayout
    {
        /// <summary>
        /// Public constants naming icon image files in green, orange and clear variants.
        /// </summary>
        public const string MAP_ICON = "map_icon_green_bg.png";
        public const string IMAGE_ICON = "image_icon_green_bg.png";
        public const string VIDEO_ICON = "detail_video_icon_green.png";
        public const string MAP_ORANGE_ICON = "detail_map_icon_orange.png";
        public const string IMAGE_ORANGE_ICON = "detail_image_icon_orange.png";
        public const string VIDEO_ORANGE_ICON = "detail_video_icon_orange.png";
        public const string AZKAR_ICON = "hands_icon_clear.png";
        public const string MISTAKES_ICON = "x_icon_clear.png";
        public const string AHKAM_ICON = "book_icon_clear.png";
        public const string VIRTUE_ICON = "vertues_icon_round_small.png";

        PlaceDetailsGrid placeGrid;
        public static PlaceDetailsPage placePage;
        public PlaceDetailsPage()
        {
            // The grid receives this page as its constructor argument.
            placeGrid = new PlaceDetailsGrid(this);
            MainBodyScrollView.IsVisible = false;
            // Zero padding and spacing let the grid fill the data view edge to edge.
            MainForAdjDataView.Padding = 0.0;
            MainForAdjDataView.Spacing = 0.0;
            MainForAdjDataView.Children.Add(placeGrid);
        }
        public void Init(Post post)
        {
            placeGrid.Init(post);
            OverlayGrid.IsVisible = false;
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            placeGrid.RetrieveVideo();
        }

        protected override void OnDisappearing()
        {
            // The grid call runs before base.OnDisappearing, the reverse of the order used when
            // appearing.
            placeGrid.RetrieveVideoAsync();
            base.OnDisappearing();
        }
    }
}
