/*
 * JSON model with an integer id, an optional title, and an update time kept as a raw string.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses
{
    public class MatomeItem
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("title")]
        public string? Title { get; set; }

        [JsonPropertyName("updated_at")]
        public string? UpdatedAt { get; set; }
    }
}
