/*
 * Removes a trailing HTML comment with its surrounding whitespace; '.' does not match newlines, so
 * a comment spanning lines is left in place.
 */
using System.Text.RegularExpressions;

namespace GarsaTec.Utilities;

public class TrimHtmlComment
{
    /// <summary>
    /// 文字列末尾の HTML コメント("&lt;!--" ～ "-->")を、前後の空白・改行とともに取り除く
    /// </summary>
    public static string Replace(string jsonWithComment) =>
        Regex.Replace(
            jsonWithComment, @"\s*<!--.*-->\s*$", "");
}
