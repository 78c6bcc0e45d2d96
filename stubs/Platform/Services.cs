// Stand-ins for the phone's own services that the app takes from DependencyService: its
// connectivity, its GPS and its share sheet. There is no radio, GPS or share sheet here.
using System;
using MistaksInHaramin.HelperClasses;
using Xamarin.Forms.Maps;

namespace Headless
{
    /// <summary>
    /// Connected or not as it is told, as airplane mode would switch it.
    /// </summary>
    public class NetworkConnection : INetworkConnection
    {
        public static bool Connected { get; set; }

        public bool IsConnected => Connected;
    }

    /// <summary>
    /// Holds the switches the app sets and returns the position it was given.
    /// </summary>
    public class LocationProvider : ILocationProvider
    {
        public static Position CurrentLocation { get; set; }

        public bool Enabled { get; set; }

        public bool Disabled { get; set; }

        public bool GPSStatus => Enabled && !Disabled;

        public Position GetCurrentLocation()
        {
            return CurrentLocation;
        }
    }

    /// <summary>
    /// Prints what it is asked to share and keeps the last request.
    /// </summary>
    public class Shareable : IShareable
    {
        public static string LastTitle { get; private set; }

        public static string LastText { get; private set; }

        public void ShareText(string textToShare, string shareTitle)
        {
            LastTitle = shareTitle;
            LastText = textToShare;
            Console.WriteLine("share (" + shareTitle + "): " + textToShare);
        }

        public void ShareLink(string url, string message, string shareTitle)
        {
            ShareText(message + "\n" + url, shareTitle);
        }
    }
}
