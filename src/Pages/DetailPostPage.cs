/*
 * Builds a page that hides the inherited scrolling body and shows one DetailPostGrid in
 * MainForAdjDataView instead. Init hides the overlay and passes the post to that grid.
 */
using MistaksInHaramin.Models;
using Xamarin.Forms;
using MistaksInHaramin.HelperClasses;
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.Resx;

namespace MistaksInHaramin.Pages
{
    public class DetailPostPage : BasicLayout
    {
        DetailPostGrid MainGrid;
        public DetailPostPage()
        {
            //hide bottom and reset everything to original for 
            MainBodyScrollView.IsVisible = false;
            // Zero padding and spacing let the grid fill the container edge to edge.
            MainForAdjDataView.Padding = 0;
            MainForAdjDataView.Spacing = 0;

            MainGrid = new DetailPostGrid();
            MainForAdjDataView.Children.Add(MainGrid);
        }

        /// <summary>
        /// Call only after construction, since MainGrid is created in the constructor.
        /// </summary>
        public void Init(Post post)
        {
            OverlayGrid.IsVisible = false;

            MainGrid.Init(post);
        }

    }
}
