/*
 * Empties the download cache folder on request while leaving the folder itself in place. The
 * handler checks for an active download and for a valid cache path, and it reports a missing or
 * empty folder. It then asks for confirmation and repeats both checks, because the situation can
 * change while the dialog is open. Only after that does it delete the files and subdirectories and
 * record an analytics event.
 */
using System.IO;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Services.Analytics;
using DirectoryService = GarsaTec.Services.Download.DirectoryService;

namespace GarsaTec.Bridges.Dispatch.Handlers
{
    /// <summary>
    /// 「clearCacheDirectory」コマンド。ダウンロードキャッシュフォルダの中身を削除する
    /// (フォルダ自体は残す)。
    ///
    /// ガード(どちらかで拒否し、確認ダイアログも出さない):
    /// 1. ダウンロード中・待機中のタスクがある間は拒否
    /// 2. キャッシュフォルダのパスが正当な形であること
    /// </summary>
    public sealed class ClearCacheDirectoryHandler : ICommandHandler
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IDownloadQueue downloadQueue;
        private readonly IStorageDirectories directories;
        private readonly BridgePathPolicy pathPolicy;
        private readonly IBridgeDialogs dialogs;
        private readonly IFirebaseAnalyticsService analytics;

        public ClearCacheDirectoryHandler(
            IDownloadQueue downloadQueue,
            IStorageDirectories directories,
            BridgePathPolicy pathPolicy,
            IBridgeDialogs dialogs,
            IFirebaseAnalyticsService analytics)
        {
            this.downloadQueue = downloadQueue;
            this.directories = directories;
            this.pathPolicy = pathPolicy;
            this.dialogs = dialogs;
            this.analytics = analytics;
        }

        public string Command => "clearCacheDirectory";

        public async Task HandleAsync(BridgeRequest request)
        {
            // An active download refuses the request before the cache path is even looked at.
            if (downloadQueue.HasActiveDownloadTask())
            {
                await dialogs.ShowInfoAsync(BridgeText.DownloadInProgress);
                return;
            }

            var cacheDirectory = directories.GetCache();
            if (!pathPolicy.IsValidCacheDirectory(cacheDirectory))
            {
                Logger.Warn("不正なキャッシュフォルダのため削除を拒否しました");
                await dialogs.ShowInfoAsync(BridgeText.InvalidCacheFolder);
                return;
            }

            string[] entries;
            try
            {
                // Only a missing folder is handled here. Other I/O or permission errors are not
                // caught.
                entries = Directory.GetFileSystemEntries(cacheDirectory);
            }
            catch (DirectoryNotFoundException)
            {
                await dialogs.ShowInfoAsync(BridgeText.NoCacheFolder);
                return;
            }

            // An existing but empty folder gets its own message and no confirmation.
            if (entries.Length == 0)
            {
                await dialogs.ShowInfoAsync(BridgeText.NoCache);
                return;
            }

            if (!await dialogs.ConfirmAsync(BridgeText.AskDeleteCacheFolder, cacheDirectory))
                return;

            // 確認中に状況が変わっていたら中止
            if (downloadQueue.HasActiveDownloadTask() || !pathPolicy.IsValidCacheDirectory(directories.GetCache()))
            {
                Logger.Warn("キャッシュ削除を中止しました(進行中のダウンロードまたは不正なフォルダ)");
                return;
            }

            // Deletes the freshly read cache path, not the one shown in the confirmation.
            DeleteDirectoryContents(directories.GetCache());
            // analytics may be null, in which case no event is logged.
            analytics?.LogEvent("cache_folder_cleared");
            await dialogs.ShowInfoAsync(BridgeText.DeleteCacheFolder);
        }

        /// <summary>キャッシュフォルダ直下を 1 件ずつ削除する(フォルダ自体は残す)。</summary>
        private static void DeleteDirectoryContents(string cacheDirectory)
        {
            var cacheDirectoryInfo = new DirectoryInfo(cacheDirectory);
            // Top-level files are deleted first, then each subdirectory through DirectoryService.
            // An exception stops the loop and leaves later entries in place.
            foreach (var file in cacheDirectoryInfo.GetFiles())
            {
                file.Delete();
            }

            foreach (var cacheSubDirectory in cacheDirectoryInfo.GetDirectories())
            {
                DirectoryService.DeleteDirectory(cacheSubDirectory.FullName);
            }
        }
    }
}
