/*
 * Replies to a sync request by posting every stored additional info record as it is.
 */
using GarsaTec.Bridges.Dispatch.Hosts;

namespace GarsaTec.Bridges.Dispatch.Handlers;

/// <summary>保存済みの追加情報を返す。</summary>
public sealed class SyncAdditionalHandler(IBridgeResponder responder, IProductRecordStore records) : ICommandHandler
{
    public string Command => "syncAdditional";

    public Task HandleAsync(BridgeRequest request)
    {
        AdditionalInfoSync.Post(responder, records.GetAll());
        return Task.CompletedTask;
    }
}
