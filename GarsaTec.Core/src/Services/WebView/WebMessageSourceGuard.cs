/*
 * Decides whether a web message source is the generated-HTML origin, or the Vite dev origin when
 * Vite is on. Settings are read on every call.
 */
using NLog;
using GarsaTec.Constants;
using GarsaTec.Services.AppSettings;
using GarsaTec.Utilities;

namespace GarsaTec.Services.WebView
{
    /// <summary>
    /// web メッセージの送信元が信頼できる UI のオリジンかを判定する
    /// （<see cref="WebMessageOrigin.IsTrusted"/>）。
    /// </summary>
    public static class WebMessageSourceGuard
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Same test as IsTrustedUi, but a rejection is logged with the source reduced by Describe
        /// to scheme, host and non-default port, so paths and queries never reach the log.
        /// </summary>
        public static bool IsTrusted(string source, string windowName)
        {
            if (IsTrustedUi(source))
            {
                return true;
            }

            Logger.Warn($"Rejected web message on {windowName} from {WebMessageOrigin.Describe(source)}");
            return false;
        }

        /// <summary>
        /// 生成HTMLのオリジン、または開発時は Vite のオリジン（<see cref="WebMessageOrigin.ViteHost"/> + 設定ポート）か。
        /// </summary>
        public static bool IsTrustedUi(string source)
        {
            // Read per call, so a changed Vite port applies on the next check. With Vite on, only
            // localhost at that port passes, and the generated-HTML domain does not.
            var vite = AppSettingsService.Instance.Vite;
            return WebMessageOrigin.IsTrusted(source, ConstantValues.InnerHtmlDomain, vite.UseVite, vite.Port);
        }
    }
}
