/*
 * JSON model holding only an optional image URL.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;

public class ImageInfo
{
    [JsonPropertyName("url")]
    public string? Url { get; set; }
}
