/*
 * JSON model of a work image. Every field is required, and height and width are strings rather
 * than numbers.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Models.Messages
{
    public class WorkImage
    {
        [JsonPropertyName("id")]
        public required string Id { get; set; }

        [JsonPropertyName("url")]
        public required string Url { get; set; }

        [JsonPropertyName("height")]
        public required string Height { get; set; }

        [JsonPropertyName("width")]
        public required string Width { get; set; }
    }
}
