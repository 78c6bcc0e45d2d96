using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MistaksInHaramin.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GpsMessageGrid : Grid
    {
        public GpsMessageGrid()
        {
            InitializeComponent();
        }

        private void GpsSettingsButton_Clicked(object sender, EventArgs e)
        {
            // The push is not awaited, so the grid hides at once instead of waiting for the
            // settings page to appear.
            Application.Current.MainPage.Navigation.PushAsync(new SettingPage());
            IsVisible = false;
        }

        private void BackgroundButton_Clicked(object sender, EventArgs e)
        {
            // Tapping the background only hides the grid and does not open settings.
            IsVisible = false;
        }
    }

}
