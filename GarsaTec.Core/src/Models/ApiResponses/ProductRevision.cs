/*
 * JSON model of one revision: its list of update type strings and a release date kept as text.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;

public class ProductRevision
{
    [JsonPropertyName("content_update_type")]
    public List<string>? ContentUpdateType { get; set; }

    [JsonPropertyName("release_date")]
    public string? ReleaseDate { get; set; }
}
