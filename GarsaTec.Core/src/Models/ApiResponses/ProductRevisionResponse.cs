/*
 * JSON model of one page of revisions; More is nullable, so it may be absent.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;

public class ProductRevisionResponse
{
    [JsonPropertyName("list")]
    public List<ProductRevision>? List { get; set; }

    [JsonPropertyName("more")]
    public bool? More { get; set; }
}
