/*
 * Describes a reply's status as a code plus optional error type and error detail strings.
 */
using System.Net;
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;

public class Meta
{
    /// <summary>
    /// Read as an enum from a JSON number, so 404 becomes HttpStatusCode.NotFound.
    /// </summary>
    [JsonPropertyName("code")]
    public HttpStatusCode Code { get; set; }

    [JsonPropertyName("error_type")]
    public string? ErrorType { get; set; }

    [JsonPropertyName("error_detail")]
    public string? ErrorDetail { get; set; }
}
