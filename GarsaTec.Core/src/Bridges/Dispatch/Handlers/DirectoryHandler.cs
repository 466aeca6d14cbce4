/*
 * Lets the user pick a folder and stores it as the library or cache folder, depending on the name
 * in the request, then posts the chosen folder back. Each kind is checked against the path policy
 * first. A refused choice keeps the previous setting and shows a dialog.
 */
using System.Threading.Tasks;
using NLog;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.Messages;
using GarsaTec.Utilities;

namespace GarsaTec.Bridges.Dispatch.Handlers
{
    /// <summary>
    /// 「directory」コマンド。フォルダ選択ダイアログを開いて、ライブラリ ("library") /
    /// キャッシュ ("cache") フォルダを設定する。
    /// 不正なキャッシュフォルダになる選択は拒否し、旧値は保持する。
    /// </summary>
    public sealed class DirectoryHandler : ICommandHandler
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IBridgeResponder responder;
        private readonly IFolderPicker folderPicker;
        private readonly IStorageDirectories directories;
        private readonly BridgePathPolicy pathPolicy;
        private readonly IBridgeDialogs dialogs;

        public DirectoryHandler(
            IBridgeResponder responder,
            IFolderPicker folderPicker,
            IStorageDirectories directories,
            BridgePathPolicy pathPolicy,
            IBridgeDialogs dialogs)
        {
            this.responder = responder;
            this.folderPicker = folderPicker;
            this.directories = directories;
            this.pathPolicy = pathPolicy;
            this.dialogs = dialogs;
        }

        public string Command => "directory";

        public async Task HandleAsync(BridgeRequest request)
        {
            var directoryType = request.GetData<DirectoryMessage>().Name;

            var directory = await folderPicker.PickFolderAsync();
            // An unusable pick, as judged by the guard, ends the request with no reply.
            if (!BridgePathGuard.IsPickedPathUsable(directory))
                return;

            if (directoryType == "library")
            {
                // キャッシュと重なるライブラリは「キャッシュ削除」が DL 済み作品を消すため拒否する
                if (!pathPolicy.IsValidCacheDirectory(directories.GetCache(), directory))
                {
                    Logger.Warn("キャッシュと重なるためライブラリフォルダの設定を拒否しました");
                    await dialogs.ShowInfoAsync(BridgeText.InvalidCacheFolder);
                    return;
                }

                directories.SetLibrary(directory);
            }
            else if (directoryType == "cache")
            {
                // The new cache folder is checked on its own, without the library folder.
                if (!pathPolicy.IsValidCacheDirectory(directory))
                {
                    Logger.Warn("不正なキャッシュフォルダの設定を拒否しました");
                    await dialogs.ShowInfoAsync(BridgeText.InvalidCacheFolder);
                    return;
                }

                directories.SetCache(directory);
            }

            // Any other name stores nothing but still posts the picked folder back under that
            // name.
            responder.Post(DirectoryBridge.GetBridgeMessage(directoryType, directory));
        }
    }
}
