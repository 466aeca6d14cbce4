/*
 * Maps one product record from a JSON reply onto typed properties, each bound to a snake_case key
 * by JsonPropertyName. Several C# names differ from their keys, so a search by JSON key must match
 * the attribute text, not the property name. Dates arrive as plain strings and are not parsed
 * here.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;

public class Product
{
    [JsonPropertyName("age_category")]
    public int AgeCategory { get; set; }

    [JsonPropertyName("author_names")]
    public string? AuthorNames { get; set; }

    /// <summary>
    /// A long, so sizes above int's limit of 2,147,483,647 still fit.
    /// </summary>
    [JsonPropertyName("contents_file_size")]
    public long ContentsFileSize { get; set; }

    [JsonPropertyName("dl_format")]
    public int DlFormat { get; set; }

    [JsonPropertyName("file_type")]
    public string? FileType { get; set; }

    [JsonPropertyName("image_urls")]
    public ImageUrls? ImageUrls { get; set; }

    /// <summary>
    /// The key inservice is held as an int named ServiceLevel; no range is checked here.
    /// </summary>
    [JsonPropertyName("inservice")]
    public int ServiceLevel { get; set; }

    /// <summary>
    /// The attribute, not the property name, decides which JSON key fills this flag.
    /// </summary>
    [JsonPropertyName("is_dlsiteplay_work")]
    public bool EvnelinPlayEnabled { get; set; }

    [JsonPropertyName("is_smartphone_work")]
    public bool SmartphonePlayEnabled { get; set; }

    [JsonPropertyName("maker_id")]
    public string? MakerId { get; set; }

    [JsonPropertyName("maker_name")]
    public string? MakerName { get; set; }

    [JsonPropertyName("maker_name_kana")]
    public string? MakerNameKana { get; set; }

    [JsonPropertyName("os_types")]
    public List<string>? OsTypes { get; set; }

    [JsonPropertyName("point")]
    public int Point { get; set; }

    [JsonPropertyName("regist_date")]
    public string? DateRegistered { get; set; }

    [JsonPropertyName("reserve_work_download_start_date")]
    public string? ReserveWorkDownloadStartDate { get; set; }

    [JsonPropertyName("sales_date")]
    public string? SalesDate { get; set; }

    [JsonPropertyName("site_id")]
    public string? SiteId { get; set; }

    /// <summary>
    /// Typed as object, so System.Text.Json leaves the tags value as a JsonElement rather than a
    /// list or map.
    /// </summary>
    [JsonPropertyName("tags")]
    public object? Tags { get; set; }

    /// <summary>
    /// The only property here with a lower-case name; it maps to update_date.
    /// </summary>
    [JsonPropertyName("update_date")]
    public string? updateDate { get; set; }

    [JsonPropertyName("work_name")]
    public string? WorkName { get; set; }

    [JsonPropertyName("work_name_kana")]
    public string? WorkNameKana { get; set; }

    [JsonPropertyName("work_type")]
    public string? WorkType { get; set; }

    /// <summary>
    /// The key workno fills WorkId, the same mapping ProductDetail uses.
    /// </summary>
    [JsonPropertyName("workno")]
    public string? WorkId { get; set; }

    [JsonPropertyName("floor_id")]
    public string? FloorId { get; set; }

    [JsonPropertyName("imposed")]
    public int Imposed { get; set; }

    [JsonPropertyName("customer_id")]
    public string? CustomerId { get; set; }
    
}
