/*
 * Clears a work's linked exe so later launches fall back to the found executables or the user's
 * choice. It then shows a notice and posts all stored additional info.
 */
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.Messages;

namespace GarsaTec.Bridges.Dispatch.Handlers;

/// <summary>
/// 保存した exe を消して、標準の起動へ戻す。
/// </summary>
public sealed class UnlinkExeHandler(
    IBridgeResponder responder,
    IProductRecordStore records,
    IBridgeDialogs dialogs) : ICommandHandler
{
    public string Command => "unlinkExe";

    public async Task HandleAsync(BridgeRequest request)
    {
        UnlinkExeMessage data = request.GetData<UnlinkExeMessage>();

        GarsaTec.Models.LiteDB.ProductAdditionalInfo? info = records.GetAll()
            .FirstOrDefault(x => x.WorkId == data.WorkId);
        // Without a record, nothing is saved, shown or posted.
        if (info is null)
        {
            return;
        }

        info.ExeFilePath = null;
        records.Upsert(info);

        // 案内の後に追加情報を返す
        await dialogs.ShowInfoAsync(BridgeText.CanceledNormalSetup);
        // Posted only after the notice dialog's task completes. Here the third argument is passed
        // as true, unlike the two-argument calls in the other handlers.
        AdditionalInfoSync.Post(responder, records.GetAll(), true);
    }
}
