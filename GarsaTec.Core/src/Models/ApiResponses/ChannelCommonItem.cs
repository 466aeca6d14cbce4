/*
 * JSON model of one channel item. Because Url is required, System.Text.Json rejects a payload
 * without "url", while the other fields may be absent or null.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses
{
    public class ChannelCommonItem
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("item_type")]
        public ChannelItemTypeEnum ItemType { get; set; }

        [JsonPropertyName("title")]
        public string? Title { get; set; }

        [JsonPropertyName("url")]
        public required string Url { get; set; }

        [JsonPropertyName("date")]
        public string? Date { get; set; }
    }
}
