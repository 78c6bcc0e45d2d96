/*
 * JSON shape of a change set, listing the posts created, updated and deleted, each under its own
 * key.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace MistaksInHaramin.Models
{
    public class Changes
    {
        [JsonProperty("created")]
        public List<Post> Created;

        [JsonProperty("updated")]
        public List<Post> Updated;

        [JsonProperty("deleted")]
        public List<Post> Deleted;
    }
}
