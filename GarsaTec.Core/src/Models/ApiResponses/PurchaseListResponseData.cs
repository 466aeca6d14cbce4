/*
 * JSON model of a purchase list: the product list and a separate integer count field.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;

public class PurchaseListResponseData
{
    [JsonPropertyName("products")]
    public List<Product>? Products { get; set; }

    [JsonPropertyName("count")]
    public int Count { get; set; }
}
