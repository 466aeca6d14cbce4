/*
 * Validates update metadata before it is used. URLs must be absolute HTTPS on the default port,
 * with no user info and a host from a fixed case-insensitive allow-list. The installer file name
 * is taken from the URL path and held to a strict pattern. A downloaded file's hash is compared
 * with the expected SHA-256, or otherwise with the ETag as an MD5.
 */
using System.IO;
using System.Text.RegularExpressions;

namespace GarsaTec.Services.Update;

/// <summary>
/// 更新配布物の検証
/// </summary>
public static partial class UpdatePackageValidator
{
    /// <summary>
    /// 更新配布物として信頼する EvneLin の配布物置き場
    /// </summary>
    public static readonly IReadOnlySet<string> AllowedHosts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "www.evnelin.com",
        "www.stg.evnelin.com",
        "www.stg2.evnelin.com",
    };

    /// <summary>
    /// The name must start with a letter or digit, continue with letters, digits, dots, underscores
    /// or hyphens, and end in lowercase .exe. Matching is case-sensitive, so Setup.EXE fails.
    /// </summary>
    [GeneratedRegex(@"^[A-Za-z0-9][A-Za-z0-9._-]*\.exe$", RegexOptions.CultureInvariant)]
    private static partial Regex InstallerFileNameRegex();

    /// <summary>
    /// 更新案内に書かれた URL を検証し、使えればファイル名を返す
    /// </summary>
    public static string? GetInstallerFileName(string? updateUrl)
    {
        // Backslashes are refused before parsing because Uri may treat them as path separators.
        if (string.IsNullOrEmpty(updateUrl) || updateUrl.Contains('\\'))
        {
            return null;
        }

        if (!Uri.TryCreate(updateUrl, UriKind.Absolute, out var uri) || !IsAllowedHttpsUri(uri))
        {
            return null;
        }

        var segments = uri.AbsolutePath.Split('/');
        var lastSegment = segments[^1];
        var fileName = Path.GetFileName(lastSegment);
        if (fileName != lastSegment || !InstallerFileNameRegex().IsMatch(fileName) || fileName.Contains(".."))
        {
            return null;
        }

        return fileName;
    }

    /// <summary>
    /// 更新情報のリリースノート URL を検証する
    /// </summary>
    public static Uri? GetReleaseNoteUri(string? releaseNoteUrl)
    {
        if (string.IsNullOrEmpty(releaseNoteUrl) || releaseNoteUrl.Contains('\\'))
        {
            return null;
        }

        if (!Uri.TryCreate(releaseNoteUrl, UriKind.Absolute, out var uri) || !IsAllowedHttpsUri(uri))
        {
            return null;
        }

        return uri;
    }

    /// <summary>
    /// URL の来源を判定する
    /// </summary>
    private static bool IsAllowedHttpsUri(Uri uri)
    {
        // An explicit :443 still counts as the default port, but any other port is rejected.
        return uri.Scheme == Uri.UriSchemeHttps
            && uri.IsDefaultPort
            && string.IsNullOrEmpty(uri.UserInfo)
            && AllowedHosts.Contains(uri.Host);
    }

    /// <summary>
    /// 配布物のファイルの SHA256が一致するか判定する
    /// </summary>
    public static bool VerifyChecksum(Stream stream, string? expectedSha256, string? expectedEtag)
    {
        // When both values are supplied the ETag is ignored; when neither is, the file is
        // rejected.
        if (!string.IsNullOrEmpty(expectedSha256))
        {
            return string.Equals(ChecksumService.GenerateSha256(stream), expectedSha256, StringComparison.OrdinalIgnoreCase);
        }

        return !string.IsNullOrEmpty(expectedEtag)
            && string.Equals(ChecksumService.GenerateMd5(stream), expectedEtag, StringComparison.OrdinalIgnoreCase);
    }
}
