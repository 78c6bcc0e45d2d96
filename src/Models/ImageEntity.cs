/*
 * Row types for the full-image and thumbnail stores; lookups match on ImageLink, and the picture
 * is kept as base64 text.
 */
namespace MistaksInHaramin.Models
{
    public class ImageEntity : Entity
    {
        public string ImageBase64 { get; set; }
        public string ImageLink { get; set; }
    }

    public class ThumbEntity : Entity
    {
        public string ImageLink { get; set; }
        public string ImageThumbBase64 { get; set; }
    }
}
