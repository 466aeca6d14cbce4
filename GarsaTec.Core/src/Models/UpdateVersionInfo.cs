/*
 * Describes an update's note, URL, availability flag, ETag, hash and size; Version is marked so
 * JSON serialization skips it.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Models
{
    public class UpdateVersionInfo
    {
        public string? ReleaseNote;
        public string? UpdateUrl;
        public bool HasUpdate;

        [JsonIgnore]
        public string? Version;
        public string? Etag;
        public string? Sha256;
        public long? Size;
    }
}
