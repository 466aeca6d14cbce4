/*
 * Holds the event names as compile-time string constants, grouped by the area that raises them.
 * Each value is its field name in lower case with underscores between the words, so
 * NavigationHomeClicked is navigation_home_clicked; keeping that pattern lets a logged name be
 * read back to its constant. Because they are const, the strings are copied into calling
 * assemblies when those compile, so a changed value only reaches callers once they are rebuilt.
 */
namespace GarsaTec.Constants;

// Fixed English identifiers for discrete analytics events, split by origin (app
// lifecycle, account, download, extract, settings, window, library).
public static class AnalyticsEventNames
{
    // App / session (lifecycle origin)
    public const string AppStarted = "app_started";
    public const string AppClosed = "app_closed";

    // Account (account origin)
    public const string UserLoggedIn = "user_logged_in";
    public const string UserLoggedOut = "user_logged_out";

    // Download (download origin)
    public const string DownloadStarted = "download_started";
    /// <summary>
    /// The download set has one start name and three end names (completed, failed, canceled), plus
    /// paused and resumed for the interruptions in between.
    /// </summary>
    public const string DownloadCompleted = "download_completed";
    public const string DownloadFailed = "download_failed";
    public const string DownloadCanceled = "download_canceled";
    public const string DownloadPaused = "download_paused";
    public const string DownloadResumed = "download_resumed";

    // Extract (extract origin)
    public const string ExtractStarted = "extract_started";
    public const string ExtractCompleted = "extract_completed";
    public const string ExtractFailed = "extract_failed";

    // Settings (settings origin)
    public const string SettingsChanged = "settings_changed";
    /// <summary>
    /// Each is a separate event string from SettingsChanged, so a language or folder change can be
    /// counted on its own.
    /// </summary>
    public const string LanguageChanged = "language_changed";
    public const string LibraryFolderChanged = "library_folder_changed";
    public const string CacheFolderChanged = "cache_folder_changed";
    public const string CacheFolderCleared = "cache_folder_cleared";

    // Update (update origin)
    public const string UpdateChecked = "update_checked";
    public const string UpdateStarted = "update_started";
    public const string UpdateCompleted = "update_completed";

    // Navigation
    public const string NavigationStoreClicked = "navigation_store_clicked";
    /// <summary>
    /// Navigation names all follow navigation_&lt;target&gt;_clicked: six destinations plus prev,
    /// next, home and reload.
    /// </summary>
    public const string NavigationLibraryClicked = "navigation_library_clicked";
    public const string NavigationChannelClicked = "navigation_channel_clicked";
    public const string NavigationViewerClicked = "navigation_viewer_clicked";
    public const string NavigationCartClicked = "navigation_cart_clicked";
    public const string NavigationPreferencesClicked = "navigation_preferences_clicked";
    public const string NavigationPrevClicked = "navigation_prev_clicked";
    public const string NavigationNextClicked = "navigation_next_clicked";
    public const string NavigationHomeClicked = "navigation_home_clicked";
    public const string NavigationReloadClicked = "navigation_reload_clicked";

    // Window
    public const string UpdateWindowOpened = "update_window_opened";

    // Library (library origin)
    public const string LibraryModeSwitched = "library_mode_switched";
    /// <summary>
    /// Library names carry the library_ prefix, so library_home_clicked and navigation_home_clicked
    /// are two different events.
    /// </summary>
    public const string LibraryViewModeChanged = "library_view_mode_changed";
    public const string LibraryCategoryFilterOpened = "library_category_filter_opened";
    public const string LibraryCategoryFilterChanged = "library_category_filter_changed";
    public const string LibrarySearchQueryChanged = "library_search_query_changed";
    public const string LibraryRefetched = "library_refetched";
    public const string LibraryHomeClicked = "library_home_clicked";
}
