using System;
using System.Web;
using GarsaTec.Services.AppSettings;
using GarsaTec.Utilities;

namespace GarsaTec.Services.Auth;

/// <summary>
/// EvneLin's OIDC implicit flow: the authorization URL carries
/// <c>response_type=id_token</c> with a per-attempt nonce + state, and
/// the id_token arrives back in the redirect fragment.
/// </summary>
public sealed class ImplicitAuthorizationFlow : ILoginAuthorizationFlow
{
    private readonly string _baseUrl;
    private readonly string _redirectUri;

    /// <summary>
    /// These belong to the latest CreateAuthorizationUri call. Starting a new attempt replaces
    /// them, so a response to an earlier attempt no longer validates.
    /// </summary>
    private string? _expectedState;
    private string? _expectedNonce;

    public ImplicitAuthorizationFlow(string loginDomain, string redirectUri)
    {
        _baseUrl = loginDomain;
        _redirectUri = redirectUri;
    }

    /// <summary>
    /// The redirect URI is built on ApiDomain, not LoginDomain, so the login host sends the user
    /// back to the API host's /home/login.
    /// </summary>
    public static ImplicitAuthorizationFlow CreateDefault() =>
        new(
            AppSettingsService.Instance.Http.LoginDomain,
            UriUtil.CombineUriToString(
                AppSettingsService.Instance?.Http.ApiDomain ?? "",
                "/home/login"));

    public string RedirectUri => _redirectUri;

    public Uri CreateAuthorizationUri(string loginLanguageCode)
    {
        var nameValueCollection = HttpUtility.ParseQueryString(string.Empty);
        nameValueCollection.Add("lang", loginLanguageCode);
        nameValueCollection.Add("response_type", "id_token");
        nameValueCollection.Add("response_mode", "fragment");
        nameValueCollection.Add("client_id", "evnelin.user");
        nameValueCollection.Add("scope", "openid");
        nameValueCollection.Add("redirect_uri", _redirectUri);

        // Fresh 16-byte values on every call.
        _expectedNonce = GenerateRandomString.Generate(16);
        _expectedState = GenerateRandomString.Generate(16);
        // Hex so the nonce/state survive the query-string round trip.
        nameValueCollection.Add("nonce", _expectedNonce);
        nameValueCollection.Add("state", _expectedState);

        // The collection's ToString URL-encodes each value, so redirect_uri and the other values
        // arrive escaped.
        return UriUtil.CombineUri(_baseUrl, $"/oauth2/auth?{nameValueCollection}");
    }

    public Uri CreateLogoutUri(Uri returnUri)
    {
        var queryNameValueCollection = HttpUtility.ParseQueryString(string.Empty);
        queryNameValueCollection.Add("redirect_uri", returnUri.ToString());
        return UriUtil.CombineUri(_baseUrl, $"/logout?{queryNameValueCollection}");
    }

    /// <summary>
    /// Called for each navigation with its status code and Location header. Only an Accepted result
    /// carries credentials; UntrustedIssuer carries the request host.
    /// </summary>
    public LoginAuthorizationResponse Inspect(string requestUri, int statusCode, string? location)
    {
        // 1. Transport validation + trusted-issuer gate
        //    (see AuthorizationRedirectGuard).
        var result = AuthorizationRedirectGuard.Inspect(
            requestUri, statusCode, location, _baseUrl, _redirectUri, out var fragment);

        if (result == AuthorizationRedirectGuard.Result.UntrustedIssuer)
        {
            // The host is empty when requestUri is not absolute.
            var host = Uri.TryCreate(requestUri, UriKind.Absolute, out var issuer) ? issuer.Host : "";
            return new LoginAuthorizationResponse(LoginAuthorizationResult.UntrustedIssuer, null, host);
        }

        // A missing fragment is treated as an unrelated navigation, not as a failed login.
        if (result != AuthorizationRedirectGuard.Result.Accepted || fragment is null)
        {
            // Not the authorization redirect.
            return new LoginAuthorizationResponse(LoginAuthorizationResult.NotAuthorizationResponse, null, "");
        }

        // 2. This IS the EvneLin redirect. Parse the fragment ourselves.
        var parsedQuery = HttpUtility.ParseQueryString(fragment);
        // The indexer gives null for absent keys, and those nulls go straight to the validator.
        var idToken = parsedQuery["id_token"];
        var state = parsedQuery["state"];
        var sessionState = parsedQuery["session_state"];

        // 3. Same-session check: the nonce-bearing id_token must come
        //    back sealing the state WE started this attempt with, and a
        //    response for some other attempt must not complete this one.
        if (!OAuthResponseValidator.Validate(_expectedState, _expectedNonce, state, idToken))
            return new LoginAuthorizationResponse(LoginAuthorizationResult.Mismatch, null, "");

        // These are cleared only after success. A mismatched response leaves the attempt open, and
        // a repeat of an accepted response meets null expectations.
        _expectedState = null;
        _expectedNonce = null;

        // sessionState stays nullable, matching the session_state parameter of
        // LoginService.Execute.
        return new LoginAuthorizationResponse(
            LoginAuthorizationResult.Accepted,
            new LoginCredentials(idToken ?? "", state ?? "", sessionState),
            "");
    }

    public string RemoveAuthorizationValues(string uri) =>
        AuthorizationRedirectGuard.RemoveAuthorizationFragment(uri, _redirectUri);
}
