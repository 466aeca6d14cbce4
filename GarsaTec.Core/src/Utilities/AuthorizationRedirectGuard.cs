/*
 * Decides whether an HTTP response is a redirect that carries an OAuth authorization code to the
 * app's redirect address, and strips such code fragments from URLs. Inspect first resolves the
 * Location value against the request URL. It then requires the target to match the redirect URI by
 * scheme, host, port and path and to carry a non-empty fragment. Last, it requires a 3xx status
 * sent from the same origin as loginDomain. The public IsRedirectTarget and
 * RemoveAuthorizationFragment reuse the same private target match.
 */
using System;

namespace GarsaTec.Utilities;

/// <summary>
///     OAuth の authorization code を運ぶ redirect を判定する (配線なしの純粋ロジック)。
///     以下の 2 つを満たす場合だけ採用する。
///     1. redirect 先のオリジン・ポート・パスがアプリの受付先と完全一致する (パスも比較する。
///        パスを見ずに別パスへ運ばれたコードを採用しないため)
///     2. 応答が 3xx のリダイレクトで、リダイレクトを返したのが認可サーバー (loginDomain) と同一オリジンである
/// </summary>
public static class AuthorizationRedirectGuard
{
    public enum Result
    {
        /// <summary>通常の応答。何も取り込まない。</summary>
        NotAuthorizationResponse,

        /// <summary>redirect の形をしているが、信頼できない redirect 元から受け取ったため採用しない。</summary>
        UntrustedIssuer,

        /// <summary>認可コードを採用する。<c>fragment</c> に # 以降の値を返す。</summary>
        Accepted
    }

    /// <summary>
    ///     応答が認可コードを運ぶ redirect かを判定する。
    ///     採用する場合は redirect 先の # 以降を <c>fragment</c> に返す。
    /// </summary>
    public static Result Inspect(string requestUri, int statusCode, string location,
        string loginDomain, string redirectUri, out string fragment)
    {
        // fragment stays null on every path except Accepted.
        fragment = null;
        if (string.IsNullOrEmpty(location)) return Result.NotAuthorizationResponse;

        // A request URL that fails to parse leaves issuer null, so a relative Location cannot
        // resolve and the later origin check returns UntrustedIssuer.
        _ = Uri.TryCreate(requestUri, UriKind.Absolute, out var issuer);

        if (!TryResolve(location, issuer, out var target))
            return Result.NotAuthorizationResponse;

        if (!IsRedirectTarget(target, redirectUri))
            return Result.NotAuthorizationResponse;

        // Uri.Fragment includes the leading '#', so a bare "#" (length 1) carries no code and is
        // treated as an ordinary response.
        if (target.Fragment.Length <= 1) return Result.NotAuthorizationResponse;

        // Because this check comes after the target match, a response aimed at the redirect URI
        // with a fragment but a non-3xx status (for example 200) is reported as UntrustedIssuer
        // rather than ignored.
        if (statusCode is < 300 or > 399)
            return Result.UntrustedIssuer;

        if (issuer == null || !Uri.TryCreate(loginDomain, UriKind.Absolute, out var origin) ||
            !SameOrigin(issuer, origin))
            return Result.UntrustedIssuer;

        // Drops the '#': a fragment of "#code=abc" is returned as "code=abc".
        fragment = target.Fragment[1..];
        return Result.Accepted;
    }

    /// <summary>uri がアプリの受付先 (redirectUri) か。</summary>
    public static bool IsRedirectTarget(string uri, string redirectUri)
    {
        return Uri.TryCreate(uri, UriKind.Absolute, out var target) && IsRedirectTarget(target, redirectUri);
    }

    /// <summary>認可コードを含むフラグメントを取り除いた uri を返す。対象外の uri はそのままの原文を返す。</summary>
    public static string RemoveAuthorizationFragment(string uri, string redirectUri)
    {
        if (!Uri.TryCreate(uri, UriKind.Absolute, out var target) || target.Fragment.Length == 0)
            return uri;
        if (!IsRedirectTarget(target, redirectUri))
            return uri;

        // Cuts the caller's original text at its first '#' rather than rebuilding from the parsed
        // Uri, so the rest of the URL is returned unchanged.
        var position = uri.IndexOf('#');
        return position < 0 ? uri : uri[..position];
    }

    private static bool IsRedirectTarget(Uri target, string redirectUri)
    {
        if (!Uri.TryCreate(redirectUri, UriKind.Absolute, out var expected))
            return false;
        // A target with user info such as u@host is refused even when its host and path match.
        if (!string.IsNullOrEmpty(target.UserInfo))
            return false;

        // Trailing slashes are trimmed before an ordinal comparison, so "/cb/" matches "/cb" but
        // "/CB" does not.
        return SameOrigin(target, expected) &&
               string.Equals(target.AbsolutePath.TrimEnd('/'), expected.AbsolutePath.TrimEnd('/'),
                   StringComparison.Ordinal);
    }

    private static bool SameOrigin(Uri a, Uri b)
    {
        // Ports are compared as parsed by Uri, so an implicit default port equals the same port
        // written explicitly, such as https with 443.
        return string.Equals(a.Scheme, b.Scheme, StringComparison.OrdinalIgnoreCase)
               && string.Equals(a.IdnHost, b.IdnHost, StringComparison.OrdinalIgnoreCase)
               && a.Port == b.Port;
    }

    /// <summary>
    ///     location を http/https の絶対 URL として読めなければ、
    ///     リクエスト先 (issuer) を基準に相対 URL として解決する。
    /// </summary>
    private static bool TryResolve(string location, Uri issuer, out Uri target)
    {
        // An absolute URI with a scheme other than http or https is not accepted here and falls
        // through to relative resolution.
        if (Uri.TryCreate(location, UriKind.Absolute, out target))
            if (target.Scheme == Uri.UriSchemeHttps || target.Scheme == Uri.UriSchemeHttp)
                return true;

        // A relative Location such as "/cb#x" is combined with the request URL's scheme, host and
        // port; without a request URL it fails.
        return issuer != null && Uri.TryCreate(issuer, location, out target);
    }
}
