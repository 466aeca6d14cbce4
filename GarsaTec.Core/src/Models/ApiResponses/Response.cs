using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;

/// <summary>
/// Generic envelope that maps the JSON "data" field to the payload type T.
/// </summary>
public class Response<T>
{
    [JsonPropertyName("data")]
    public T? Data { get; set; }
}
