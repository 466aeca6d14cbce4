/*
 * Adds a required tab choice, one of five values, to a web view history entry.
 */
namespace GarsaTec.Models;

public class MainWebViewHistory : WebViewHistory
{
    public required Tab WebViewTab;

    public enum Tab
    {
        Store,
        Library,
        Channel,
        Viewer,
        Preferences
    }
}
