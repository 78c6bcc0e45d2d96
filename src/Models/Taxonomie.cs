/*
 * JSON category and area lists; when a key is absent, Area keeps its default of { -1 } and
 * Category stays null.
 */
using Newtonsoft.Json;

namespace MistaksInHaramin.Models
{
    public class Taxonomie
    {
        [JsonProperty("category")]
        public int[] Category { get; set; }

        [JsonProperty("area")]
        public int[] Area { get; set; } = new int[] { -1 };
    }
}
