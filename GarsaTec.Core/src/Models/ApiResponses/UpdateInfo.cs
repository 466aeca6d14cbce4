/*
 * JSON model of an update description: the version, the download URL, the release note URL, an
 * ETag, a SHA-256 text and a size in bytes. Every field is nullable, so a partial payload still
 * deserializes.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses
{
    public class UpdateInfo
    {
        [JsonPropertyName("version")]
        public string? Version { get; set; }

        [JsonPropertyName("url")]
        public string? Url { get; set; }

        [JsonPropertyName("release_note_url")]
        public string? ReleaseNoteUrl { get; set; }

        [JsonPropertyName("etag")]
        public string? ETag { get; set; }

        [JsonPropertyName("sha256")]
        public string? Sha256 { get; set; }

        [JsonPropertyName("size")]
        public long? Size { get; set; }
    }
}
