using System;

namespace GarsaTec.Services.Auth;

public interface ILoginAuthorizationFlow
{
    // Builds the authorization URI with a fresh state/nonce and remembers both for later validation.
    Uri CreateAuthorizationUri(string loginLanguageCode);

    Uri CreateLogoutUri(Uri returnUri);

    // Inspects a top-level response: challenges, untrusted/mismatched authorization returns, hops.
    LoginAuthorizationResponse Inspect(string requestUri, int statusCode, string? location);

    // Strips authorization values from a URI.
    string? RemoveAuthorizationValues(string uri);
}

public enum LoginAuthorizationResult
{
    /// <summary>
    /// This is the default value, so an unset result reads as not an authorization response.
    /// </summary>
    NotAuthorizationResponse,
    UntrustedIssuer,
    Mismatch,
    Accepted,
}
