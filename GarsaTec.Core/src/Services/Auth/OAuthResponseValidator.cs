using System;
using System.Text.Json;

namespace GarsaTec.Services.Auth;

/// <summary>
/// Checks that an authorization response belongs to the attempt we started:
/// the state matches and the id_token carries our nonce. The token
/// signature is not verified here.
/// </summary>
public static class OAuthResponseValidator
{
    public static bool Validate(string? expectedState, string? expectedNonce, string? state, string? idToken)
    {
        // An empty expected state never matches, so a missing stored state always fails
        // validation.
        if (string.IsNullOrEmpty(expectedState) || string.IsNullOrEmpty(state) ||
            !string.Equals(expectedState, state, StringComparison.Ordinal))
            return false;

        // The nonce follows the same rule: an empty expected nonce rejects, and an id_token
        // without one reads as null.
        return !string.IsNullOrEmpty(expectedNonce) &&
               string.Equals(ReadNonce(idToken), expectedNonce, StringComparison.Ordinal);
    }

    /// <summary>The <c>nonce</c> claim of a JWT payload (base64url JSON), or null.</summary>
    private static string? ReadNonce(string? idToken)
    {
        var parts = idToken?.Split('.');
        // A JWT has exactly three dot-separated parts. Anything else, including a null token,
        // gives null.
        if (parts is not { Length: 3 })
            return null;
        try
        {
            // Converts base64url to standard base64 before decoding.
            var base64 = parts[1].Replace('-', '+').Replace('_', '/');
            // Pads to a multiple of 4, e.g. a length of 10 becomes 12 with two '=' added.
            using var payload = JsonDocument.Parse(Convert.FromBase64String(base64.PadRight((base64.Length + 3) / 4 * 4, '=')));
            return payload.RootElement.ValueKind == JsonValueKind.Object &&
                   payload.RootElement.TryGetProperty("nonce", out var nonce) &&
                   nonce.ValueKind == JsonValueKind.String
                ? nonce.GetString()
                : null;
        }
        catch (Exception ex) when (ex is FormatException or JsonException)
        {
            return null;
        }
    }
}
