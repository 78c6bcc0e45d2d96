/*
 * Abstracts a location service: the current map position, settable Enabled and Disabled flags, and
 * a read-only GPS status.
 */
using Xamarin.Forms.Maps;

namespace MistaksInHaramin.HelperClasses
{
    public interface ILocationProvider
    {
        Position GetCurrentLocation();

        bool Enabled
        {
            get;
            set;
        }

        bool Disabled
        {
            get;
            set;
        }

        bool GPSStatus
        {
            get;
        }
    }
}
