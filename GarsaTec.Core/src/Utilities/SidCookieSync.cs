using System.Collections.Generic;

namespace GarsaTec.Utilities;

/// <summary>
/// DLsiteのログイン後に保存へ書き戻すべき __EvneLin_SID を決める判定。
/// 書き戻し専用(削除時に保存値を消さない)、空文字のCookieでも保存値を消す
/// (EvneLin は SID の失効時に空値を返すことがある)ことで、
/// 使用中の SID と保存値の乖離を防ぐ。
/// </summary>
public static class SidCookieSync
{
    public const string SidCookieName = "__EvneLin_SID";

    /// <returns>保存すべき値。savedSid と一致する・SID が無い場合は null。</returns>
    public static string? GetSidToSave(IEnumerable<(string Name, string Value)> cookies, string? savedSid)
    {
        foreach (var (name, value) in cookies)
        {
            // Only the first SID cookie counts. An empty value that differs from the saved one is
            // returned, so it overwrites the saved SID.
            if (name != SidCookieName)
                continue;
            return value != savedSid ? value : null;
        }
        // A missing cookie returns null, so a deletion never clears the saved SID.
        return null;
    }
}
