/*
 * Holds app-wide constants: the page address a web view loads, a window icon path, and a pipe name
 * and message string.
 */
using GarsaTec.Services.AppSettings;

namespace GarsaTec.Constants;
public static class ConstantValues
{
    // WebViewに埋め込まれるHTMLの中
    public const string InnerHtmlDomain = "nest.example";
    /// <summary>
    /// Computed once when the class is first used. With Vite on it points to localhost on the
    /// configured port, or 80 if none is set; otherwise it points to index.html on the inner
    /// domain. Both forms end in a hash route prefix.
    /// </summary>
    public static readonly string BaseUrl = AppSettingsService.Instance.Vite.UseVite ? $"http://localhost:{AppSettingsService.Instance.Vite.Port ?? 80}/#/": $"http://" + InnerHtmlDomain + "/index.html#/";
    public const string WindowIcon = "Assets\\icon_win.ico";

    public const string ProcessPipeName = "EvneLinNestPipe";
    public const string ProcessActivateString = "activate";
}
