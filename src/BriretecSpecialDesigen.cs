using Xamarin.Forms;

namespace MistaksInHaramin
{
    /// <summary>
    /// The app's colours and sizes.
    /// </summary>
    public static class BriretecSpecialDesigen
    {
        public static readonly Color BriretecGreen = Color.FromHex("#00645c");
        public static readonly Color BriretecGreenNavBar = Color.FromHex("#0B6A62");
        public static readonly Color BriretecGreenWhite = Color.FromHex("#008a8b");
        public static readonly Color BriretecWhite = Color.FromHex("#F3F7F8");

        /// <summary>
        /// The radius, in metres, that the map zooms to around a place.
        /// </summary>
        public const double DefaultCoordinateDistance = 500;

        public static double PageWidth
        {
            get { return Device.Info.ScaledScreenSize.Width; }
        }

        public static double GetFontSizeOfTitle()
        {
            return Device.GetNamedSize(NamedSize.Large, typeof(Label));
        }
    }
}
