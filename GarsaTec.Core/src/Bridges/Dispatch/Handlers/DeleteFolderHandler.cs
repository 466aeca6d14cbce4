/*
 * Deletes a work's download folder, then updates either the trial list or the purchased works list
 * depending on the request's IsTrial flag. The folder comes from the product record's DownloadPath
 * and is passed through BridgePathGuard against the policy's protected directories; the path in
 * the message only affects a warning. Every rejection happens before the confirmation dialog. I/O
 * and permission errors during deletion are shown as a generic error instead of propagating.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.Messages;
using GarsaTec.Services.Download;
using GarsaTec.Utilities;

namespace GarsaTec.Bridges.Dispatch.Handlers
{
    /// <summary>
    /// 「deleteFolder」コマンド。購入作品(<c>IsTrial=false</c>)・体験版(<c>IsTrial=true</c>)
    /// の両方の削除要求を受け、フォルダを削除して該当する一覧を更新する。
    ///
    /// 削除先は「登録済みの <c>DownloadPath</c>」だけを信用する(<c>message.Path</c> は照合ログのみ)。
    /// 防御層として <see cref="BridgePathGuard.TryResolveDeletableFolder"/> に掛ける
    /// (保護ディレクトリを拒否)。確認ダイアログは拒否したときには出さない。
    /// </summary>
    public sealed class DeleteFolderHandler : ICommandHandler
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IBridgeResponder responder;
        private readonly IProductRecordStore records;
        private readonly ITrialWorkStore trialWorks;
        private readonly BridgePathPolicy pathPolicy;
        private readonly IBridgeDialogs dialogs;

        public DeleteFolderHandler(
            IBridgeResponder responder,
            IProductRecordStore records,
            ITrialWorkStore trialWorks,
            BridgePathPolicy pathPolicy,
            IBridgeDialogs dialogs)
        {
            this.responder = responder;
            this.records = records;
            this.trialWorks = trialWorks;
            this.pathPolicy = pathPolicy;
            this.dialogs = dialogs;
        }

        public string Command => "deleteFolder";

        public async Task HandleAsync(BridgeRequest request)
        {
            var message = request.GetData<DeleteDirectoryMessage>();
            var workId = message.WorkId;
            // An invalid work ID is dropped silently, without a dialog.
            if (!WorkIdValidator.IsValid(workId))
            {
                Logger.Warn("Rejected deleteFolder: invalid workId");
                return;
            }

            // The product record store is consulted for trial requests too, so a trial without a
            // product record is reported as missing.
            var downloadPath = records.Find(workId)?.DownloadPath;
            if (downloadPath == null)
            {
                Logger.Warn("Rejected deleteFolder: no registered DownloadPath");
                await dialogs.ShowInfoAsync(BridgeText.FileNotExist);
                return;
            }

            // Resolves the deletable folder from the stored path. A path the guard refuses is
            // dropped without any dialog.
            if (!BridgePathGuard.TryResolveDeletableFolder(
                    downloadPath,
                    pathPolicy.GetDeleteProtectedDirectories(),
                    out var deleteFolderPath))
            {
                Logger.Warn("Rejected path on deleteFolder");
                return;
            }

            // 指定された Path と乖離していたら登録済み側を採用して継続する
            if (!BridgePathGuard.TryNormalize(message.Path, out var requestedPath)
                || !string.Equals(requestedPath, deleteFolderPath, System.StringComparison.OrdinalIgnoreCase))
            {
                Logger.Warn("deleteFolder: requested path differs from DownloadPath, using DownloadPath");
            }

            // Reached when the record points to a folder that no longer exists, and the dialog
            // shows that path.
            if (!Directory.Exists(deleteFolderPath))
            {
                await dialogs.ShowInfoAsync(BridgeText.FileNotExist, deleteFolderPath);
                return;
            }

            if (!await dialogs.ConfirmAsync(BridgeText.AskDeleteFile, deleteFolderPath))
                return;

            try
            {
                DirectoryService.DeleteDirectory(deleteFolderPath);
            }
            catch (IOException exception)
            {
                Logger.Error(exception, "deleteFolder: failed to delete directory");
                await dialogs.ShowInfoAsync(BridgeText.AnErrorHasOccurred);
                return;
            }
            catch (UnauthorizedAccessException exception)
            {
                Logger.Error(exception, "deleteFolder: failed to delete directory");
                await dialogs.ShowInfoAsync(BridgeText.AnErrorHasOccurred);
                return;
            }

            // Deletion has succeeded at this point, so the lists change only after the folder is
            // gone.
            if (message.IsTrial)
            {
                // 体験版: トライアル一覧から外して送り直す
                var trialWorkList = trialWorks.GetAll().ToList();
                // Every trial entry with this work ID is deleted from the store and from the local
                // copy, and the remaining list is posted.
                var removeTrialWorks = trialWorkList.Where(work => work.WorkId == workId).ToList();
                foreach (var work in removeTrialWorks)
                {
                    trialWorks.Delete(work.WorkId);
                    trialWorkList.Remove(work);
                }

                responder.Post(TrialWorksBridge.SetList(trialWorkList));
            }
            else
            {
                // 購入作品: ダウンロード状態を解除して一覧を送り直す
                var mainWorks = records.GetAll();
                // Matching records keep their entry but lose DownloadPath and the Downloaded flag.
                // Each one is saved through Upsert before the list is posted.
                var removeMainWorks = mainWorks.Where(record => record.WorkId == workId).ToList();
                foreach (var work in removeMainWorks)
                {
                    work.DownloadPath = null;
                    work.Downloaded = false;
                    records.Upsert(work);
                }

                AdditionalInfoSync.Post(responder, mainWorks, true);
            }

            await dialogs.ShowInfoAsync(BridgeText.DeleteFile);
        }
    }
}
