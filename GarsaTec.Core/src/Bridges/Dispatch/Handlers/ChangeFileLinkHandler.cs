/*
 * Handles "changeFileLink" by letting the user pick a folder and then pointing every stored record
 * that has the request's work id at that folder. Each of those records gets HasExe recomputed by
 * scanning the folder and is saved. Afterwards the whole record list is posted as one sync. A pick
 * that fails the path guard returns early, so nothing is written or posted.
 */
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.Messages;
using GarsaTec.Utilities;

namespace GarsaTec.Bridges.Dispatch.Handlers;

public sealed class ChangeFileLinkHandler : ICommandHandler
{
    private readonly IBridgeResponder _responder;
    private readonly IFolderPicker _folderPicker;
    private readonly IProductRecordStore _records;

    public ChangeFileLinkHandler(
        IBridgeResponder responder,
        IFolderPicker folderPicker,
        IProductRecordStore records)
    {
        _responder = responder;
        _folderPicker = folderPicker;
        _records = records;
    }

    public string Command => "changeFileLink";

    public async Task HandleAsync(BridgeRequest request)
    {
        var workId = request.GetData<ChangeFileLinkMessage>().WorkId;

        var folderPath = await _folderPicker.PickFolderAsync();
        if (!BridgePathGuard.IsPickedPathUsable(folderPath))
        {
            return;
        }

        var records = _records.GetAll();
        // Several records may share a work id, and every one of them is updated; if none match,
        // nothing is saved.
        foreach (var record in records.Where(record => record.WorkId == workId))
        {
            record.DownloadPath = folderPath!;
            record.HasExe = GarsaTec.Services.Download.DirectoryService.SearchDirectory(folderPath!);
            _records.Upsert(record);
        }

        // The posted list is the one read before the loop, and it carries the new paths because
        // the loop mutated those same objects; skipEmpty drops the message if the built dictionary
        // is empty.
        AdditionalInfoSync.Post(_responder, records, skipEmpty: true);
    }
}
