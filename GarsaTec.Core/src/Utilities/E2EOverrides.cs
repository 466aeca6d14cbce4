/*
 * Reads E2E-test overrides from environment variables and provides helpers that apply them: a
 * certificate check pinned to one SHA-256 hash, extra browser arguments for windows shown without
 * activation, a file log that replaces opening URLs in the browser, and injected launch failures.
 * Each property reads its variable again on every access, and blank or whitespace values count as
 * unset, so the property returns null or the enum default. The helpers take the value as a
 * parameter instead of reading the variable, so callers pass in, for example,
 * TrustedCertificateHash.
 */
using System.IO;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace GarsaTec.Utilities;

/// <summary>
/// E2E テスト用に環境変数で動作を上書きする。変数が無い通常の運用では何も変えない。
/// </summary>
public static class E2EOverrides
{
    public const string AppSettingsPathVariable = "NEST_E2E_APPSETTINGS";
    public const string TrustedCertificateHashVariable = "NEST_E2E_TRUSTED_CERT_SHA256";
    public const string WindowShowModeVariable = "NEST_E2E_WINDOW_SHOW_MODE";
    public const string ExternalLaunchLogPathVariable = "NEST_E2E_EXTERNAL_LAUNCH_LOG";
    public const string LaunchFailurePointVariable = "NEST_E2E_LAUNCH_FAILURE";

    /// <summary>覆われたウィンドウでも WebView2 の描画を止めない Chromium の起動引数</summary>
    private const string OccludedRenderingArguments =
        "--disable-backgrounding-occluded-windows --disable-renderer-backgrounding";

    /// <summary>接続先を上書きする appsettings のパス</summary>
    public static string? AppSettingsPath => Read(AppSettingsPathVariable);

    /// <summary>受け入れるスタブのサーバー証明書の SHA-256(16 進)</summary>
    public static string? TrustedCertificateHash => Read(TrustedCertificateHashVariable);

    /// <summary>ウィンドウの表示のしかた。既定は <see cref="WindowShowMode.Activate"/></summary>
    public static WindowShowMode WindowShowMode => ReadEnum(WindowShowModeVariable, WindowShowMode.Activate);

    /// <summary>外部で開く URL を既定のブラウザの代わりに書き出すファイル</summary>
    public static string? ExternalLaunchLogPath => Read(ExternalLaunchLogPathVariable);

    /// <summary>起動の失敗を注入する箇所。既定は <see cref="LaunchFailurePoint.None"/></summary>
    public static LaunchFailurePoint LaunchFailurePoint => ReadEnum(LaunchFailurePointVariable, LaunchFailurePoint.None);

    /// <summary>
    /// ハッシュが指定されていれば、その SHA-256 の証明書だけを受け入れる検証を返す。未指定は null(既定の検証)。
    /// </summary>
    public static Func<HttpRequestMessage, X509Certificate2?, X509Chain?, SslPolicyErrors, bool>? CreateHttpClientValidator(string? hash)
    {
        // With no hash there is no override, and null leaves the default certificate validation in
        // place.
        if (hash is null)
            return null;
        // The pinned check ignores the request, the chain and the SslPolicyErrors, so a
        // self-signed stub certificate passes whenever its SHA-256 matches.
        return (_, certificate, _, _) => IsTrustedCertificate(certificate, hash);
    }

    /// <summary>証明書の SHA-256 が指定のハッシュと一致するか(大文字小文字は問わない)。</summary>
    public static bool IsTrustedCertificate(X509Certificate? certificate, string hash)
    {
        // A null certificate is rejected. The hash is compared as hex text ignoring case, so
        // "AB12…" and "ab12…" both match.
        return certificate is not null &&
            string.Equals(certificate.GetCertHashString(HashAlgorithmName.SHA256), hash, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>アクティブにせず表示する場合は、覆われても描画を続ける起動引数を足す。</summary>
    public static string? ResolveBrowserArguments(string? original, WindowShowMode mode)
    {
        // Only ShowWithoutActivation changes the arguments. Any other mode returns the caller's
        // string unchanged, including null.
        if (mode != WindowShowMode.ShowWithoutActivation)
            return original;
        // Blank input yields just the two flags; otherwise they are appended after a space, e.g.
        // "--foo" becomes "--foo --disable-backgrounding-occluded-windows
        // --disable-renderer-backgrounding".
        return string.IsNullOrWhiteSpace(original)
            ? OccludedRenderingArguments
            : original + " " + OccludedRenderingArguments;
    }

    /// <summary>記録先があれば URL を1行追記して true。無ければ false。</summary>
    public static bool TryRecordExternalLaunch(Uri uri, string? path)
    {
        if (path is null)
            return false;
        // Appends one absolute URI per line and creates the file if it is missing. IO exceptions
        // are not caught here and reach the caller.
        File.AppendAllText(path, uri.AbsoluteUri + Environment.NewLine);
        return true;
    }

    /// <summary>注入する箇所に来たら例外を投げる。</summary>
    public static void ThrowIfLaunchFailureInjected(LaunchFailurePoint configured, LaunchFailurePoint point)
    {
        // None never throws, even when the caller passes None as the point.
        if (configured != LaunchFailurePoint.None && configured == point)
            throw new InvalidOperationException($"E2E: 起動の失敗を注入しました ({point})");
    }

    private static string? Read(string variable)
    {
        var value = Environment.GetEnvironmentVariable(variable);
        return string.IsNullOrWhiteSpace(value) ? null : value;
    }

    /// <summary>
    /// Parsing ignores case. Enum.IsDefined rejects numeric strings such as "7", which parse but
    /// match no member. Both failures fall back to defaultValue, and so does an unset variable,
    /// because TryParse fails on null.
    /// </summary>
    private static T ReadEnum<T>(string variable, T defaultValue) where T : struct, Enum
        => Enum.TryParse<T>(Read(variable), true, out var value) && Enum.IsDefined(value) ? value : defaultValue;
}
