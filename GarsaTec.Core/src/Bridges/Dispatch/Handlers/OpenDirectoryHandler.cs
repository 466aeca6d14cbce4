/*
 * Opens a requested folder through the folder opener, but only when the path policy allows it and
 * the normalized path names an existing directory. The policy allows cache paths and a root
 * itself.
 */
using System.IO;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.Messages;
using GarsaTec.Utilities;

namespace GarsaTec.Bridges.Dispatch.Handlers
{
    /// <summary>
    /// 「openDirectory」コマンド。エクスプローラーでフォルダを開く。
    /// パスポリシーで許可されたパスのみ開く。
    /// </summary>
    public sealed class OpenDirectoryHandler : ICommandHandler
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly BridgePathPolicy pathPolicy;
        private readonly IFolderOpener folderOpener;

        public OpenDirectoryHandler(BridgePathPolicy pathPolicy, IFolderOpener folderOpener)
        {
            this.pathPolicy = pathPolicy;
            this.folderOpener = folderOpener;
        }

        public string Command => "openDirectory";

        public Task HandleAsync(BridgeRequest request)
        {
            var path = request.GetData<OpenDirectoryMessage>().Path;

            // The policy check runs on the raw path first, and normalization then supplies the
            // path actually used. If either step fails, the request ends silently.
            if (!pathPolicy.IsAllowedBridgePath(path, includeCache: true, allowRootItself: true,
                    command: Command)
                || !BridgePathGuard.TryNormalize(path, out var directoryPath))
            {
                return Task.CompletedTask;
            }

            // This also rejects a path that names a file, since Directory.Exists is false for
            // files.
            if (!Directory.Exists(directoryPath))
            {
                Logger.Warn("Rejected openDirectory: not a directory");
                return Task.CompletedTask;
            }

            // Opens the normalized path, not the string from the message.
            folderOpener.Open(directoryPath);
            return Task.CompletedTask;
        }
    }
}
