/*
 * Models the data part of a login reply: session id and name, login and customer ids, and a token,
 * each optional and read from a snake_case key. LoginResponse only fixes the data type of the
 * generic Response wrapper.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Models.ApiResponses;

public class LoginResponse : Response<LoginResponseData>
{

}
public class LoginResponseData
{
    [JsonPropertyName("session_id")]
    public string? SessionId { get; set; }
    [JsonPropertyName("session_name")]
    public string? SessionName { get; set; }
    [JsonPropertyName("login_id")]
    public string? LoginId { get; set; }
    [JsonPropertyName("customer_id")]
    public string? CustomerId { get; set; }
    [JsonPropertyName("token")]
    public Token? Token { get; set; }
}
