using System;
using System.Diagnostics.CodeAnalysis;

namespace GarsaTec.Utilities;

/// <summary>
/// 作品概要の DL ページ URL を開いてよいか判定する。
/// </summary>
public static class DownloadPageUrlGuard
{
    /// <summary>EvneLin の許可ホスト(<see cref="UriUtil.IsAllowedEvnelinUri"/>)の https URL か。</summary>
    public static bool TryGetNavigableUri(string url, [NotNullWhen(true)] out Uri? uri)
    {
        uri = null;
        return UriUtil.IsAllowedEvnelinUri(url) && UriUtil.TryParseWebUri(url, out uri);
    }
}
