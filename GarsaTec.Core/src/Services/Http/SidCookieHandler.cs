/*
 * A message handler that clears any Cookie header and, when the request's absolute URI satisfies
 * its policy, sets a single __EvneLin_SID cookie from the SID source. The source is called on
 * every allowed send, so a changed or deleted SID applies to the next request.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GarsaTec.Services.Kvs;

namespace GarsaTec.Services.Http
{
    /// <summary>
    /// 認証クッキーを設定情報から組み立てて送るメッセージハンドラ
    /// </summary>
    /// <remarks>
    /// HTTPクライアントにクッキーコンテナを使わないのは、クッキーが残って次の接続へ混ざることを
    /// 防ぐためである。SIDはログイン情報なので設定情報から読む
    /// </remarks>
    public sealed class SidCookieHandler : DelegatingHandler
    {
        private const string CookieHeaderName = "Cookie";

        /// <summary>
        /// SID を返す関数。設定情報を既定とする
        /// </summary>
        private readonly Func<string?> _getSid;

        /// <summary>
        /// SID を渡す宛先の規則
        /// </summary>
        private readonly HttpDestinationPolicy _policy;

        /// <summary>
        /// SID を EvneLin の API にだけ渡す
        /// </summary>
        public SidCookieHandler() : this(HttpDestinationPolicy.EvnelinApi)
        {
        }

        /// <summary>
        /// 許可される宛先にだけ SID を渡す
        /// </summary>
        public SidCookieHandler(HttpDestinationPolicy policy) : this(
            () => new SidService().Get(),
            policy)
        {
        }

        /// <summary>
        /// SIDを返す関数を指定して生成する
        /// </summary>
        /// <param name="getSid">SIDを返す関数</param>
        /// <param name="policy">SID を渡す宛先の規則</param>
        public SidCookieHandler(Func<string?> getSid, HttpDestinationPolicy policy)
        {
            _getSid = getSid;
            _policy = policy;
        }

        /// <inheritdoc />
        protected override Task<HttpResponseMessage> SendAsync(
            HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            // Removed for every request, including refused ones, so a Cookie header set earlier
            // never reaches a destination that the policy does not allow.
            request.Headers.Remove(CookieHeaderName);

            // SID は規則が認めた宛先にだけ付ける
            Uri? uri = request.RequestUri;
            // Refused requests still go on down the chain, just without any Cookie header;
            // blocking them is left to other handlers.
            if (uri == null || !uri.IsAbsoluteUri || !_policy.IsAllowed(uri))
            {
                return base.SendAsync(request, cancellationToken);
            }

            string? sid = _getSid();
            // A null or empty SID sends the request with no Cookie header at all.
            if (!string.IsNullOrEmpty(sid))
            {
                request.Headers.Add(CookieHeaderName, $"__EvneLin_SID={sid};");
            }

            return base.SendAsync(request, cancellationToken);
        }
    }
}
