/*
 * Opens web URLs outside the app through the Windows launcher. OpenExternalBrowser logs only the
 * host of a parseable URL, then hands the URL to OpenExternal. OpenExternal drops anything
 * TryParseWebUri refuses and lets the E2E override record the URI instead of launching.
 */
using NLog;
using System;
using Windows.System;
using GarsaTec.Utilities;

namespace GarsaTec.Services.WebView;

/// <summary>
/// WebView2 からの外部 URL をシェル経由で開く。
/// </summary>
public static class WebViewExternalLauncher
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// 許可リスト外のドメインを明示的に外部で開く(ユーザー要求時)。ログにはホストのみ。
    /// </summary>
    public static void OpenExternalBrowser(string url)
    {
        if (UriUtil.TryParseWebUri(url, out Uri uri))
        {
            Logger.Warn($"許可リスト外のため外部ブラウザで開きます: {uri.IdnHost}");
        }

        OpenExternal(url);
    }

    public static void OpenExternal(string url)
    {
        if (!UriUtil.TryParseWebUri(url, out Uri uri))
        {
            Logger.Warn("http / https 以外の URL のため外部で開きませんでした: " + LogPolicy.RedactUrl(url));
            return;
        }

        // E2E: MSIX 環境で既定のブラウザを起動せずに URL を記録する
        if (E2EOverrides.TryRecordExternalLaunch(uri, E2EOverrides.ExternalLaunchLogPath))
        {
            Logger.Warn("E2E: 外部で開く URL を記録しました(既定のブラウザは起動しません)");
            return;
        }

        // The launch task is discarded unawaited, so its result is not checked here.
        _ = Launcher.LaunchUriAsync(uri);
    }
}
