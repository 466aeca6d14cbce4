/*
 * Prepares WebView2 controls. Browser launch arguments are adjusted through an environment
 * variable, and per-kind settings from WebViewPolicy are applied once the core is initialized. A
 * local HTML folder is mapped to a virtual host when the policy asks for it. Handlers are
 * installed that classify navigations and new-window requests, and that cancel downloads or deny
 * permissions. Kinds that route inside the window need a WebViewRouting to receive allowed
 * navigations, in-app new windows and canceled downloads. Other kinds get guards with no routing
 * from Configure. AttachBridge turns WebMessageReceived into a stream for a BridgeDispatcher and
 * ends it when the window closes.
 */
using Windows.Foundation;
using Windows.Foundation.Metadata;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Web.WebView2.Core;
using NLog;
using GarsaTec.Bridges.Dispatch;
using GarsaTec.Constants;
using GarsaTec.Utilities;
using static GarsaTec.Utilities.UriUtil;

namespace GarsaTec.Services.WebView
{
    /// <summary>
    /// WebView2の設定・ガード・ブリッジ受け口を整える。
    /// </summary>
    public static class WebViewFactory
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 内側の正本の置き場。
        /// </summary>
        private const string InnerHtmlFolder = "Assets/innerHtml";

        private const string AdditionalBrowserArgumentsVariable = "WEBVIEW2_ADDITIONAL_BROWSER_ARGUMENTS";

        /// <summary>
        /// WebView2の起動引数を整える。WebView2を使う前に一度だけ呼ぶ。
        /// </summary>
        public static void ApplyBrowserArguments()
        {
            var original = Environment.GetEnvironmentVariable(AdditionalBrowserArgumentsVariable);
            // The existing value is passed in so the overrides can merge with it; when the result
            // equals the original, the variable is left untouched and nothing is logged.
            var merged = E2EOverrides.ResolveBrowserArguments(original, App.WindowPresenter.Mode);
            if (merged == original)
            {
                return;
            }
            Environment.SetEnvironmentVariable(AdditionalBrowserArgumentsVariable, merged);
            Logger.Warn("E2E: 覆われた画面でも WebView2 の描画を止めない起動引数を足しました");
        }

        /// <summary>
        /// 一画面ぶんのWebView2を整え、枠内で遷移しない画面にはガードをかける。
        /// </summary>
        public static void Configure(Microsoft.UI.Xaml.Controls.WebView2 webView, WebViewKind kind)
        {
            var profile = WebViewPolicy.For(kind);
            // Settings and guards are applied inside this handler because CoreWebView2 stays null
            // until initialization; if the core is still null, nothing is applied.
            webView.CoreWebView2Initialized += (sender, _) =>
            {
                if (sender.CoreWebView2 is not { } core)
                {
                    return;
                }
                ApplySettings(core, profile);
                // Kinds that route in the window are skipped here; their caller must call
                // AttachGuards itself with a routing object.
                if (!profile.RoutesInWindow)
                {
                    AttachGuards(core, kind, null);
                }
            };
        }

        private static void ApplySettings(CoreWebView2 webView, WebViewProfile profile)
        {
            var settings = webView.Settings;
            settings.IsBuiltInErrorPageEnabled = profile.IsBuiltInErrorPageEnabled;
            settings.AreDefaultContextMenusEnabled = profile.AreDefaultContextMenusEnabled;
            settings.AreBrowserAcceleratorKeysEnabled = profile.AreBrowserAcceleratorKeysEnabled;
            settings.AreDevToolsEnabled = profile.AreDevToolsEnabled;
            // The suffix is appended to the existing user agent rather than replacing it.
            settings.UserAgent += WebViewPolicy.UserAgentSuffix;
        }

        /// <summary>
        /// 割り当てが要る面だけ、内側の正本フォルダを仮想ホストへ割り当てる。
        /// </summary>
        /// <param name="webView">WebView2 1台</param>
        /// <param name="kind">誰の面か</param>
        public static void MapInnerHtml(CoreWebView2 webView, WebViewKind kind)
        {
            // Whether to map depends on both the kind and the Vite setting, as decided by
            // WebViewPolicy.ShouldMapInnerHtml.
            if (!WebViewPolicy.ShouldMapInnerHtml(kind, AppSettings.AppSettingsService.Instance.Vite.UseVite))
            {
                return;
            }
            // Pages then reach files under Assets/innerHtml through InnerHtmlDomain, with access
            // limited by VirtualHostPolicy.AccessKind.
            webView.SetVirtualHostNameToFolderMapping(
                ConstantValues.InnerHtmlDomain, InnerHtmlFolder,
                VirtualHostPolicy.AccessKind);
        }

