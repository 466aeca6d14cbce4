/*
 * Stores a per-work run-as-administrator flag on an existing record, then posts the full set of
 * stored additional info.
 */
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.Messages;

namespace GarsaTec.Bridges.Dispatch.Handlers;

/// <summary>管理者として実行するかどうかを作品ごとに保存する。</summary>
public sealed class SetRunAsAdminHandler(IBridgeResponder responder, IProductRecordStore records) : ICommandHandler
{
    public string Command => "setRunAsAdmin";

    public Task HandleAsync(BridgeRequest request)
    {
        SetRunAsAdminMessage message = request.GetData<SetRunAsAdminMessage>();

        // 記録があるときだけ保存する
        GarsaTec.Models.LiteDB.ProductAdditionalInfo? info = records.GetAll()
            .FirstOrDefault(x => x.WorkId == message.WorkId);
        // Only the first record with a matching WorkId is changed. Without one, nothing is saved
        // or posted, so the client gets no reply.
        if (info is null)
        {
            return Task.CompletedTask;
        }

        info.RunAsAdmin = message.RunAsAdmin;
        records.Upsert(info);

        // 保存した値を返す
        AdditionalInfoSync.Post(responder, records.GetAll());
        return Task.CompletedTask;
    }
}
