/*
 * Maps a per-product status reply: flags for sale, cart, purchase, ownership, wishlist and
 * affiliate roles, plus message strings and labels. Every flag is a nullable bool, so a missing
 * key stays null and must be told apart from false.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;
public class ProductSummary
{
    [JsonPropertyName("is_sale")]
    public bool? IsSale { get; set; }

    [JsonPropertyName("in_cart")]
    public bool? InCart { get; set; }

    [JsonPropertyName("is_bought")]
    public bool? IsBought { get; set; }

    /// <summary>
    /// A nested RentalInfo object, null when bought_rental is absent.
    /// </summary>
    [JsonPropertyName("bought_rental")]
    public RentalInfo? BoughtRental { get; set; }

    [JsonPropertyName("is_uninterest")]
    public bool? IsUninterest { get; set; }

    [JsonPropertyName("is_own")]
    public bool? IsOwn { get; set; }

    [JsonPropertyName("in_wishlist")]
    public bool? InWishlist { get; set; }

    [JsonPropertyName("is_member_affiliater")]
    public bool? IsMemberAffiliater { get; set; }

    [JsonPropertyName("is_maker_affiliater")]
    public bool? IsMakerAffiliater { get; set; }

    [JsonPropertyName("is_affiliate_deny")]
    public bool? IsAffiliateDeny { get; set; }

    [JsonPropertyName("product_id")]
    public string? ProductId { get; set; }

    [JsonPropertyName("cart_msg")]
    public string? CartMessage { get; set; }

    [JsonPropertyName("down_url")]
    public string? DownloadUrl { get; set; }

    /// <summary>
    /// Despite the Is prefix, is_target is read as a string; a JSON true or false here fails to
    /// deserialize.
    /// </summary>
    [JsonPropertyName("is_target")]
    public string? IsTarget { get; set; }

    [JsonPropertyName("wishlist_msg")]
    public string? WishlistMessage { get; set; }

    [JsonPropertyName("aff_label")]
    public string? AffiliaterLabel { get; set; }

    [JsonPropertyName("aff_member_label")]
    public string? AffiliateMemberLabel { get; set; }

    [JsonPropertyName("aff_maker_label")]
    public string? AffiliateMakerLabel { get; set; }

    [JsonPropertyName("is_member")]
    public bool? IsMember { get; set; }
}
