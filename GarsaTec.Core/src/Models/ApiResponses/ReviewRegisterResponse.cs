/*
 * JSON model carrying only the boolean success flag of a review post.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;

public class ReviewRegisterResponse
{
    [JsonPropertyName("success")]
    public bool Success { get; set; }
}
