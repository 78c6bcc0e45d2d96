/*
 * JSON models for the content feed: categories, language contents, attachments, media and a paged
 * list of posts. Most classes are plain property bags mapped by JsonProperty. Cateogry also finds
 * which places relate to it in an area by searching the loaded posts in App.Data.Data. Content
 * supplies null-free text and equality by title.
 */
using System.Collections.Generic;
using System.Linq;
using MistaksInHaramin.HelperClasses;
using Newtonsoft.Json;

namespace MistaksInHaramin.Models
{

    public class MainCategories
    {
        [JsonProperty("data")]
        public List<Cateogry> CategoryList { get; set; }
    }

    public class Cateogry
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("posts")]
        public int[] Posts { get; set; }
        [JsonProperty("createdAt")]
        public int CreatedAt { get; set; }
        [JsonProperty("updatedAt")]
        public int UpdatedAt { get; set; }
        [JsonProperty("content")]
        public LanContent Contents { get; set; }
        [JsonProperty("order")]
        public int? Order { get; set; }
        [JsonProperty("attachments")]
        public List<Attachment> Attachments { get; set; }

        /// <summary>
        /// True when MistakePlacesPage lists at least one place for this category in that area.
        /// </summary>
        public bool AnyPlaceInCagegory(int areaId)
        {
            // Runs the full GetPlaces search and only tests whether there is a first result.
            return GetPlaces(areaId).Any();
        }

        /// <summary>
        /// The places of that area to which a loaded post of this category and area is related.
        /// </summary>
        public List<Post> GetPlaces(int areaId)
        {
            // First pass collects every loaded post, of any type, tagged with both this category
            // and the given area.
            var posts = App.Data.Data.Where(x => Helper.IsExistsInArray(Id, x.Taxonomies?.Category) && Helper.IsExistsInArray(areaId, x.Taxonomies?.Area)).ToList();
            // Second pass keeps Place posts with content in the same area that at least one
            // first-pass post lists in Relations.Place, sorted by Order. Example: for category 5
            // and area 1, take a post tagged 5 and 1 that relates places 10 and 12. If only 10 is
            // a place in area 1, the result is [place 10].
            return App.Data.Data.Where(place => place.Content != null && place.Type == PostTypeKey.Place && Helper.IsExistsInArray(areaId, place.Taxonomies?.Area)
                && posts.Any(x => Helper.IsExistsInArray(place.Id, x.Relations?.Place))).OrderBy(x => x.Order).ToList();
        }
    }

    public class Attachment
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("fileName")]
        public string FileName { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("createdAt")]
        public int Created_at { get; set; }
        [JsonProperty("updatedAt")]
        public int Updated_at { get; set; }
        [JsonProperty("link")]
        public string Link { get; set; }
        [JsonProperty("base64")]
        public string LinkBase64 { get; set; }

        [JsonProperty("thumbnailLink")]
        public string ThumbnailLink { get; set; }
        [JsonProperty("thumbnailBase64")]
        public string ThumbnailLinkBase64 { get; set; }
    }
    /// <summary>
    /// Equality and hashing use Title alone, so two contents with different Ids but equal titles
    /// compare equal and share a hash. A null title hashes to 0.
    /// </summary>
    public class Content : System.IEquatable<Content>
    {
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        string body;
        [JsonProperty("body")]
        public string Body
        {
            get
            {
                // Never null: a missing body reads as an empty string, so callers can use it
                // without checks.
                return body ?? "";
            }
            set
            {
                body = value;
            }
        }

        string description;
        [JsonProperty("description")]
        public string Description
        {
            get
            {
                return description ?? "";
            }
            set
            {
                description = value;
            }
        }

        /// <summary>
        /// Returns Body when it has text, else Description, which itself falls back to an empty
        /// string, so the result is never null.
        /// </summary>
        public string CurrentDescription
        {
            get
            {
                if (!string.IsNullOrEmpty(Body))
                    return Body;
                return Description;
            }
        }

        [JsonProperty("published")]
        public bool Published { get; set; }

        [JsonProperty("createdAt")]
        public int CreatedAt { get; set; }

        [JsonProperty("updatedAt")]
        public int UpdatedAt { get; set; }

        [JsonProperty("attachments")]
        public List<Attachment> Attachments { get; set; }
        [JsonProperty("slider")]
        public string Slider { get; set; }

        public override string ToString()
        {
            return this.Title;
        }


        public override int GetHashCode()
        {
            return this.Title?.GetHashCode() ?? 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            var content = obj as Content;
            if (content == null)
                return false;

            return Equals(content);
        }

        public bool Equals(Content other)
        {
            if (other == null)
                return false;

            // Ordinal, case-sensitive comparison; two null titles count as equal.
            return string.Equals(Title, other.Title);
        }
    }


    public class LanContent
    {
        /// <summary>
        /// Holds the single content variant ar, which every view model here reads.
        /// </summary>
        public Content ar { get; set; }
    }

    /// <summary>
    /// One page of posts with paging totals and the URLs of neighbouring pages; Data holds the
    /// posts.
    /// </summary>
    public class JsonDataFromApi
    {
        [JsonProperty("total")]
        public int Total { get; set; }
        [JsonProperty("limit")]
        public int Limit { get; set; }
        [JsonProperty("currentPage")]
        public int CurrentPage { get; set; }
        [JsonProperty("nextPageUrl")]
        public string NextPageUrl { get; set; }
        [JsonProperty("previousPageUrl")]
        public string PreviousPageUrl { get; set; }
        [JsonProperty("lastPageUrl")]
        public string LastPageUrl { get; set; }


        [JsonProperty("data")]
        public List<Post> Data { get; set; }
    }
    /// <summary>
    /// type is compared with 'soundcloud' to tell audio from video, and embeddedLink is the address
    /// the detail pages embed.
    /// </summary>
    public class Media
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("title")]
        public string title { get; set; }
        [JsonProperty("type")]
        public string type { get; set; }
        [JsonProperty("embeddedId")]
        public string embeddedId { get; set; }
        [JsonProperty("embeddedLink")]
        public string embeddedLink { get; set; }
    }
}
