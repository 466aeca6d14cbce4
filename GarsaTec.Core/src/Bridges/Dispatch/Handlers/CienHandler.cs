/*
 * Fetches the cien works for the maker ID in the request and posts them back together with that
 * maker ID.
 */
using System.Threading.Tasks;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.Messages;

namespace GarsaTec.Bridges.Dispatch.Handlers
{
    /// <summary>
    /// 「cien」コマンド。メーカーID で cien 作品一覧を取得して返す。
    /// </summary>
    public sealed class CienHandler : ICommandHandler
    {
        private readonly IBridgeResponder responder;
        private readonly IBridgeApi api;

        public CienHandler(IBridgeResponder responder, IBridgeApi api)
        {
            this.responder = responder;
            this.api = api;
        }

        public string Command => "cien";

        public async Task HandleAsync(BridgeRequest request)
        {
            // Exceptions from reading the request or from the API call are not caught here and
            // reach whatever invokes the handler.
            var makerId = request.GetData<CienMessage>().MakerId;
            var cien = await api.GetCiensAsync(makerId);
            responder.Post(CienBridge.GetBridgeMessage(makerId, cien));
        }
    }
}
