/*
 * Validates a download request and, after a series of checks, opens the host's download
 * confirmation window with the possibly updated request. The checks run from cheap input checks
 * (work ID, file names, file count) to store and queue state. The handler then resolves the
 * category and destination path and asks before overwriting an existing folder. Each failed check
 * returns early, some silently and some with a dialog.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.Messages;
using GarsaTec.Utilities;

namespace GarsaTec.Bridges.Dispatch.Handlers
{
    /// <summary>
    /// 「startDownload」コマンド。作品のダウンロード要求を受け、登録状況・保存先・上書きの
    /// 確認を経てダウンロード確認窓(<see cref="ILibraryWindowHost.ShowDownloadConfirmAsync"/>)
    /// を開く。
    /// </summary>
    public sealed class DownloadHandler : ICommandHandler
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IDownloadQueue downloadQueue;
        private readonly IProductRecordStore records;
        private readonly IBridgeApi api;
        private readonly IBridgeDialogs dialogs;
        private readonly ILibraryWindowHost host;

        public DownloadHandler(
            IDownloadQueue downloadQueue,
            IProductRecordStore records,
            IBridgeApi api,
            IBridgeDialogs dialogs,
            ILibraryWindowHost host)
        {
            this.downloadQueue = downloadQueue;
            this.records = records;
            this.api = api;
            this.dialogs = dialogs;
            this.host = host;
        }

        public string Command => "startDownload";

        public async Task HandleAsync(BridgeRequest request)
        {
            var download = request.GetData<DownloadMessage>();
            var workId = download.WorkNumber;
            if (!WorkIdValidator.IsValid(workId))
            {
                Logger.Warn("不正な作品 ID のダウンロード要求を拒否しました");
                return;
            }

            // ファイル名はパスの一部になるため、登録前に検証する
            if (download.DownloadFiles == null
                || download.DownloadFiles.Any(file => !DownloadFileNameValidator.IsValid(file?.FileName)))
            {
                Logger.Warn("不正なファイル名のダウンロード要求を拒否しました");
                return;
            }

            // ファイル 0 件の要求は登録前に拒否する
            if (download.DownloadFiles.Length == 0)
            {
                Logger.Warn("ファイルの無いダウンロード要求を拒否しました");
                await dialogs.ShowInfoAsync(BridgeText.Error);
                return;
            }

            // An already downloaded work gets through only when the request is an upgrade.
            if (records.CheckDownloaded(workId) && !download.Upgrade)
            {
                await dialogs.ShowInfoAsync(BridgeText.AlreadyDownloaded);
                return;
            }

            // This applies to upgrades too, so an upgrade of a work already in the download list
            // is refused.
            if (downloadQueue.CheckTaskAlreadyAdded(workId))
            {
                await dialogs.ShowInfoAsync(BridgeText.AlreadyInDownloadList);
                return;
            }

            var categoryName = await downloadQueue.GetCategoryName(download.WorkType);
            // Only the 'Game' category triggers the extra detail lookup. A null detail leaves both
            // names as they came in the request.
            if (categoryName == "Game")
            {
                // ゲームは作品詳細の和名で保存先を決める。取得できない値は要求の値のまま使う。
                var japaneseProductDetail = await api.GetProductDetailJapaneseAsync(workId);
                if (japaneseProductDetail != null)
                {
                    // Each name is replaced independently, so a detail with a maker name but no
                    // work name changes only the maker.
                    download.SaveMakerName = japaneseProductDetail.MakerName ?? download.SaveMakerName;
                    download.SaveWorkName = japaneseProductDetail.WorkName ?? download.SaveWorkName;
                }
            }

            // The names set above feed the path and are also carried in the message passed to the
            // confirmation window.
            var path = downloadQueue.GetDestinationPath(
                categoryName,
                download.SaveMakerName,
                download.SaveWorkName,
                workId);
            if (path == null)
            {
                await dialogs.ShowInfoAsync(BridgeText.Error);
                return;
            }

            // An existing destination needs explicit consent. Declining ends the request with no
            // message.
            if (Directory.Exists(path))
            {
                if (!await dialogs.ConfirmOverwriteAsync(path))
                    return;
            }

            await host.ShowDownloadConfirmAsync(download, categoryName);
        }
    }
}
