/*
 * JSON model of a work type: its value and a category id, both strings.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;

public class WorkType
{
    [JsonPropertyName("value")]
    public string? Value { get; set; }

    [JsonPropertyName("category_id")]
    public string? CategoryId { get; set; }
}
