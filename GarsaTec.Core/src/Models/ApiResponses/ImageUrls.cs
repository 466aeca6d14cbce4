/*
 * Holds two optional image URL strings read from the JSON keys main and thum.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;
public class ImageUrls
{
    [JsonPropertyName("main")]
    public string? Main { get; set; }

    [JsonPropertyName("thum")]
    public string? Thumbnail { get; set; }
}
