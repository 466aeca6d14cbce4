/*
 * Builds a BridgeOutbound for one named window. Its source reader returns the WebView's current
 * URI and its sender posts JSON to the page; both yield nothing while CoreWebView2 is null.
 * OnNewDocument is raised on every ContentLoading, and that hook is attached immediately if the
 * core exists or after initialization otherwise.
 */
using Microsoft.UI.Xaml.Controls;
using GarsaTec.Services.WebView;

namespace GarsaTec.Services.Bridge;

/// <summary>
/// WebView2の送り口を立てる。新しい文書の読み込みが始まるたびに送り口へ知らせる。
/// </summary>
public static class WebViewBridgeOutbound
{
    public static BridgeOutbound Create(
        WebView2 webView, string windowName)
    {
        var outbound = BridgeOutbound.ForWindow(
            windowName,
            () => webView.CoreWebView2?.Source,
            json => webView.CoreWebView2?.PostWebMessageAsJson(json));

        if (webView.CoreWebView2 is { } coreWebView2)
        {
            ObserveDocuments(coreWebView2, outbound);
        }
        else
        {
            // The initialization handler is registered only when the core is not ready yet, so the
            // ready case does not also subscribe through it.
            webView.CoreWebView2Initialized += (sender, _) =>
            {
                if (sender.CoreWebView2 is { } initializedCoreWebView2)
                {
                    ObserveDocuments(initializedCoreWebView2, outbound);
                }
            };
        }
        return outbound;
    }

    private static void ObserveDocuments(
        Microsoft.Web.WebView2.Core.CoreWebView2 coreWebView2, BridgeOutbound outbound)
    {
        coreWebView2.ContentLoading += (_, _) => outbound.OnNewDocument();
    }
}
