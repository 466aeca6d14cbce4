/*
 * Holds callbacks, all required at initialization, for allowed navigations, in-app new windows,
 * canceled downloads and supplying a language code.
 */
using Microsoft.Web.WebView2.Core;
using System;

namespace GarsaTec.Services.WebView;

public sealed class WebViewRouting
{
    public required Action<CoreWebView2NavigationStartingEventArgs> NavigationAllowed { get; init; }
    public required Action<string> NewWindowInApp { get; init; }
    public required Action<string> DownloadCanceled { get; init; }
    public required Func<string> GetLanguageCode { get; init; }
}
