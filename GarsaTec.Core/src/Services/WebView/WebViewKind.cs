namespace GarsaTec.Services.WebView;

// Selects which browser implementation a window gets.
public enum WebViewKind
{
    /// <summary>
    /// Main is the default value, so an unset kind selects Main.
    /// </summary>
    Main,
    Login,
    Update,
    Download
}
