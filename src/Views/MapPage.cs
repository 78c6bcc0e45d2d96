/*
 * Shows one map zoomed to a circle of the given radius in metres around the centre, with the given
 * pin added. It fills the page by hiding the base layout's scroll view and placing the map,
 * without padding, in the other body container.
 */
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace MistaksInHaramin.Views
{
    /// <summary>
    /// A map centred on a place, holding its pin.
    /// </summary>
    public class MapPage : BasicLayout
    {
        public MapPage(Position center, double distance, Pin pin, string title)
        {
            Title = title;
            var map = new Map(MapSpan.FromCenterAndRadius(center, Distance.FromMeters(distance)))
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            map.Pins.Add(pin);

            MainBodyScrollView.IsVisible = false;
            MainForAdjDataView.Padding = 0;
            MainForAdjDataView.Children.Add(map);
        }
    }
}
