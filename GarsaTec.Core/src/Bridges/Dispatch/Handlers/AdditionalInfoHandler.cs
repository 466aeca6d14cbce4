/*
 * Handles the "additionalInfo" command by reading the work id from the request, asking the record
 * store to repair that record's download path, then reloading it and posting it back through the
 * responder. AdditionalInfoSync builds one dictionary from a list of records and posts it as a
 * single sync message.
 */
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.LiteDB;
using GarsaTec.Models.Messages;
using GarsaTec.Services.Download;

namespace GarsaTec.Bridges.Dispatch.Handlers;

public sealed class AdditionalInfoHandler : ICommandHandler
{
    private readonly IBridgeResponder _responder;
    private readonly IProductRecordStore _records;

    public AdditionalInfoHandler(IBridgeResponder responder, IProductRecordStore records)
    {
        _responder = responder;
        _records = records;
    }

    public string Command => "additionalInfo";

    public Task HandleAsync(BridgeRequest request)
    {
        var workId = request.GetData<AdditionalInfoMessage>().WorkId;
        // The repair runs before the reload, so the record that gets posted is read after whatever
        // the repair stored.
        _records.RepairMissingDownloadPath(workId);
        var record = _records.GetReloaded(workId);
        // An unknown work id gets no reply at all, and the task still completes normally.
        if (record is not null)
        {
            _responder.Post(AdditionalInfoBridge.GetBridgeMessage(record));
        }

        return Task.CompletedTask;
    }
}

internal static class AdditionalInfoSync
{
    public static void Post(
        IBridgeResponder responder,
        IReadOnlyList<ProductAdditionalInfo> records,
        bool skipEmpty = false)
    {
        var dictionary = ProductAdditionalInfo.MakeAdditionalDictionary(records.ToList());
        // An empty dictionary is suppressed only when skipEmpty is set; with the default false, an
        // empty sync message is still posted.
        if (skipEmpty && dictionary.Count == 0)
        {
            return;
        }

        responder.Post(SyncAdditionalBridge.GetBridgeMessage(dictionary));
    }
}
