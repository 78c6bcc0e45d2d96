/*
 * JSON place list; Place keeps its default of { -1 } when the key is absent.
 */
using Newtonsoft.Json;

namespace MistaksInHaramin.Models
{
    public class Relation
    {
        [JsonProperty("place")]
        public int[] Place { get; set; } = new int[] { -1 };
    }
}
