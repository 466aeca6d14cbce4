/*
 * Holds per-work local state: favorite and hidden flags with their timestamps, the download
 * location and time, the linked executable, play seconds and the run-as-admin choice.
 * MakeAdditionalDictionary indexes a list of these records by WorkId so a caller can look up one
 * work's state directly.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Models.LiteDB
{
    public class ProductAdditionalInfo
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        /// <summary>
        /// WorkId is the key that MakeAdditionalDictionary uses for each record.
        /// </summary>
        [JsonPropertyName("work_id")]
        public required string WorkId { get; set; }

        [JsonPropertyName("work_name")]
        public string? WorkName { get; set; } = null;

        [JsonPropertyName("favorite")]
        public bool Favorite { get; set; } = false;

        /// <summary>
        /// FavoriteAt, HiddenAt and DownloadedAt stay null until they are set, and nothing in this
        /// class keeps them in step with their flags.
        /// </summary>
        [JsonPropertyName("favorite_at")]
        public DateTime? FavoriteAt { get; set; } = null;

        [JsonPropertyName("hidden")]
        public bool Hidden { get; set; } = false;

        [JsonPropertyName("hidden_at")]
        public DateTime? HiddenAt { get; set; } = null;

        [JsonPropertyName("download_path")]
        public string? DownloadPath { get; set; } = null;

        [JsonPropertyName("download_at")]
        public DateTime? DownloadedAt { get; set; } = null;

        [JsonPropertyName("created_at")]
        public DateTime CreatedAt { get; set; }

        [JsonPropertyName("updated_at")]
        public DateTime UpdatedAt { get; set; }

        [JsonPropertyName("play_sec")]
        public int? PlaySec { get; set; }

        [JsonPropertyName("exe_file_path")]
        public string? ExeFilePath { get; set; } = null;

        /// <summary>
        /// Downloaded and HasExe are nullable, so null (not yet known) is a different value from
        /// false.
        /// </summary>
        [JsonPropertyName("downloaded")]
        public bool? Downloaded { get; set; } = null;

        [JsonPropertyName("has_exe")]
        public bool? HasExe { get; set; } = null;

        [JsonPropertyName("run_as_admin")]
        public bool RunAsAdmin { get; set; } = false;

        /// <summary>
        /// Fills the map by indexer assignment, so when two records share a WorkId the later one in
        /// the list replaces the earlier one. An empty list gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, ProductAdditionalInfo> MakeAdditionalDictionary(List<ProductAdditionalInfo> records)
        {
            Dictionary<string, ProductAdditionalInfo> additionalInfos = [];
            foreach (ProductAdditionalInfo record in records)
            {
                additionalInfos[record.WorkId] = record;
            }
            return additionalInfos;
        }
    }
}
