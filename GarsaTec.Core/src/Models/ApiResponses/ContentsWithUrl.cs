/*
 * JSON model of a downloadable file entry; the size arrives as a string, and its unit comes in a
 * separate field.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;

public class ContentsWithUrl
{
    [JsonPropertyName("file_name")]
    public string? FileName { get; set; }

    [JsonPropertyName("file_size")]
    public string? FileSize { get; set; }

    [JsonPropertyName("file_size_unit")]
    public string? FileSizeUnit { get; set; }

    [JsonPropertyName("url")]
    public string? Url { get; set; }
}
