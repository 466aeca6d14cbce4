/*
 * Serves unlink: finds the record by work id, asks for confirmation, clears DownloadPath and
 * stores it, shows a notice, then posts every record back to the page.
 */
using System.Linq;
using System.Threading.Tasks;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.LiteDB;
using GarsaTec.Models.Messages;

namespace GarsaTec.Bridges.Dispatch.Handlers;

// Clear the saved path so the work counts as not-downloaded, and rebuild the downloaded set so
// the WebUI stops showing it as present.
public sealed class UnlinkHandler : ICommandHandler
{
    private readonly IBridgeResponder _responder;
    private readonly IProductRecordStore _records;
    private readonly IBridgeDialogs _dialogs;

    public UnlinkHandler(IBridgeResponder responder, IProductRecordStore records, IBridgeDialogs dialogs)
    {
        _responder = responder;
        _records = records;
        _dialogs = dialogs;
    }

    public string Command => "unlink";

    public async Task HandleAsync(BridgeRequest request)
    {
        var workId = request.GetData<UnlinkMessage>().WorkId;
        var record = _records.GetAll().FirstOrDefault(x => x.WorkId == workId);
        // An unknown work id ends the command quietly, with no dialog and nothing posted.
        if (record is null) return;

        // Declining the dialog leaves the record untouched.
        if (!await _dialogs.ConfirmAsync(BridgeText.ConfirmShouldUnlink)) return;

        record.DownloadPath = null;
        _records.Upsert(record);
        await _dialogs.ShowInfoAsync(BridgeText.Unlinked);
        // Runs only after the notice is awaited, and calls GetAll again so the posted set includes
        // the cleared path.
        AdditionalInfoSync.Post(_responder, _records.GetAll(), skipEmpty: true);
    }
}
