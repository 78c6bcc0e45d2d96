/*
 * Builds a two-tab grid for one area: a places tab of tappable image tiles and a mistakes tab of
 * category rows, with two buttons switching which scroll view is shown. The constructor stores the
 * area first, because both fill methods filter the shared app data by Area.Id. A place tap plays a
 * short press animation and then uses the page's overlay grid as a guard before it sets up the
 * shared details page and pushes it.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ImageCircle.Forms.Plugin.Abstractions;
using MistaksInHaramin.Models;
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.Helpers;
using MistaksInHaramin.HelperClasses;

namespace MistaksInHaramin.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlacesMistakesTabsGrid : Grid
    {
        public Cateogry Area { get; set; }

        public ScrollView ScrollMistakesTab { get { return scrollMistakesTab; } }
        public ScrollView ScrollPlacesTab { get { return scrollPlacesTab; } }

        public PlacesMistakesTabsGrid(BasicLayout page,Cateogry area)
        {
            InitializeComponent();

            // Must be set before initPlaces and initMestakes run, since both read Area.Id in their
            // filters.
            Area = area;
            initPlaces(page);
            initMestakes(page);



            // Both description stacks take the main page's width as it is when this grid is built.
            stackDesM.WidthRequest = Application.Current.MainPage.Width;
            stackDesP.WidthRequest = Application.Current.MainPage.Width;

       


        }

        public Label LabelDescriptionMistakes { get { return labelDescriptionMistakes; } }
        public Label LabelDescriptionPlace { get { return labelDescriptionPlace; } }

        private void initPlaces(BasicLayout page)
        {
            // Running tile index that sets each tile's row and column in gridPlaces.
            int i = 0;
            // Keeps only places that have Arabic attachments and are tagged with this area, sorted
            // by Order.
            var places = App.Data.Data.Where(x => x.Content?.ar?.Attachments != null && x.Type == PostTypeKey.Place && x.Taxonomies.Area.Any() && x.Taxonomies.Area.Contains(Area.Id)).OrderBy(x => x.Order);
            // Half the page width, so two tiles fit side by side in each row.
            var widthHalf = (BriretecSpecialDesigen.PageWidth) / 2;

            foreach (var place in places)
            {
                var attachments = place.Content.ar.Attachments;
                // Prefer an attachment with a thumbnail link that does not mention "map"; if none
                // has one, fall back to the first. An empty list yields null and the default image.
                var attachment = attachments.FirstOrDefault(x=>x.ThumbnailLink?.ToLower().Contains("map") == false) ?? attachments.FirstOrDefault();
             
                var image = attachment == null || string.IsNullOrEmpty(attachment.ThumbnailLink) ? ResourceHelper.DEFAULT_NONE_IMAGE : CashImageHelper.GetImageSource(attachment, PostType.Place, true, true);

                var placeGrid = new PlaceGrid(place.Content.ar.Title, image,widthHalf);
              


                placeGrid.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(
                        async (o) =>
                        {


                            await placeGrid.ScaleTo(0.95, 5, Easing.CubicOut);
                            await placeGrid.ScaleTo(1.0, 5, Easing.CubicIn);


                        // The overlay works as a busy flag: a tap while it is visible returns
                        // without navigating, and it is shown before the push starts.
                        if (page.OverlayGrid.IsVisible)
                            return;
                        page.OverlayGrid.IsVisible = true;
                        // One shared details page is set up again with the tapped place before
                        // each push.
                        App.PlaceDetailsPage.Init(place);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(App.PlaceDetailsPage);
                        });

                    })
                });
                // Two tiles per row: i=0 goes to column 0, row 0; i=1 to column 1, row 0; i=2 to
                // column 0, row 1; i=5 to column 1, row 2.
                gridPlaces.Children.Add(placeGrid, i % 2, i / 2);
                i++;
            }
        }
        private void initMestakes(BasicLayout page)
        {
            // Keeps only entries typed "category" that have contents and at least one place in
            // this area, sorted by Order.
            var categories = App.Categroies.CategoryList
           .Where(x => x.Type == "category" && x.Contents != null && x.AnyPlaceInCagegory(Area.Id)).OrderBy(x => x.Order).ToList();
            var pic = "x_icon_clear_green.png";
            var isAlternetBackground = false;
            foreach (var item in categories)
            {
                stackMistakes.Children.Add(new DetailRowMistakeGrid(item.Contents.ar.Title, pic, item, Area, page)
                {
                    BackgroundColor = isAlternetBackground ? Color.White : BriretecSpecialDesigen.BriretecWhite
                });
                // Flip after each row so backgrounds alternate, starting with BriretecWhite.
                isAlternetBackground = !isAlternetBackground;
            }
        }
        /// <summary>
        /// Mirrors Places_Clicked: the active tab's button gets a green background with white text,
        /// the other gets the reverse, and only the matching scroll view stays visible.
        /// </summary>
        void Mistakes_Clicked(object sender, EventArgs e)
        {
            buttonMistakesTab.BackgroundColor = BriretecSpecialDesigen.BriretecGreen;
            buttonMistakesTab.TextColor = Color.White;
            buttonPlacesTab.BackgroundColor = Color.White;
            buttonPlacesTab.TextColor = BriretecSpecialDesigen.BriretecGreen;
            scrollPlacesTab.IsVisible = false;
            scrollMistakesTab.IsVisible = true;
        }
        void Places_Clicked(object sender, EventArgs e)
        {
            buttonMistakesTab.BackgroundColor = Color.White;
            buttonMistakesTab.TextColor = BriretecSpecialDesigen.BriretecGreen;
            buttonPlacesTab.BackgroundColor = BriretecSpecialDesigen.BriretecGreen;
            buttonPlacesTab.TextColor = Color.White;
            scrollMistakesTab.IsVisible = false;
            scrollPlacesTab.IsVisible = true;
        }
    }

}
