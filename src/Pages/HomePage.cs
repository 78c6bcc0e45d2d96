/*
 * Builds the start screen as a column of five tappable tiles in the base layout's scroll view,
 * with a GPS message grid laid over the whole page. A tap shows OverlayGrid, which blocks further
 * taps, then pushes the page that the tile's factory returns; BasicLayout hides the overlay when
 * this page appears again. Each time the page appears, the GPS message is shown if location alerts
 * are off, unless IsNotBack marks that appearance as a pass-through.
 */
using System;
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.Helpers;
using MistaksInHaramin.Resx;
using Xamarin.Forms;

namespace MistaksInHaramin.Pages
{
    /// <summary>
    /// Root of App.NavigationPage: the Makkah and Madinah tiles and the azkar, ahkam and virtues
    /// rows. The target pages are read at tap time, since App builds them after this page.
    /// </summary>
    public class HomePage : BasicLayout
    {
        GpsMessageGrid gpsMessageGrid;

        public HomePage()
        {
            Title = AppResources.AppName;
            var tileHeight = BriretecSpecialDesigen.PageWidth / 2;
            var body = new StackLayout { Spacing = 0, Padding = 0 };

            // Unlike the target pages, App.Makka and App.Madina are read here, so they must
            // already be loaded when this page is constructed.
            body.Children.Add(OpenOnTap(new PlaceGrid(App.Makka.Contents.ar.Title, "Makkah_Full.jpg", tileHeight), () => App.MakkaPage));
            body.Children.Add(OpenOnTap(new PlaceGrid(App.Madina.Contents.ar.Title, "almadina_full.jpg", tileHeight), () => App.MadinaPage));
            body.Children.Add(OpenOnTap(new TitleIconStackLayout("الأذكار", ResourceHelper.AZKAR_ICON_URI), () => App.AzkarPage));
            body.Children.Add(OpenOnTap(new TitleIconStackLayout("الأحكام", ResourceHelper.AHKAM_ICON_URI), () => App.AhkamPage));
            body.Children.Add(OpenOnTap(new TitleIconStackLayout("الفضائل", ResourceHelper.VIRTUE_ICON_URI), () => App.FadaalPage));
            MainBodyScrollView.Content = body;

            // It is added last to the root Grid, and with no row or column set it shares the cell
            // of the content and the overlay and draws above both.
            gpsMessageGrid = new GpsMessageGrid();
            ((Grid)Content).Children.Add(gpsMessageGrid);
        }

        View OpenOnTap(View view, Func<Page> page)
        {
            view.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    if (OverlayGrid.IsVisible)
                        return;
                    OverlayGrid.IsVisible = true;
                    await Navigation.PushAsync(page());
                })
            });
            return view;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (IsNotBack)
            {
                IsNotBack = false;
                return;
            }
            // This page only ever shows the message; nothing here hides it again when location
            // alerts are later turned on.
            if (!Settings.IsLocationEnabled)
                gpsMessageGrid.IsVisible = true;
        }
    }
}
