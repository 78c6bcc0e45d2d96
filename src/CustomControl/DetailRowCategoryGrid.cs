using MistaksInHaramin.Helpers;
using MistaksInHaramin.HelperClasses;
using MistaksInHaramin.Models;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MistaksInHaramin.CustomControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailRowCategoryGrid : Grid
    {
        public DetailRowViewModel ViewModel { get; set; }
        public DetailRowCategoryGrid(Post post, BasicLayout page)
        {
            // Description shows the Arabic text shortened by CutString(40).
            string description = post.Content.ar.CurrentDescription.CutString(40);
            ViewModel = new DetailRowViewModel()
            {
                Title = post.Content.ar.Title,
                Description = description,
                Image = ResourceHelper.GetPostIconForDetailRow(post)
            };

            // The binding context is set after InitializeComponent, so the XAML bindings resolve
            // against ViewModel.
            InitializeComponent();

            BindingContext = ViewModel;

            //add event listener to gesture recognizer
            TapGestureRecognizer gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.Tapped += async (s, e) =>
            {
                // The page's overlay doubles as a busy flag: once one row has been tapped, every
                // row on the page ignores taps until the overlay is hidden again.
                if(page.OverlayGrid.IsVisible)
                {
                    return;
                }
                
                //hiding grid, from raising event when another grid is busy animating
                page.OverlayGrid.IsVisible = true;

                //animate row with tap animation
                await this.ScaleTo(0.95, 50, Easing.CubicOut);
                // The overlay is shown before the two 50 ms scale steps, so taps during this
                // 100 ms window are already blocked.
                await this.ScaleTo(1.0, 50, Easing.CubicIn);

                //the type of the item 
                if(post.Type == PostTypeKey.Place)
                {
                    //go to new page with post dertermined by its choice
                    //placed inside thread controller, to better functional run in the main thread.
                    App.PlaceDetailsPage.Init(post);
                    // Only the push is queued on the main thread; Init runs first, so the shared
                    // page already holds this post when it appears.
                    Device.BeginInvokeOnMainThread(async() =>
                    {
                        await App.Current.MainPage.Navigation.PushAsync(App.PlaceDetailsPage);
                    });

                }else
                {
                    // Any type other than "place", including null, opens the post details page.
                    App.DetailPostPage.Init(post);
                    //go to new page with post dertermined by its choice
                    //placed inside thread controller, to better functional run in the main thread.
                    Device.BeginInvokeOnMainThread(async() =>
                    {
                        await App.Current.MainPage.Navigation.PushAsync(App.DetailPostPage);
                    });
                }


            };
            GestureRecognizers.Add(gestureRecognizer);
        }
    }
}
