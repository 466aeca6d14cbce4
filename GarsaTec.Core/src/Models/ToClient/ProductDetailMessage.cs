/*
 * Bundles a work identifier with its optional product detail and optional upgrade date, each under
 * an explicit lower-camel JSON name.
 */
using GarsaTec.Models.ApiResponses;
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ToClient;

public class ProductDetailMessage
{
    [JsonPropertyName("workId")]
    public required string WorkId;

    [JsonPropertyName("productDetail")]
    public ProductDetail? ProductDetail;

    [JsonPropertyName("upgradeDate")]
    public DateTime? UpgradeDate;
}
