/*
 * Switches the display language. A valid code is logged to analytics and applied through the host,
 * then followed by a fresh UI text message and a re-fetched work type list, before the host
 * redraws the title bar regions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.Messages;
using GarsaTec.Services.Analytics;
using GarsaTec.Utilities;

namespace GarsaTec.Bridges.Dispatch.Handlers
{
    /// <summary>
    /// 「language」コマンド。表示言語の切り替え要求を受け、検証→適用→UI テキスト再送→作品種別一覧の再送の
    /// 順で返す(タイトルバー更新はホストへ委譲)。
    /// </summary>
    public sealed class LanguageHandler : ICommandHandler
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IBridgeResponder responder;
        private readonly ILibraryWindowHost host;
        private readonly IBridgeApi api;
        private readonly IFirebaseAnalyticsService analytics;
        private readonly Func<string> getLanguageMessage;

        public LanguageHandler(
            IBridgeResponder responder,
            ILibraryWindowHost host,
            IBridgeApi api,
            IFirebaseAnalyticsService analytics,
            Func<string> getLanguageMessage)
        {
            this.responder = responder;
            this.host = host;
            this.api = api;
            this.analytics = analytics;
            this.getLanguageMessage = getLanguageMessage;
        }

        public string Command => "language";

        public async Task HandleAsync(BridgeRequest request)
        {
            var languageMessage = request.GetData<LanguageMessage>();
            var code = languageMessage.Code;
            // An invalid code is dropped before anything is logged or applied, with no reply.
            if (!LanguageCodeValidator.IsValid(code))
            {
                Logger.Warn("不正な言語コードの変更要求を拒否しました");
                return;
            }

            // analytics may be null. The event is then skipped, but the change still goes ahead.
            analytics?.LogEvent("language_changed", new Dictionary<string, object>
            {
                { "language_code", code }
            });

            host.ApplyLanguage(code);

            // Produced after ApplyLanguage, so the message is built once the new code is in
            // effect.
            responder.Post(getLanguageMessage());

            // UI テキストが変わると作品種別一覧も翻訳し直す必要があるため送り直す
            var workTypeList = await api.GetWorkTypesAsync();
            responder.Post(WorkTypeBridge.GetBridgeMessage(workTypeList));

            host.RefreshTitleBarRegions();
        }
    }
}
