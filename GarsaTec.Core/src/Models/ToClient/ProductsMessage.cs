/*
 * Carries a product list plus two flags, under explicit JSON names: whether to redisplay pages
 * already fetched, and whether a fetch failed so the previous display was kept.
 */
using GarsaTec.Models.ApiResponses;
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ToClient;


/*
 * HTMLでjsonのデシリアライズをするためにデシリアライズ属性を使用する
 * ネストするとデシリアライズできないので注意
 */

public class ProductsMessage
{
    [JsonPropertyName("products")]
    public required List<Product> Products;

    /// <summary>取得済みのページを維持して表示し直すかのフラグ</summary>
    [JsonPropertyName("keepPage")]
    public bool KeepPage;

    /// <summary>取得に失敗し、直前の表示を維持した場合 true</summary>
    [JsonPropertyName("hasFetchError")]
    public bool HasFetchError;
}
