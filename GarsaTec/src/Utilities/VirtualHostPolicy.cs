using Microsoft.Web.WebView2.Core;

namespace GarsaTec.Utilities;

/// <summary>
/// Central policy for WebView2 virtual-host access.
/// </summary>
public static class VirtualHostPolicy
{
    /// <summary>
    /// With DenyCors, pages can load virtual-host resources, but CORS requests such as fetch are
    /// refused.
    /// </summary>
    public const CoreWebView2HostResourceAccessKind AccessKind =
        CoreWebView2HostResourceAccessKind.DenyCors;
}
