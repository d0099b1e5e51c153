/*
 * Carries one category record to and from JSON. Each property is pinned by JsonProperty to a key
 * spelled as shown, so renaming a C# property leaves the JSON key unchanged.
 */
using Newtonsoft.Json;
using System;

namespace MilaLix.Model
{
    public class InventoryCategories
    {
        /// <summary>
        /// This is nullable, so a missing or null id reads as null. In contrast, the int fields
        /// become 0 when their key is absent, and Json.NET throws if the JSON holds null for them.
        /// </summary>
        [JsonProperty("CategoryID")]
        public int? CategoryID { get; set; }

        [JsonProperty("CategoryNumber")]
        public string CategoryNumber { get; set; }

        [JsonProperty("CategoryName")]
        public string CategoryName { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("DateCreated")]
        public DateTime DateCreated { get; set; }

        [JsonProperty("Active")]
        public int Active { get; set; }

        [JsonProperty("Updated")]
        public int Updated { get; set; }

        [JsonProperty("BranchUpdated")]
        public int BranchUpdated { get; set; }

        [JsonProperty("Flag1")]
        public string Flag1 { get; set; }

        [JsonProperty("Flag2")]
        public string Flag2 { get; set; }

        [JsonProperty("FireIndex")]
        public int FireIndex { get; set; }
    }
}
