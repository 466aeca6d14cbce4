/*
 * Maps a review list reply: an is_more flag and an array of ReviewProduct entries. Each entry
 * holds work and maker names, a rating, a comment, state flags and translation details, plus a
 * nested ReviewProductUrl of link strings.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;

public class ReviewResponse
{
    [JsonPropertyName("is_more")]
    public bool IsMore { get; set; }

    /// <summary>
    /// Null when products is absent, and an empty array when it is [].
    /// </summary>
    [JsonPropertyName("products")]
    public ReviewProduct[]? Products { get; set; }
}


public class ReviewProduct
{
    /// <summary>
    /// Here product_id fills WorkId, while Product and ProductDetail fill WorkId from workno.
    /// </summary>
    [JsonPropertyName("product_id")]
    public string? WorkId { get; set; }

    [JsonPropertyName("product_name")]
    public string? WorkName { get; set; }

    [JsonPropertyName("maker_name")]
    public string? MakerName { get; set; }

    [JsonPropertyName("sales_date")]
    public string? SalesDate { get; set; }

    [JsonPropertyName("intro_s")]
    public string? IntroString { get; set; }

    /// <summary>
    /// A plain int, so a missing rate leaves 0, which cannot be told apart from an actual zero.
    /// </summary>
    [JsonPropertyName("rate")]
    public int Rate { get; set; }

    [JsonPropertyName("comment")]
    public string? Comment { get; set; }

    [JsonPropertyName("is_active")]
    public bool IsActive { get; set; }

    [JsonPropertyName("maker_is_active")]
    public bool IsMakerActive { get; set; }

    [JsonPropertyName("rate_disable")]
    public bool RateDisabled { get; set; }

    [JsonPropertyName("review_deny")]
    public bool ReviewDeny { get; set; }

    [JsonPropertyName("is_reviewed")]
    public bool IsReviewed { get; set; }

    [JsonPropertyName("is_image_main")]
    public bool HasImageMain { get; set; }

    [JsonPropertyName("is_translation")]
    public bool IsTranslation { get; set; }

    [JsonPropertyName("translation_lang")]
    public string? TranslationLanguage { get; set; }

    [JsonPropertyName("translator_name")]
    public string? TranslatorName { get; set; }

    /// <summary>
    /// The only nullable flag in this class, so a missing translator_is_active stays null while the
    /// other bools default to false.
    /// </summary>
    [JsonPropertyName("translator_is_active")]
    public bool? IsTranslatorActive { get; set; }

    [JsonPropertyName("url")]
    public ReviewProductUrl? Urls { get; set; }
}

/// <summary>
/// Unlike the snake_case keys elsewhere, these keys are camelCase or single words, such as
/// imageThumb and work.
/// </summary>
public class ReviewProductUrl
{
    [JsonPropertyName("imageThumb")]
    public string? ImageThumbnail { get; set; }

    [JsonPropertyName("imageMain")]
    public string? ImageMain { get; set; }

    [JsonPropertyName("work")]
    public string? WorkDetail { get; set; }

    [JsonPropertyName("maker")]
    public string? MakerProfile { get; set; }

    [JsonPropertyName("review")]
    public string? ReviewPost { get; set; }

    [JsonPropertyName("translator")]
    public string? TranslatorProfile { get; set; }

}
