/*
 * Builds the handlers for the download window's commands. Each is a thin delegate that forwards to
 * the shared download queue, and the retry, clear and openWork commands read a work ID from the
 * request data.
 */
using System.Collections.Generic;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.Messages;

namespace GarsaTec.Bridges.Dispatch.Handlers
{
    /// <summary>
    /// ダウンロードウィンドウから届くコマンドのハンドラ束。
    /// 対象はどれも「ダウンロード状況」(<see cref="IDownloadQueue"/>)の操作。
    /// </summary>
    public static class DownloadWindowHandlers
    {
        /// <summary>
        /// Written as an iterator, so the handlers are created only when enumerated. Each
        /// enumeration yields new instances that share the same queue.
        /// </summary>
        public static IEnumerable<ICommandHandler> Create(IDownloadQueue downloadQueue)
        {
            yield return new DelegateCommandHandler("pause",
                _ => downloadQueue.Pause());

            yield return new DelegateCommandHandler("resume",
                _ => downloadQueue.Resume());

            yield return new DelegateCommandHandler("retry",
                request => downloadQueue.RetryTask(request.GetData<RetryWorkIdMessage>().WorkId));

            yield return new DelegateCommandHandler("clear",
                request => downloadQueue.ClearTask(request.GetData<ClearWorkIdMessage>().WorkId));

            yield return new DelegateCommandHandler("clearAll",
                _ => downloadQueue.ClearAllDownloadedTask());

            yield return new DelegateCommandHandler("openWork",
                request =>
                {
                    var openWorkMessage = request.GetData<OpenWorkMessage>();
                    // Both the work ID and the trial flag are forwarded unchanged.
                    downloadQueue.OpenWorkInMainWindow(openWorkMessage.WorkId, openWorkMessage.Trial);
                });
        }
    }
}
