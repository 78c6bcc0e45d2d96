/*
 * Builds a list row for a saved post that shows its Arabic title and a cut-down description.
 * Tapping the row opens the post's detail page, and tapping the delete image slides the row away
 * and then calls the supplied delete callback. The page's overlay grid works as a shared busy
 * flag: a row tap shows it and ignores taps while it is visible.
 */
using System;
using MistaksInHaramin.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MistaksInHaramin.HelperClasses;

namespace MistaksInHaramin.CustomControl
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DetailRowFavoriteGrid : Grid
	{
		public DetailRowViewModel ViewModel { get; set; }

		public DetailRowFavoriteGrid(Post post, BasicLayout page, Action delete)
		{
			var discription = StringEx.CutString(post.Content.ar.CurrentDescription, 40);
			ViewModel = new DetailRowViewModel
			{
				Title = post.Content.ar.Title,
				Description = discription
			};
            InitializeComponent();
			
			BindingContext = ViewModel;
            var rightTap = new TapGestureRecognizer();
		    rightTap.Tapped += async (s, e) =>
		    {
                if (page.OverlayGrid.IsVisible)
                {
                    return;
                }
		        // Shown before the press animation, so a second tap during the 100 ms bounce
		        // is blocked too.
		        page.OverlayGrid.IsVisible = true;
                await this.ScaleTo(0.95, 50, Easing.CubicOut);
                await this.ScaleTo(1, 50, Easing.CubicIn);
		        Device.BeginInvokeOnMainThread(async () =>
		        {
                    App.SetNotBack();
                    if (post.Type == PostTypeKey.Place)
		            {
		                // Popping before pushing makes the detail page replace the current page
		                // instead of stacking on it.
		                await Application.Current.MainPage.Navigation.PopAsync();
		                // Init runs before the push so the shared page shows this post when it
		                // appears.
		                App.PlaceDetailsPage.Init(post);
		                await Application.Current.MainPage.Navigation.PushAsync(App.PlaceDetailsPage);
		            }
		            else
		            {
                        await Application.Current.MainPage.Navigation.PopAsync();

		                App.DetailPostPage.Init(post);
		                await Application.Current.MainPage.Navigation.PushAsync(App.DetailPostPage);
		            }
		        });
		    };
		    GestureRecognizers.Add(rightTap);

            deleteImage.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(async o =>
				{
				    await deleteImage.ScaleTo(0.95, 50, Easing.CubicOut);
				    await deleteImage.ScaleTo(1, 50, Easing.CubicIn);
                    // The callback runs only after the red row finishes its 350 ms slide 450 units
                    // to the left.
                    this.BackgroundColor = Color.Red;
                    await this.TranslateTo(-450, 0, 350, Easing.CubicOut);
					delete();
				})
			});
		}
	}
}
