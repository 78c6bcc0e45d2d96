/*
 * Maps a post's type to image file names for two places in the UI, the detail page header and the
 * detail row. Each mapping is a switch on Post.Type that returns a fixed asset name.
 */
using MistaksInHaramin.Models;
using Xamarin.Forms;

namespace MistaksInHaramin.Helpers
{
    public class ResourceHelper
    {
        public const string MISTAKE_ICON_URI = "x_icon_green_bg.png";
        public const string AZKAR_ICON_URI = "hands_icon_clear_green.png";
        public const string AHKAM_ICON_URI = "book_icon_green_bg.png";
        public const string VIRTUE_ICON_URI = "virtue_green_bg_big.png";
        public const string DEFAULT_NONE_IMAGE = "default_blank_image.png";


        /// <summary>
        /// Place posts, and any type not listed, get an empty string, so no image is chosen here.
        /// </summary>
        public static string GetIconForDetailPage(Post post)
        {
            var image = "";
            switch (post.Type)
            {
                case PostTypeKey.Place:
                    image = "";
                    break;
                case PostTypeKey.Mistake:
                    image = MISTAKE_ICON_URI;
                    break;
                case PostTypeKey.Azkar:
                    image = AZKAR_ICON_URI;
                    break;
                case PostTypeKey.Ahkam:
                    image = AHKAM_ICON_URI;
                    break;
                case PostTypeKey.Virtue:
                    image = VIRTUE_ICON_URI;
                    break;
            }
            return image;
        }

        /// <summary>
        /// Unlike the detail page mapping, every type gets an image here. Unlisted types fall back
        /// to the mistake icon, and Azkar uses the same asset as its detail page icon.
        /// </summary>
        public static string GetPostIconForDetailRow(Post post)
        {
            switch (post.Type)
            {
                case PostTypeKey.Mistake:
                    return "x_icon_clear_green.png";
                case PostTypeKey.Ahkam:
                    return "ahkam_icon_green.png";
                case PostTypeKey.Azkar:
                    return AZKAR_ICON_URI;
                case PostTypeKey.Place:
                    return "location_icon_green_bg.png";
                case PostTypeKey.Virtue:
                    return "virtue_clear_green_big.png";
                default:
                    return "x_icon_clear_green.png";
            }
        }

    }
}
