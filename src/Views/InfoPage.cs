/*
 * Builds the about page as a single-column grid of four star rows holding, top to bottom, a logo,
 * a localized description, two tappable logos split by a thin grey line, and a button. Tapping
 * either logo or the button hands a fixed web address to Device.OpenUri, which passes it to the
 * platform to open. All controls are built in the constructor, and the only thing that outlives it
 * is the three event subscriptions.
 */
using System;
using Xamarin.Forms;
using MistaksInHaramin.CustomControl;

namespace MistaksInHaramin.Views
{
    internal class InfoPage : ContentPage
    {
        const string NEW_LOGO_ICON = "new_logo.png";
        const string MIROTOR_LOGO_ICON = "mirotor_logo.png";
        const string BRIRETEC_LOGO_ICON = "briretec_logo.png";

        public InfoPage()
        {
            // ExtendedImage comes from the custom control namespace and is used for its Clicked
            // event, which a plain Xamarin.Forms Image does not offer.
            var mirotorImage = new ExtendedImage
            {
                Aspect = Aspect.AspectFit,
                Source = MIROTOR_LOGO_ICON,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mirotorImage.Clicked += MirotorImage_Clicked;

            var briretecImage = new ExtendedImage
            {
                Aspect = Aspect.AspectFit,
                Source = BRIRETEC_LOGO_ICON,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            briretecImage.Clicked += BriretecImage_Clicked;

            // It is a plain Image with no handler, so it does not respond to taps; End alignment
            // pins it to the bottom of its row, next to the description.
            var newLogoImage = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = NEW_LOGO_ICON,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End
            };

            var aboutLabel = new Label
            {
                Text = Resx.AppResources.InfoPageDescription,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16,
                TextColor = Color.Black
            };

            // Device.GetNamedSize picks the platform's Medium size for buttons, so the text size
            // varies by device.
            var MoreappButton = new Button
            {
                Text = Resx.AppResources.MoreAppButton,
                BackgroundColor = BriretecSpecialDesigen.BriretecGreen,
                TextColor = Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button))
            };
            MoreappButton.Clicked += MorebuttonImage_Clicked;

            // Star widths are relative, so the two 0.49 columns split evenly whatever is left
            // after the 1-unit middle column; a 321-unit width gives 160, 1 and 160.
            Grid logosGrid = new Grid
            {
                Padding = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.49, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute)},
                    new ColumnDefinition { Width = new GridLength(0.49, GridUnitType.Star)},
                },
                BackgroundColor = Color.White
            };

            logosGrid.Children.Add(mirotorImage, 0, 0);
            // This empty grey stack fills the 1-unit column and draws the vertical divider between
            // the two logos.
            logosGrid.Children.Add(new StackLayout
            {
                BackgroundColor = Color.FromHex("#999999"),
                VerticalOptions = LayoutOptions.FillAndExpand
            }, 1, 0);// Separator
            logosGrid.Children.Add(briretecImage, 2, 0);

            // No column definitions are given, so the grid has one column; on a 500-unit height
            // the 28/30/26/16 star rows get 140, 150, 130 and 80 units.
            Grid gridMakeItUniversal = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(28, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(30, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(26, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(16, GridUnitType.Star)},
                },
                Padding = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0,
                BackgroundColor = Color.White
            };

            gridMakeItUniversal.Children.Add(newLogoImage, 0, 0);
            gridMakeItUniversal.Children.Add(new StackLayout
            {
                Children =
                {
                    aboutLabel
                },
                Padding = new Thickness(20, 0, 20, 20),
            }, 0, 1);
            gridMakeItUniversal.Children.Add(logosGrid, 0, 2);
            gridMakeItUniversal.Children.Add(new StackLayout
            {
                Children =
                {
                MoreappButton
                },
                Padding = new Thickness(20, 24, 20, 10),
            }, 0, 3);
            Title = Resx.AppResources.About;
            Content = gridMakeItUniversal;
        }

        void BriretecImage_Clicked(object sender, EventArgs e)
        {
            // OpenUri passes the address to the platform and returns at once; the page stays where
            // it is.
            Device.OpenUri(new Uri("http://www.studio.example"));
        }

        void MirotorImage_Clicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("http://www.sponsor.example/"));
        }
        void MorebuttonImage_Clicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("http://www.catalog.example"));
        }
    }
}
