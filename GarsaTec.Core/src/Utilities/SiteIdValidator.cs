/*
 * Validates externally supplied site IDs against one anchored pattern.
 */
using System.Text.RegularExpressions;

namespace GarsaTec.Utilities;

public static partial class SiteIdValidator
{
    /// <summary>
    /// \A and \z anchor the whole string, so a value ending in a newline fails, which a $ anchor
    /// would allow.
    /// </summary>
    [GeneratedRegex(@"\A[a-z0-9][a-z0-9_-]{0,31}\z", RegexOptions.CultureInvariant)]
    private static partial Regex SiteIdRegex();

    /// <summary>
    /// 外部入力された siteId の形式検証。
    /// 先頭は英小文字か数字、以降は英小文字・数字・「_」「-」のみ、1-32 文字
    /// (空白・引用符・パス区切りを含まない)。
    /// </summary>
    public static bool IsValid(string? siteId) =>
        siteId is not null && SiteIdRegex().IsMatch(siteId);
}
