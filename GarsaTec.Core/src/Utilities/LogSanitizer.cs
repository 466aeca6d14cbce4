/*
 * Prepares outside text for a single log line by removing control characters and the Unicode line
 * and paragraph separators, then capping the length.
 */
using System.Linq;

namespace GarsaTec.Utilities;

/// <summary>
/// 外部から来た文字列をログに出せる形に整える。
/// </summary>
public static class LogSanitizer
{
    private const int MaxLength = 100;

    /// <summary>制御文字・改行を除き、長すぎる値は切り詰める。</summary>
    public static string Sanitize(string? value)
    {
        if (value is null)
            return "";
        var sanitized = new string(value.Where(c => !char.IsControl(c) && c is not ('\u2028' or '\u2029')).ToArray());
        // Length is measured after removal. Longer text keeps 100 chars plus an ellipsis, so the
        // result is at most 101 chars. Null becomes empty.
        return sanitized.Length <= MaxLength ? sanitized : sanitized[..MaxLength] + "…";
    }
}
