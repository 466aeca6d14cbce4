/*
 * Maps a detailed product reply. It has the same core fields as Product, such as workno, maker and
 * file size, plus an intro sentence, a sale flag, images as ImageInfo objects and a list of
 * contents with URLs.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;

public class ProductDetail
{
    [JsonPropertyName("age_category")]
    public int AgeCategory { get; set; }

    [JsonPropertyName("dl_format")]
    public int DlFormat { get; set; }

    [JsonPropertyName("file_type")]
    public string? FileType { get; set; }

    [JsonPropertyName("intro_s")]
    public string? IntroSentence { get; set; }

    [JsonPropertyName("machine")]
    public string? Machine { get; set; }

    /// <summary>
    /// An int, not a bool, so the JSON must send a number; a true or false here fails to
    /// deserialize.
    /// </summary>
    [JsonPropertyName("on_sale")]
    public int OnSale { get; set; }

    [JsonPropertyName("options")]
    public string? Options { get; set; }

    [JsonPropertyName("regist_date")]
    public string? DateRegistered { get; set; }

    [JsonPropertyName("workno")]
    public string? WorkId { get; set; }

    [JsonPropertyName("work_name")]
    public string? WorkName { get; set; }

    [JsonPropertyName("work_name_kana")]
    public string? WorkNameKana { get; set; }

    [JsonPropertyName("work_type")]
    public string? WorkType { get; set; }

    [JsonPropertyName("maker_id")]
    public string? MakerId { get; set; }

    [JsonPropertyName("maker_name")]
    public string? MakerName { get; set; }

    [JsonPropertyName("site_id")]
    public string? SiteId { get; set; }

    /// <summary>
    /// Unlike Product, which takes image URLs as strings in one ImageUrls object, the main and
    /// thumbnail images here are separate ImageInfo objects.
    /// </summary>
    [JsonPropertyName("image_main")]
    public ImageInfo? ImageMain { get; set; }

    [JsonPropertyName("image_thum")]
    public ImageInfo? ImageThumbnail { get; set; }

    [JsonPropertyName("contents_file_size")]
    public long ContentsFileSize { get; set; }

    [JsonPropertyName("is_reserve_work")]
    public bool IsReserveWork { get; set; }

    /// <summary>
    /// Stays null when the key is absent, so check for null before iterating.
    /// </summary>
    [JsonPropertyName("contents_with_url")]
    public List<ContentsWithUrl>? ContentsWithUrls { get; set; }
}
