/*
 * Answers each request by reading the emulator profile configuration from a fixed path and posting
 * the profiles back, so edits to the file show up on the next request.
 */
using System.Threading.Tasks;
using GarsaTec.Bridges.Dispatch.Hosts;

namespace GarsaTec.Bridges.Dispatch.Handlers
{
    /// <summary>
    /// 「localEmulatorProfiles」コマンド。要求のたびに設定ファイルを読み込み、
    /// エミュレータのプロファイル一覧を返す。
    /// </summary>
    public sealed class LocalEmulatorProfilesHandler : ICommandHandler
    {
        private readonly IBridgeResponder responder;
        private readonly string configPath;

        /// <param name="configPath">エミュレータ設定ファイルのパス(ホストが持つ)。</param>
        public LocalEmulatorProfilesHandler(IBridgeResponder responder, string configPath)
        {
            this.responder = responder;
            this.configPath = configPath;
        }

        public string Command => "localEmulatorProfiles";

        public Task HandleAsync(BridgeRequest request)
        {
            // The read runs synchronously, and an already completed task is returned. An exception
            // from it is thrown directly by HandleAsync rather than through the returned task.
            responder.Post(LocalEmulatorProfilesBridge.GetBridgeMessage(
                LocalEmulatorProfiles.Read(configPath)));
            return Task.CompletedTask;
        }
    }
}
