/*
 * A data model that Newtonsoft.Json fills from one post object of the API, with each property
 * bound to its lower-case JSON key by JsonProperty, so a C# property can be renamed without
 * changing the mapping.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MistaksInHaramin.Models
{
    /// <summary>
    /// One post from the API: a place, mistake, azkar, ahkam or virtue, by Type.
    /// </summary>
    public class Post
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("content")]
        public LanContent Content { get; set; }
        [JsonProperty("taxonomies")]
        public Taxonomie Taxonomies { get; set; }
        [JsonProperty("relations")]
        public Relation Relations { get; set; }
        [JsonProperty("media")]
        public List<Media> media { get; set; }
        [JsonProperty("latitude")]
        public string Latitude { get; set; }
        [JsonProperty("longitude")]
        public string Longitude { get; set; }
        /// <summary>
        /// Nullable, so a post whose JSON has no order, or a null one, stays distinct from a post
        /// ordered 0.
        /// </summary>
        [JsonProperty("order")]
        public int? Order { get; set; }
    }
}
