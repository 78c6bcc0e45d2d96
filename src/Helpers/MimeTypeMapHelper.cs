/*
 * Maps a file extension to an image MIME type, ignoring case, so ".JPG" gives image/jpeg; a null
 * or unlisted extension, or one given without its dot such as "png", falls back to
 * application/octet-stream.
 */
namespace MistaksInHaramin.Helpers
{
    public static class MimeTypeMapHelper
    {
        /// <summary>
        /// extension with its dot, as Path.GetExtension gives it.
        /// </summary>
        public static string GetMimeType(string extension)
        {
            switch (extension?.ToLowerInvariant())
            {
                case ".png":
                    return "image/png";
                case ".jpg":
                case ".jpeg":
                    return "image/jpeg";
                case ".gif":
                    return "image/gif";
                default:
                    return "application/octet-stream";
            }
        }
    }
}
