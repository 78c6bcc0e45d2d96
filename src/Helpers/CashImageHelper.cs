/*
 * Turns base64 pictures kept by DBManager into Xamarin.Forms image sources or web view data URIs,
 * for attachments and categories. InitThumbsDictionary decodes every thumbnail row into the static
 * ThumbsDictionary. The thumb branches of GetImageSource and GetImageSourceForCategory read only
 * that dictionary, so it must be filled before they run. Full images, and every picture for a web
 * view, are read from the database on each call.
 */
using MistaksInHaramin;
using MistaksInHaramin.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace MistaksInHaramin.Helpers
{
    public class CashImageHelper
    {
        public static Dictionary<string, ImageSource> ThumbsDictionary { get; set; }

        public static void InitThumbsDictionary()
        {
            // Built anew on each call, so running it again after the tables are refilled drops
            // stale entries; until the first call the property stays null.
            ThumbsDictionary = new Dictionary<string, ImageSource>();

            var thumbsList = DBManager.ThumpTabel.Table<ThumbEntity>().ToList();
            foreach (var item in thumbsList)
            {
                ImageSource imageSource = null;

                if (string.IsNullOrEmpty(item.ImageThumbBase64))
                {
                    imageSource = ResourceHelper.DEFAULT_NONE_IMAGE;
                }
                else
                {
                    imageSource = GetImageSourceBase64(item.ImageThumbBase64);
                }

                // A row without a link is skipped, and of rows sharing a link the first wins, as
                // in GetThumbBase64.
                if (item.ImageLink != null && !ThumbsDictionary.ContainsKey(item.ImageLink))
                    ThumbsDictionary.Add(item.ImageLink,imageSource);
            }
        }

        /// <summary>
        /// Decoding happens once, up front, so bad base64 throws FormatException here. The stream
        /// factory then makes a fresh MemoryStream over the same bytes each time the image is
        /// loaded.
        /// </summary>
        public static ImageSource GetImageSourceBase64(string base64)
        {
            var imageBase64 = Convert.FromBase64String(base64);
            return ImageSource.FromStream(() => new System.IO.MemoryStream(imageBase64));
        }

        /// <summary>
        /// For "a.png", the extension ".png" is mapped to a MIME type, giving
        /// data:&lt;type&gt;;base64,&lt;data&gt; for use as an image source in HTML.
        /// </summary>
        private static string GetImageSourceBase64ForWebView(string base64, string fileName)
        {
            var mineType = MimeTypeMapHelper.GetMimeType(System.IO.Path.GetExtension(fileName));

            return String.Format("data:{0};base64,{1}", mineType, base64);
        }

        public static ImageSource GetImageSource(Attachment attachment, PostType type, bool isThumb = false, bool withPlaceholder = false)
        {
            string image = withPlaceholder ? ResourceHelper.DEFAULT_NONE_IMAGE : null;
            if (attachment == null)
                return image;

            // Thumbs come from the in-memory cache, not the database, and withPlaceholder is not
            // consulted on this path. The ?? keeps a null link away from TryGetValue, which throws
            // on a null key.
            if (isThumb)
            {
                // TryGetValue gives null on a miss, and the next line puts the placeholder in its
                // place.
                ThumbsDictionary.TryGetValue(attachment.ThumbnailLink ?? "", out ImageSource val);
                return val != null ? val : ResourceHelper.DEFAULT_NONE_IMAGE;
            }

            var imageBase64 = DBManager.GetImageBase64(attachment.Link);
            if (!string.IsNullOrEmpty(imageBase64))
                return GetImageSourceBase64(imageBase64);

            return image;
        }

        public static string GetImageSourceForWebview(Attachment attachment, bool isThumb = false, bool withPlaceholder = false)
        {
            string placeholderImage = withPlaceholder ? ResourceHelper.DEFAULT_NONE_IMAGE : "";
            if (attachment == null)
                return placeholderImage;

            // Unlike GetImageSource, the thumb path here queries the thumbnail table directly and
            // honours withPlaceholder. The attachment's FileName sets the MIME type for both the
            // thumbnail and the full image.
            if (isThumb)
            {
                var imageBase64 = DBManager.GetThumbBase64(attachment.ThumbnailLink);
                if (!string.IsNullOrEmpty(imageBase64))
                    return GetImageSourceBase64ForWebView(imageBase64, attachment.FileName);

                return placeholderImage;
            }

            var base64 = DBManager.GetImageBase64(attachment.Link);
            if (!string.IsNullOrEmpty(base64))
                return  GetImageSourceBase64ForWebView(base64, attachment.FileName);

            return placeholderImage;
        }

        public static ImageSource GetImageSourceForCategory(Cateogry cat, Cateogry area, bool isThumb, bool withPlaceholder)
        {
            Attachment attach = null;

            // Prefers the attachment whose link carries the area's prefix. With area App.Makka and
            // links "madinah_1.jpg" and "makkah_2.jpg", the second is picked; any other area looks
            // for "madinah_".
            if (area ==App.Makka)
                attach = cat.Attachments?.FirstOrDefault(x => x.Link.Contains("makkah_"));
            else
                attach = cat.Attachments?.FirstOrDefault(x => x.Link.Contains("madinah_"));

            if (attach == null) //if there is no attach or the attach file not for Makka nor madinah
                attach = cat.Attachments?.FirstOrDefault();

            string image = withPlaceholder ? ResourceHelper.DEFAULT_NONE_IMAGE : null;
            if (attach == null)
                return image;

            if (isThumb)
            {
               

                ThumbsDictionary.TryGetValue(attach.ThumbnailLink ?? "", out ImageSource val);
                return val!=null? val : ResourceHelper.DEFAULT_NONE_IMAGE;
            }

            var imageBase64 = DBManager.GetImageBase64(attach.Link);
            if (!string.IsNullOrEmpty(imageBase64))
                return GetImageSourceBase64(imageBase64);

            return image;
        }
    }
}
