using MistaksInHaramin.Models;
using MistaksInHaramin.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MistaksInHaramin.CustomControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailRowMistakeGrid : Grid
    {
        public DetailRowViewModel ViewModel { get; set; }

        /// <summary>
        /// The cat and area values are used only by the tap handler, which passes them to the page
        /// it opens; page supplies the overlay that blocks repeated taps.
        /// </summary>
        public DetailRowMistakeGrid(string title, string image, Cateogry cat, Cateogry area, BasicLayout page)
        {
            ViewModel = new DetailRowViewModel
            {
                Title = title,
                Image = image
            };

            InitializeComponent();

            // The XAML bindings read Title and Image from this view model, which is filled in
            // before being bound.
            this.BindingContext = ViewModel;

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += async (s, e) =>
            {
                if (page.OverlayGrid.IsVisible)
                    return;
                // Set before the animation, so a second tap during those 100 ms is stopped by
                // the check; the overlay is never hidden here.
                page.OverlayGrid.IsVisible = true;
                 // Two awaited 50 ms steps shrink the grid to 95% and restore it, so navigation
                 // starts only once it is back at full size.
                 await this.ScaleTo(0.95, 50, Easing.CubicOut);
                 await this.ScaleTo(1, 50, Easing.CubicIn);

                // The new page is pushed onto the navigation stack of the app's current main page,
                // not through the page argument.
                await Application.Current.MainPage.Navigation.PushAsync(new MistakePlacesPage(cat, area));
            };
            this.GestureRecognizers.Add(tapGestureRecognizer);
        }
    }
}
