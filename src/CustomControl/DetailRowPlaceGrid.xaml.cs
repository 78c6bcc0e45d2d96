using System;

using Xamarin.Forms;
using System.Net.Http;
using Xamarin.Forms.Xaml;

namespace MistaksInHaramin.CustomControl
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailRowPlaceGrid : Grid
	{
		public DetailRowPlaceGrid (Models.DetailRowViewModel viewModel, BasicLayout page)
		{
			InitializeComponent ();

            this.BindingContext = viewModel;

            if (viewModel.Title == null) {
				titleLable.IsVisible = false;
			}
            var tap = new TapGestureRecognizer();
            tap.Tapped += async (s, e) => {
                // A visible overlay means a tap is already being handled, so repeated taps during
                // the animation or push are ignored.
                if (page.OverlayGrid.IsVisible)
                    return;
                
                // The overlay is shown before the animation and navigating; it is never hidden
                // here, so the page must hide it to re-enable the row.
                page.OverlayGrid.IsVisible = true;
                await this.ScaleTo(0.95, 50, Easing.CubicOut);
                await this.ScaleTo(1, 50, Easing.CubicIn);
				// The detail page is shared, so it is refilled with this row's post before every
				// push.
				App.DetailPostPage.Init (viewModel.Post);

                Device.BeginInvokeOnMainThread (async () => await App.Current.MainPage.Navigation.PushAsync(App.DetailPostPage));
            };

            this.GestureRecognizers.Add (tap);
		}
	}
}
