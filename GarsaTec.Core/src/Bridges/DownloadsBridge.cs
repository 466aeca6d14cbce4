/*
 * Serializes the download work queue, in list order, under the "downloadQueue" command.
 */
using System.Collections.Generic;
using GarsaTec.Models.Messages;

namespace GarsaTec.Bridges;

public static class DownloadsBridge
{
    public static string GetBridgeMessage(List<DownloadWorkTask> downloadWorkQueue)
    {
        return BridgeMessage<List<DownloadWorkTask>>.serialize("downloadQueue", downloadWorkQueue);
    }
}
