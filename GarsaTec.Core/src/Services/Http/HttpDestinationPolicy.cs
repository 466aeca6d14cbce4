using System;
using System.Collections.Generic;
using System.Linq;
using GarsaTec.Utilities;

namespace GarsaTec.Services.Http
{
    /// <summary>
    /// 送信してよい宛先の規則
    /// </summary>
    /// <remarks>
    /// 利用者の PC から出る通信の許可条件はこの1か所で決める。利用場所は「どの種類の宛先か」しか
    /// 言わず、どの宛先を認めるかは決めない
    /// </remarks>
    public sealed record HttpDestinationPolicy(string Name, Func<Uri, bool> IsAllowed)
    {
        /// <summary>
        /// EvneLin の API の送信先
        /// </summary>
        public static readonly HttpDestinationPolicy EvnelinApi = new(
            "EvnelinApi",
            uri => UriUtil.IsAllowedEvnelinUri(uri.AbsoluteUri));

        /// <summary>
        /// 購入済み作品の取得経路
        /// </summary>
        public static readonly HttpDestinationPolicy Download = new(
            "Download",
            DownloadDestinationGuard.IsAllowed);

        /// <summary>
        /// HTTPS に限る送信先
        /// </summary>
        public static readonly HttpDestinationPolicy HttpsOnly = new(
            "HttpsOnly",
            IsHttps);

        /// <summary>
        /// 指定したホストへの HTTPS に限る送信先
        /// </summary>
        /// <param name="name">ログと例外に書く名称</param>
        /// <param name="getHosts">許すホスト名を都度返す関数</param>
        public static HttpDestinationPolicy HttpsHosts(string name, Func<IEnumerable<string>> getHosts) =>
            new(name, uri => IsHttps(uri) && getHosts().Contains(uri.IdnHost, StringComparer.OrdinalIgnoreCase));

        /// <summary>
        /// HTTPS かどうか
        /// </summary>
        private static bool IsHttps(Uri uri) =>
            UriUtil.TryParseWebUri(uri.AbsoluteUri, out Uri? parsed) && parsed.Scheme == Uri.UriSchemeHttps;
    }
}
