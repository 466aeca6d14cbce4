/*
 * A delegating handler that passes a request on only when its RequestUri, as it stands at send
 * time, is absolute and satisfies the policy; otherwise it logs a warning and throws
 * BlockedDestinationException.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using NLog;

namespace GarsaTec.Services.Http
{
    /// <summary>
    /// 送信の直前に宛先を窓口の規則と照らすハンドラ
    /// </summary>
    /// <remarks>
    /// 相対パスの検査（<see cref="ApiPath"/>）と対で、外への接続を防ぐ。
    /// 宛先は送信時点の RequestUri で読む
    /// </remarks>
    public sealed class DestinationGuardHandler : DelegatingHandler
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 宛先の規則
        /// </summary>
        private readonly HttpDestinationPolicy _policy;

        public DestinationGuardHandler(HttpDestinationPolicy policy)
        {
            _policy = policy;
        }

        /// <inheritdoc />
        protected override Task<HttpResponseMessage> SendAsync(
            HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            Uri? uri = request.RequestUri;
            // The check uses the URI as sent, so a URI rewritten by an outer handler, such as each
            // redirect hop, is judged again; missing or relative URIs are refused outright.
            if (uri == null || !uri.IsAbsoluteUri || !_policy.IsAllowed(uri))
            {
                // Relative URIs have no host, so the log and the exception name them "(relative)".
                string host = uri?.IsAbsoluteUri == true ? uri.IdnHost : "(relative)";
                Logger.Warn($"宛先の規則 {_policy.Name} に合わないため送信を止めました: {host}");
                throw new BlockedDestinationException(_policy.Name, host);
            }
            return base.SendAsync(request, cancellationToken);
        }
    }
}
