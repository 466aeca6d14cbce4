using System;

namespace GarsaTec.Utilities;

/// <summary>
///     購入済み作品のダウンロード先の規則
/// </summary>
public static class DownloadDestinationGuard
{
    /// <summary>
    ///     user-info の無い、許可リスト（設定から追加したホストを含む）の EvneLin ホストへの https か
    /// </summary>
    public static bool IsAllowed(Uri uri) => UriUtil.IsAllowedEvnelinUri(uri.AbsoluteUri);
}
