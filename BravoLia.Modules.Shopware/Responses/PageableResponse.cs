using System.Collections.Generic;
using Newtonsoft.Json;

namespace BravoLia.Modules.Shopware.Responses
{
    /// <summary>
    /// One page of a list the service returns, with its place among the pages.
    /// </summary>
    internal class PageableResponse<T>
    {
        [JsonProperty("results")]
        public List<T> Results { get; set; } = new();

        [JsonProperty("current_page")]
        public int CurrentPage { get; set; }

        [JsonProperty("total_pages")]
        public int TotalPages { get; set; }

        [JsonProperty("total_count")]
        public int TotalCount { get; set; }
    }
}
