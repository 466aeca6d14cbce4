/*
 * Describes a work as stored locally: its catalog metadata, its first content file and its image
 * URLs. ConvertFromWorkDetail builds one from a ProductDetail plus the trial flag and download URL
 * chosen by the caller. It replaces null text fields with "" and stamps both timestamps with one
 * time read from the given TimeProvider.
 */
using System.Text.Json.Serialization;
using GarsaTec.Models.ApiResponses;

namespace GarsaTec.Models.LiteDB
{
    public class Work
    {
        [JsonPropertyName("workId")]
        public required string WorkId { get; set; }

        [JsonPropertyName("workName")]
        public required string WorkName { get; set; }

        [JsonPropertyName("workNameKana")]
        public required string WorkNameKana { get; set; }

        [JsonPropertyName("workType")]
        public required string WorkType { get; set; }

        [JsonPropertyName("trial")]
        public required bool Trial { get; set; }

        [JsonPropertyName("makerId")]
        public required string MakerId { get; set; }

        [JsonPropertyName("makerName")]
        public required string MakerName { get; set; }

        [JsonPropertyName("siteId")]
        public required string SiteId { get; set; }

        [JsonPropertyName("ageCategory")]
        public required int AgeCategory { get; set; }

        [JsonPropertyName("dlFormat")]
        public required int DlFormat { get; set; }

        [JsonPropertyName("fileType")]
        public required string FileType { get; set; }

        [JsonPropertyName("introString")]
        public required string IntroSentence { get; set; }

        [JsonPropertyName("machine")]
        public required string Machine { get; set; }

        [JsonPropertyName("on_sale")]
        public required int OnSale { get; set; }

        [JsonPropertyName("options")]
        public required string Options { get; set; }

        [JsonPropertyName("dateRegistered")]
        public required DateTime? DateRegistered { get; set; }

        [JsonPropertyName("fileName")]
        public required string FileName { get; set; }

        /// <summary>
        /// FileSize is a bare number, and its unit is kept separately in FileSizeUnit.
        /// </summary>
        [JsonPropertyName("contentsFileSize")]
        public required long FileSize { get; set; }

        [JsonPropertyName("contentsFileSizeUnit")]
        public required string FileSizeUnit { get; set; }

        [JsonPropertyName("url")]
        public required string Url { get; set; }

        [JsonPropertyName("downloadUrl")]
        public required string DownloadUrl { get; set; }

        [JsonPropertyName("imageMainUrl")]
        public required string ImageMainUrl { get; set; }

        [JsonPropertyName("imageThumbnailUrl")]
        public required string ImageThumbnailUrl { get; set; }

        /// <summary>
        /// CreatedAt and UpdatedAt are not required members, so ConvertFromWorkDetail sets them
        /// after the object initializer.
        /// </summary>
        [JsonPropertyName("createdAt")]
        public DateTime CreatedAt { get; set; }

        [JsonPropertyName("updatedAt")]
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// The caller passes in the clock as a TimeProvider, so a fixed time can be supplied and
        /// the timestamps become predictable.
        /// </summary>
        public static Work ConvertFromWorkDetail(ProductDetail workDetail, bool trial, string downloadUrl, TimeProvider timeProvider)
        {
            // Converts the UTC instant to the machine's local time, so the stored timestamps are
            // local DateTimes.
            DateTime now = timeProvider.GetUtcNow().LocalDateTime;

            // Only the first entry of ContentsWithUrls is used. When the list is null or empty,
            // content is null, so FileName, FileSizeUnit and Url become "" and FileSize becomes 0.
            var content = workDetail.ContentsWithUrls?.FirstOrDefault();

            // DateRegistered goes through DateTime.Parse with the current culture and throws a
            // FormatException on text it cannot read. FileSize uses TryParse, so "2048" gives
            // 2048, while null, "" or "1.5" give 0. Each URL field gets "https:" prepended to the
            // source text unchanged, so the result is a full URL only when the source begins with
            // "//". Each image URL is null when the detail has no such image.
            var work = new Work
            {
                WorkId = workDetail.WorkId ?? string.Empty,
                WorkName = workDetail.WorkName ?? string.Empty,
                WorkNameKana = workDetail.WorkNameKana ?? string.Empty,
                WorkType = workDetail.WorkType ?? string.Empty,
                Trial = trial,
                MakerId = workDetail.MakerId ?? string.Empty,
                MakerName = workDetail.MakerName ?? string.Empty,
                SiteId = workDetail.SiteId ?? string.Empty,
                AgeCategory = workDetail.AgeCategory,
                DlFormat = workDetail.DlFormat,
                FileType = workDetail.FileType ?? string.Empty,
                IntroSentence = workDetail.IntroSentence ?? string.Empty,
                Machine = workDetail.Machine ?? string.Empty,
                Options = workDetail.Options ?? string.Empty,
                OnSale = workDetail.OnSale,
                DateRegistered = workDetail.DateRegistered == null ? null : DateTime.Parse(workDetail.DateRegistered),
                FileName = content?.FileName ?? string.Empty,
                FileSize = long.TryParse(content?.FileSize, out long fileSize) ? fileSize : 0,
                FileSizeUnit = content?.FileSizeUnit ?? string.Empty,
                Url = content?.Url != null ? "https:" + content.Url : string.Empty,
                DownloadUrl = downloadUrl,
                ImageMainUrl = workDetail.ImageMain != null ? "https:" + workDetail.ImageMain.Url : null,
                ImageThumbnailUrl = workDetail.ImageThumbnail != null ? "https:" + workDetail.ImageThumbnail.Url : null
            };

            // Both timestamps get the same value, so a new Work starts with CreatedAt equal to
            // UpdatedAt.
            work.CreatedAt = now;
            work.UpdatedAt = now;
            return work;
        }
    }
}