        /// <summary>
        /// WebView2に遷移・新しい窓・ダウンロード・権限要求のガードを掛ける。
        /// </summary>
        /// <param name="webView">WebView2 1台</param>
        /// <param name="kind">誰の面か</param>
        /// <param name="routing">戻りの口。枠内で遷移する面では要る</param>
        /// <exception cref="System.ArgumentNullException">枠内で遷移する面で<paramref name="routing"/>がnullのとき。</exception>
        /// <seealso cref="Configure"/> <seealso cref="AttachBridge"/>
        public static void AttachGuards(CoreWebView2 webView, WebViewKind kind, WebViewRouting? routing)
        {
            var profile = WebViewPolicy.For(kind);
            // In-window kinds require routing because their handlers invoke its callbacks; for
            // other kinds null is accepted.
            if (profile.RoutesInWindow)
            {
                ArgumentNullException.ThrowIfNull(routing);
            }
            // UseVite is read once when the guards are attached, so a later settings change does
            // not affect these handlers.
            var useVite = AppSettings.AppSettingsService.Instance.Vite.UseVite;

            webView.NavigationStarting += (_, e) =>
            {
                // OpenExternal and Block cancel the navigation. Any other classification lets it
                // continue and, when routing exists, reports it through NavigationAllowed.
                switch (NavigationPolicy.ClassifyNavigation(kind, e.Uri, useVite))
                {
                    case NavigationAction.OpenExternal:
                        e.Cancel = true;
                        WebViewExternalLauncher.OpenExternalBrowser(e.Uri);
                        break;
                    case NavigationAction.Block:
                        e.Cancel = true;
                        Logger.Warn($"許可外の遷移を止めました: {LogPolicy.RedactUrl(e.Uri)}");
                        break;
                    default:
                        routing?.NavigationAllowed.Invoke(e);
                        break;
                }
            };

            webView.NewWindowRequested += (_, e) =>
            {
                // Handled is set first so WebView2 never opens its own popup, whatever the
                // decision turns out to be.
                e.Handled = true;
                var decision = NavigationPolicy.ClassifyNewWindow(
                    kind, e.Uri, routing?.GetLanguageCode ?? NoLanguageCode);
                switch (decision.Action)
                {
                    case NavigationPolicy.NewWindowAction.OpenExternalBrowser:
                        WebViewExternalLauncher.OpenExternalBrowser(decision.Url);
                        break;
                    case NavigationPolicy.NewWindowAction.OpenExternal:
                        WebViewExternalLauncher.OpenExternal(decision.Url);
                        break;
                    case NavigationPolicy.NewWindowAction.NavigateInApp:
                        // Routing is dereferenced here, so it must be non-null for any kind the
                        // policy sends in-app; otherwise this line throws.
                        routing!.NewWindowInApp.Invoke(decision.Url);
                        break;
                    default:
                        Logger.Warn($"新しいウィンドウの要求を無視しました: {LogPolicy.RedactUrl(e.Uri)}");
                        break;
                }
            };

            // Download cancellation and permission denial are installed only when the kind's
            // profile asks for them.
            if (profile.CancelsWebViewDownloads)
            {
                webView.DownloadStarting += (_, e) =>
                {
                    // The WebView's built-in download is always canceled. With routing, the URI is
                    // handed to DownloadCanceled; without it, the URI is only logged in redacted
                    // form.
                    e.Cancel = true;
                    if (routing is null)
                    {
                        Logger.Warn($"WebView2 既定のダウンロードを止めました: {LogPolicy.RedactUrl(e.DownloadOperation.Uri)}");
                        return;
                    }
                    routing.DownloadCanceled.Invoke(e.DownloadOperation.Uri);
                };
            }

            if (profile.DeniesPermissionRequests)
            {
                webView.PermissionRequested += (_, e) =>
                {
                    // Each permission request is denied and marked handled, and the kind,
                    // permission and redacted URI are logged.
                    e.State = CoreWebView2PermissionState.Deny;
                    e.Handled = true;
                    Logger.Info($"権限の要求を拒否しました({kind}): {e.PermissionKind} {LogPolicy.RedactUrl(e.Uri)}");
                };
            }
        }

        /// <summary>
        /// WebView2のブリッジを配線する。窓が閉じたら受け取りを外す。
        /// </summary>
        /// <param name="window">枠</param>
        /// <param name="webView">WebView2</param>
        /// <param name="dispatcher">ブリッジのディスパッチャー</param>
        public static void AttachBridge(Microsoft.UI.Xaml.Window window, CoreWebView2 webView, BridgeDispatcher dispatcher)
        {
            // Connect consumes the message stream and returns a subscription; disposing it when
            // the window closes removes the WebMessageReceived handler.
            var subscription = dispatcher.Connect(ObserveWebMessages(webView));
            window.Closed += (_, _) => subscription.Dispose();
        }

        /// <summary>
        /// WebView2の受け取りを観測する。
        /// </summary>
        /// <param name="webView">WebView2</param>
        /// <returns>受け取った包みの流れ</returns>
        private static IObservable<BridgeWebMessage> ObserveWebMessages(CoreWebView2 webView)
        {
            // FromEvent adds the handler on subscribe and removes it on dispose, and
            // Scheduler.Immediate runs both synchronously on the calling thread. Each message
            // keeps its source and the TryGetWebMessageAsString method itself, so the string is
            // read only when the consumer calls it.
            return Observable
                .FromEvent<TypedEventHandler<CoreWebView2, CoreWebView2WebMessageReceivedEventArgs>,
                    BridgeWebMessage>(
                    onNext => (_, e) => onNext(
                        new BridgeWebMessage(e.Source, e.TryGetWebMessageAsString)),
                    handler => webView.WebMessageReceived += handler,
                    handler => webView.WebMessageReceived -= handler,
                    Scheduler.Immediate);
        }

        /// <summary>
        /// Serves as the language-code getter when no routing is supplied.
        /// </summary>
        private static string? NoLanguageCode() => null;
    }
}
