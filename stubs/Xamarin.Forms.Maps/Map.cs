// Stand-in for the Xamarin.Forms.Maps package (not served here): only what the app calls. The Map
// view holds its pins and visible region; no map renderer draws it.
using System.Collections.Generic;

namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// In this stub the constructor stores both numbers unchanged, unlike Xamarin.Forms.Maps, which
    /// clamps the latitude to -90..90 and wraps the longitude.
    /// </summary>
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public struct Distance
    {
        public Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMeters(double meters)
        {
            return new Distance(meters);
        }
    }

    public sealed class MapSpan
    {
        MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }

        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            return new MapSpan(center, radius);
        }
    }

    public class Pin
    {
        public Position Position { get; set; }

        public string Label { get; set; }
    }

    public class Map : View
    {
        public Map(MapSpan region)
        {
            MoveToRegion(region);
        }

        public IList<Pin> Pins { get; } = new List<Pin>();

        public MapSpan VisibleRegion { get; private set; }

        /// <summary>
        /// Here VisibleRegion takes the requested span at once; in Xamarin.Forms.Maps only the
        /// platform renderer updates VisibleRegion.
        /// </summary>
        public void MoveToRegion(MapSpan region)
        {
            VisibleRegion = region;
        }
    }
}
