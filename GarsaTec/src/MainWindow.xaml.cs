/*
 * Hosts the main window. One WebView2 shows whichever tab is active, and the title, URL, filter
 * and bottom bar view models reach it only through messages on a private messenger, registered in
 * RegisterViewModelMessages. The WebView is set up once on load, and from then on every navigation
 * passes through OnNavigationStarting, which rewrites the URL and then either lets it proceed in
 * the app or sends it to the download, trial, logout or blocked-login handling. Requests from the
 * library page arrive through the BridgeDispatcher built in the constructor and are answered
 * through LibraryOutbound, with this window acting as their ILibraryWindowHost. Closing hides the
 * window to the tray unless ForceClose ran first. Size and state are saved on each move or resize
 * and restored once, on the first visible activation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using H.NotifyIcon;
using Microsoft.UI.Input;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Web.WebView2.Core;
using GarsaTec.Bridges;
using GarsaTec.Bridges.Dispatch;
using GarsaTec.Bridges.Dispatch.Handlers;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Components;
using GarsaTec.Components.Library.Download;
using GarsaTec.Constants;
using GarsaTec.Models;
using GarsaTec.Models.Messages;
using GarsaTec.Services.Api;
using GarsaTec.Services.App;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Auth;
using GarsaTec.Services.Bridge;
using GarsaTec.Services.Db;
using GarsaTec.Services.Download;
using GarsaTec.Services.Http;
using GarsaTec.Services.Kvs;
using GarsaTec.Services.Kvs.WindowSize;
using GarsaTec.Services.MultiLanguage;
using GarsaTec.Services.WebView;
using GarsaTec.Utilities;
using GarsaTec.ViewModels;
using GarsaTec.ViewModels.Messages;
using Tab = GarsaTec.Models.MainWebViewHistory.Tab;
using MainRoute = GarsaTec.Services.WebView.NavigationPolicy.MainRoute;

namespace GarsaTec;

/// <summary>
/// ストア・チャンネル・ビューア・ライブラリのタブを一つの WebView で見せるメインウィンドウ。
/// タイトルバー・URL バー・フィルターバー・下部バーの ViewModel を一つのメッセンジャーでつなぎ、
/// ライブラリのページのブリッジと遷移の振り分けを受け持つ。閉じるとタスクトレイへ隠れる。
/// </summary>
public partial class MainWindow : IActivationSetup, ILibraryWindowHost
{
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    /// <summary>ライブラリのページへの送り口。</summary>
    public readonly BridgeOutbound LibraryOutbound;

    /// <summary>
    /// Shared only by this window's view models. The messenger holds its recipients through weak
    /// references.
    /// </summary>
    private readonly IMessenger _messenger = new WeakReferenceMessenger();
    private readonly MainWindowViewModel _viewModel;
    private readonly BridgeDispatcher _bridgeDispatcher;
    private readonly ContentDialogBridgeDialogs _dialogs;
    /// <summary>
    /// Per-work records; StartGame reads RunAsAdmin from here.
    /// </summary>
    private readonly ProductRecordStore _records = new(ProductAdditionalInfoService.GetInstance());
    /// <summary>
    /// Library and cache folders, used for the free-space figures in the download dialog.
    /// </summary>
    private readonly KvsStorageDirectories _directories = new(new LibraryDirectoryService(), new CacheDirectoryService());
    private readonly MainWindowSizeService _mainWindowSizeService = new();
    private readonly LanguageService _languageService = new();
    private readonly SidService _sidService = new();
    private readonly UrlSucker _urlSucker = new();
    /// <summary>
    /// True until the saved placement has been tried once; ApplyActivationSetup clears it.
    /// </summary>
    private bool _setSize = true;
    /// <summary>
    /// Set only by ForceClose, so that MainWindow_Closing lets the close go through.
    /// </summary>
    private bool _forceClose;
    /// <summary>
    /// Set by Logout and never cleared in this class, so later logout requests, such as repeated
    /// unauthorized responses, are ignored.
    /// </summary>
    private bool _loggingOut;

    private static App App => (App)Application.Current;

    /// <summary>アップデートがあれば下部バーにバッジを出す。</summary>
    public bool HasUpdate
    {
        get => field;
        set
        {
            field = value;
            // Only true shows the badge. Setting false stores the value but leaves a badge that is
            // already shown.
            if (value) BottomBar.ShowInformationBadge();
        }
    }

    public MainWindow()
    {
        InitializeComponent();
        ExtendsContentIntoTitleBar = true;
        SetTitleBar(AppTitleBar);

        // Domains are read once here for the view model. HomeUrl and StoreUrl read the settings
        // again on each call.
        var http = AppSettingsService.Instance.Http;
        _viewModel = new MainWindowViewModel(_messenger,
            new MainWindowSites(http.WebDomain, http.ChannelDomain, http.ViewerDomain, ConstantValues.BaseUrl));
        AppTitleBar.ViewModel = _viewModel.TitleBar;
        LibraryFilterBar.ViewModel = _viewModel.LibraryFilterBar;
        UrlBar.ViewModel = new UrlBarViewModel(_messenger);
        BottomBar.ViewModel = new BottomBarViewModel(_messenger);
        RegisterViewModelMessages();

        SetTexts();
        // チャンネルのタブには文言が無いため、ボタンは出さない(チャンネルへはリンクから入る)
        AppTitleBar.ChannelButton.HideButton();
        // カテゴリのボタンはフィルターのボタンで出し入れする
        LibraryFilterBar.CategoryButtonGrid.Visibility = Visibility.Collapsed;
        BottomBar.SetAppVersionText(VersionService.Get());
        TrayIconView.TaskbarIcon.Icon = new System.Drawing.Icon(Path.Combine(AppContext.BaseDirectory, ConstantValues.WindowIcon));

        // Posts to MainWebView. The dispatcher built next uses it for replies, and the library
        // handlers get it to post their results.
        LibraryOutbound = WebViewBridgeOutbound.Create(MainWebView, nameof(MainWindow));
        _dialogs = new ContentDialogBridgeDialogs(() => Content.XamlRoot);
        // Library-page requests are routed here: the shared library handlers plus two that belong
        // to this window. OnUnauthorized lets handlers start a logout.
        _bridgeDispatcher = BridgeDispatcher.ForWindow(nameof(MainWindow), LibraryOutbound)
            .RegisterAll(LibraryWindowHandlers.Create(LibraryOutbound, _dialogs, new WindowFolderPicker(this),
                new AppDownloadQueue(), this, OnUnauthorized))
            .Register("startupRegistry", SetStartupRegistry)
            .Register("clearAllCache", _ => ClearAllCacheAsync());

        WebViewFactory.Configure(MainWebView, WebViewKind.Main);
        Activated += MainWindow_Activated;
        AppWindow.Changed += MainWindow_Changed;
        // Closing is intercepted to hide the window to the tray; see MainWindow_Closing.
        AppWindow.Closing += MainWindow_Closing;
    }

    /// <summary>ViewModel のメッセージを WebView の遷移とライブラリのページへの送信へつなぐ。</summary>
    private void RegisterViewModelMessages()
    {
        // The static lambdas receive the window as w, so no closure captures this.
        _messenger.Register<MainWindow, NavigateRequestedMessage>(this, static (w, m) => w.Navigate(m.Tab, m.Url));
        _messenger.Register<MainWindow, OpenTabRequestedMessage>(this,
            static (w, m) => w._viewModel.OpenTab(m.Tab, HomeUrl(m.Tab)));
        _messenger.Register<MainWindow, OpenPreferencesRequestedMessage>(this,
            static (w, _) => w._viewModel.OpenTab(Tab.Preferences, HomeUrl(Tab.Preferences)));
        _messenger.Register<MainWindow, GoBackRequestedMessage>(this, static (w, _) => w._viewModel.GoBack());
        _messenger.Register<MainWindow, GoForwardRequestedMessage>(this, static (w, _) => w._viewModel.GoForward());
        _messenger.Register<MainWindow, GoHomeRequestedMessage>(this,
            static (w, _) => w.Navigate(w._viewModel.ActiveTab, HomeUrl(w._viewModel.ActiveTab)));
        _messenger.Register<MainWindow, ReloadRequestedMessage>(this, static (w, _) => w.MainWebView.Reload());
        // The keyword is escaped into a single path segment of the store's search URL.
        _messenger.Register<MainWindow, SearchRequestedMessage>(this,
            static (w, m) => w.Navigate(Tab.Store, StoreUrl("home/fsr/=/keyword/" + Uri.EscapeDataString(m.Keyword))));
        _messenger.Register<MainWindow, OpenCartRequestedMessage>(this,
            static (w, _) => w.Navigate(Tab.Store, StoreUrl("home/cart")));
        _messenger.Register<MainWindow, OpenUpdateWindowRequestedMessage>(this,
            static (_, _) => App.OpenUpdateWindow(false));

        // Switching between purchased and trial opens the library tab at the URL for that mode.
        _messenger.Register<MainWindow, LibraryModeSelectedMessage>(this,
            static (w, m) => w._viewModel.OpenLibraryMode(m.Purchased, LibraryUrl(m.Purchased)));
        // Filter and view-mode changes are posted to the library page instead of navigating.
        _messenger.Register<MainWindow, LibraryFilterChangedMessage>(this,
            static (w, m) => w.LibraryOutbound.Post(FilterBarBridge.SetFilters(m.Filter)));
        _messenger.Register<MainWindow, ViewModeSelectedMessage>(this,
            static (w, m) => w.LibraryOutbound.Post(ViewModeBridge.SetViewMode(m.ViewMode)));
        // The category buttons are visible while the filter button is pressed and collapsed
        // otherwise.
        _messenger.Register<MainWindow, FilterPopupToggleRequestedMessage>(this,
            static (w, _) => w.LibraryFilterBar.CategoryButtonGrid.Visibility =
                w._viewModel.LibraryFilterBar.IsFilterPressed ? Visibility.Visible : Visibility.Collapsed);
        _messenger.Register<MainWindow, LibraryRefetchRequestedMessage>(this, static (w, _) => w.MainWebView.Reload());
        _messenger.Register<MainWindow, LibraryHomeRequestedMessage>(this,
            static (w, _) => w.Navigate(Tab.Library, LibraryUrl(w._viewModel.LibraryFilterBar.IsPurchased)));
    }

    /// <summary>タブを初めて開く時の URL。</summary>
    private static string HomeUrl(Tab tab)
    {
        var http = AppSettingsService.Instance.Http;
        // Library and any other tab fall through to the purchased library URL.
        return tab switch
        {
            Tab.Store => http.WebDomain,
            Tab.Channel => http.ChannelDomain,
            Tab.Viewer => http.ViewerDomain,
            Tab.Preferences => ConstantValues.BaseUrl + "preferences",
            _ => LibraryUrl(true)
        };
    }

    /// <summary>
    /// The mode is a quoted string encoded with %22, e.g. library?mode=%22trial%22.
    /// </summary>
    private static string LibraryUrl(bool purchased)
        => ConstantValues.BaseUrl + "library?mode=%22" + (purchased ? "purchased" : "trial") + "%22";

    private static string StoreUrl(string path)
        => UriUtil.CombineUriToString(AppSettingsService.Instance.Http.WebDomain, path);

    /// <summary>タブを切り替えて WebView を遷移させる。</summary>
    private void Navigate(Tab tab, string url)
    {
        // The tab is set before the source changes, so the bars switch at once; SourceChanged may
        // set it again from the URL.
        SetActiveTab(tab);
        MainWebView.Source = new Uri(url);
    }

    /// <summary>タブを選び、ライブラリではフィルターバー、他では URL バーを出す。</summary>
    private void SetActiveTab(Tab tab)
    {
        _viewModel.ActiveTab = tab;
        var library = tab == Tab.Library;
        LibraryFilterBar.Visibility = library ? Visibility.Visible : Visibility.Collapsed;
        UrlBar.Visibility = library ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>表示言語の文言を各部品へ入れる。</summary>
    private void SetTexts()
    {
        // Each title-bar button's width is recalculated after its text changes.
        foreach (var (button, text) in new[]
                 {
                     (AppTitleBar.StoreButton, Properties.Resources.Store),
                     (AppTitleBar.LibraryButton, Properties.Resources.Library),
                     (AppTitleBar.ViewerButton, Properties.Resources.Viewer)
                 })
        {
            button.Content = text;
            button.CalculateButtonWidth();
        }

        UrlBar.SearchTextBox.PlaceHolderText = Properties.Resources.SearchEvnelin;
        LibraryFilterBar.LibrarySearchTextBox.PlaceHolderText = Properties.Resources.SearchWorks;
        LibraryFilterBar.BoughtTrialFilterButtonGrid.BoughtFilterButton.Content = Properties.Resources.Purchased;
        LibraryFilterBar.BoughtTrialFilterButtonGrid.TrialFilterButton.Content = Properties.Resources.Demo;
        foreach (var button in LibraryFilterBar.GetButtons())
        {
            button.Content = button.GetField().GetText();
        }
    }

    private void MainWindow_Activated(object sender, WindowActivatedEventArgs args)
    {
        ApplyActivationSetup();
    }

    /// <summary>アイコンを付け、初めて見える時に保存した大きさと位置(画面内にある時だけ)へ戻す。</summary>
    public void ApplyActivationSetup()
    {
        // Runs on every activation. The icon is set each time, but placement is restored only
        // once.
        AppWindow.SetIcon(ConstantValues.WindowIcon);

        // An activation before the window is visible leaves _setSize set, so the next visible
        // activation still restores the placement.
        if (!AppWindow.IsVisible || !_setSize)
        {
            return;
        }

        _setSize = false;

        var size = _mainWindowSizeService.GetWindowSize();
        // Saved placement is skipped when it is missing or when IsRestorable rejects it for the
        // current scale and title-bar height.
        if (size == null ||
            !WindowPlacementHelper.IsRestorable(size, Content.XamlRoot?.RasterizationScale ?? 1, AppTitleBar.Height))
        {
            return;
        }

        AppWindow.Resize(size.GetSize());
        AppWindow.Move(size.GetPoint());
        // Maximize is applied after resize and move, so the saved normal bounds become the bounds
        // the window returns to when restored.
        if (size.WindowState == OverlappedPresenterState.Maximized)
        {
            ((OverlappedPresenter)AppWindow.Presenter).Maximize();
        }
    }

    private void MainWindow_Changed(AppWindow sender, AppWindowChangedEventArgs args)
    {
        if (!args.DidSizeChange && !args.DidPositionChange)
        {
            return;
        }

        var state = ((OverlappedPresenter)sender.Presenter).State;
        var size = _mainWindowSizeService.GetWindowSize();
        // While maximized or minimized, the saved bounds are kept and only the state is updated,
        // so maximizing does not overwrite the stored size with the screen size.
        if (size == null || state == OverlappedPresenterState.Restored)
        {
            size = new Models.WindowSize
            {
                Width = sender.Size.Width,
                Height = sender.Size.Height,
                X = sender.Position.X,
                Y = sender.Position.Y
            };
        }

        size.WindowState = state;
        _mainWindowSizeService.Set(size);
    }

    /// <summary>閉じる操作ではタスクトレイへ隠す。</summary>
    private void MainWindow_Closing(AppWindow sender, AppWindowClosingEventArgs args)
    {
        if (_forceClose)
        {
            return;
        }

        // Cancelling keeps the window alive; Hide comes from the H.NotifyIcon window extensions.
        args.Cancel = true;
        this.Hide();
    }

    /// <summary>トレイへ隠さずに閉じる。</summary>
    public void ForceClose()
    {
        // The flag must be set before Close, or MainWindow_Closing would cancel it.
        _forceClose = true;
        Close();
    }

    private void AppTitleBar_OnLoaded(object? sender, RoutedEventArgs e)
    {
        // A missing login ID shows an empty name.
        AppTitleBar.AccountButton.SetUserName(new LoginIdService().Get() ?? "", AppTitleBar.XamlRoot.RasterizationScale);
        RefreshTitleBarRegions();
    }

    private void AppTitleBar_OnSizeChanged(object? sender, SizeChangedEventArgs e)
    {
        RefreshTitleBarRegions();
    }

    private async void MainWebView_OnLoaded(object sender, RoutedEventArgs e)
    {
        // This is an async void handler, so failures are caught and logged here rather than
        // escaping onto the UI context.
        try
        {
            await InitializeWebViewAsync();
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "Main: WebView を初期化できませんでした");
        }
    }

    private async Task InitializeWebViewAsync()
    {
        // An existing CoreWebView2 means setup has already run, so a later Loaded does nothing.
        if (MainWebView.CoreWebView2 != null)
        {
            return;
        }

        await MainWebView.EnsureCoreWebView2Async();
        var core = MainWebView.CoreWebView2;
        WebViewFactory.MapInnerHtml(core, WebViewKind.Main);
        // NewWindowInApp opens popup targets in this same WebView.
        WebViewFactory.AttachGuards(core, WebViewKind.Main, new WebViewRouting
        {
            NavigationAllowed = OnNavigationStarting,
            NewWindowInApp = url => core.Navigate(url),
            DownloadCanceled = OnDownloadCanceled,
            GetLanguageCode = () => _languageService.Get() ?? ""
        });
        core.SourceChanged += MainWebView_SourceChanged;
        // The bridge is attached before the first library page is opened below.
        WebViewFactory.AttachBridge(this, core, _bridgeDispatcher);

        // The library tab is the start page.
        _viewModel.OpenTab(Tab.Library, HomeUrl(Tab.Library));
    }

    /// <summary>
    /// 許可された遷移を、URL の書き換え(<see cref="UrlSucker"/>)とメインの振り分け
    /// (<see cref="NavigationPolicy.ClassifyMainNavigation"/>)に掛ける。
    /// </summary>
    private void OnNavigationStarting(CoreWebView2NavigationStartingEventArgs e)
    {
        // UrlSucker may rewrite the requested URL, using the current page and whether the viewer
        // tab is active.
        var url = _urlSucker.ReplaceUrl(e.Uri, MainWebView.CoreWebView2.Source, _viewModel.ActiveTab == Tab.Viewer);
        // The route also depends on whether the store tab is active, whether a history move is in
        // progress and whether the request is a redirect.
        var route = NavigationPolicy.ClassifyMainNavigation(url, _viewModel.ActiveTab == Tab.Store,
            _viewModel.IsMovingHistory, e.IsRedirected);
        // An unchanged in-app navigation proceeds. Everything else is cancelled and handled below,
        // including an in-app one whose URL was rewritten, which starts again with the new URL.
        if (route == MainRoute.InApp && url == e.Uri)
        {
            return;
        }

        e.Cancel = true;
        switch (route)
        {
            case MainRoute.InApp:
                MainWebView.CoreWebView2.Navigate(url);
                break;
            case MainRoute.Download:
                OpenWorkPage(url);
                break;
            case MainRoute.Trial:
                _ = DownloadTrialAsync(url);
                break;
            case MainRoute.Logout:
            case MainRoute.ForceLogout:
                Logout();
                break;
            case MainRoute.BlockLoginPage:
                Logger.Info("ログイン画面への遷移を止めました");
                break;
        }
    }

    /// <summary>止めた WebView2 のダウンロードを、ダウンロード・体験版の流れへ回す。</summary>
    private void OnDownloadCanceled(string url)
    {
        switch (NavigationPolicy.ClassifyMainDownload(url))
        {
            case MainRoute.Download:
                OpenWorkPage(url);
                break;
            case MainRoute.Trial:
                _ = DownloadTrialAsync(url);
                break;
            default:
                // Any other download is only logged, with its query and fragment removed.
                Logger.Warn($"WebView2 既定のダウンロードを止めました: {LogPolicy.RedactUrl(url)}");
                break;
        }
    }

    /// <summary>ストアのダウンロードのリンクは、ライブラリの作品のページ(ダウンロードのボタンがある)で開く。</summary>
    private void OpenWorkPage(string url)
    {
        // A URL that carries a work ID opens that work's purchased library page; otherwise the
        // library home opens.
        if (TrialDownload.WorkIdOf(url) is { } workId)
        {
            NavigateLibraryWorkPage(workId, false);
        }
        else
        {
            _viewModel.OpenTab(Tab.Library, HomeUrl(Tab.Library));
        }
    }

    /// <summary>体験版のリンクを確認窓に掛け、OK ならダウンロード列へ積んで体験版の一覧に残す。</summary>
    private async Task DownloadTrialAsync(string url)
    {
        // Callers start this without awaiting it, so every failure is caught and logged here.
        try
        {
            var trial = await TrialDownload.PrepareAsync(new Uri(url), ApiClients.Get<IProductDetailService>(),
                ApiClients.Get<ITrialFileSizeService>(), _languageService.GetLocale(), TimeProvider.System);
            // A null result from PrepareAsync is shown to the user as the generic error text.
            if (trial == null)
            {
                await _dialogs.ShowInfoAsync(BridgeText.Error);
                return;
            }

            var (work, download) = trial.Value;
            var task = DownloadWorkTask.ConvertMessage(download, await App.GetCategoryName(work.WorkType));
            task.Trial = true;
            // The work is stored only after the user accepts, so a cancelled dialog leaves no
            // trial entry.
            if (await ConfirmDownloadAsync(download, task))
            {
                WorkService.GetInstance().Upsert(work);
            }
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "体験版のダウンロードを始められませんでした");
        }
    }

    /// <summary>
    /// ダウンロード確認窓を出し、OK ならダウンロード列へ積む。
    /// 予想時間は回線速度の計測を待たずに出し、計測が終われば(窓が開いている間だけ)出し直す。
    /// </summary>
    private async Task<bool> ConfirmDownloadAsync(DownloadMessage download, DownloadWorkTask task)
    {
        var speed = ApiClients.Get<ICheckNetworkSpeedService>();
        var dialog = new DownloadConfirmDialog { XamlRoot = Content.XamlRoot };
        dialog.SetTitle(download.WorkName);
        dialog.SetContentFileSize(download.ContentsFileSize);
        // Free space is reported for both the library drive and the cache drive, each tagged with
        // its DirectoryType.
        dialog.SetFreeDiskSize(FreeSpace(_directories.GetLibrary(), DirectoryType.Library));
        dialog.SetFreeDiskSize(FreeSpace(_directories.GetCache(), DirectoryType.Cache));
        dialog.SetDownloadSize(download.ContentsFileSize);
        // Shows the last known speed right away.
        dialog.SetDownloadSpeed(speed.GetSpeed());
        // The refresh after the speed test runs on the UI context and is skipped once ClosedToken
        // is cancelled, so a late result does not touch a closed dialog.
        _ = speed.TrySpeedTest().ContinueWith(_ => dialog.SetDownloadSpeed(speed.GetSpeed()), dialog.ClosedToken,
            TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());

        if (await dialog.ShowAsync() != ContentDialogResult.Primary)
        {
            return false;
        }

        // Only the primary button queues the task; any other result returns false.
        App.AddDownloadTask(task);
        return true;
    }

    private static DiskFreeSpace FreeSpace(string directory, DirectoryType type)
    {
        // DriveInfo is given the root of the resolved path, e.g. D:\Library becomes D:\.
        var root = Path.GetPathRoot(Path.GetFullPath(directory))!;
        return new DiskFreeSpace
        {
            Drive = new Drive { DriveLetter = root, DirectoryType = type },
            FreeSpace = new DriveInfo(root).AvailableFreeSpace
        };
    }

    /// <summary>タブ・履歴・URL 欄・フィルターバーを今のページに合わせる。</summary>
    private void MainWebView_SourceChanged(CoreWebView2 sender, CoreWebView2SourceChangedEventArgs args)
    {
        var url = sender.Source;
        // A URL that maps to no tab keeps the current tab.
        if (_viewModel.GetTabFromUrl(url) is { } tab)
        {
            SetActiveTab(tab);
        }

        _viewModel.RecordNavigation(url);
        UrlBar.UrlBox.SetUriString(url);
        // On library URLs the search text in the filter bar is restored from the query.
        if (_viewModel.LibraryFilterBar.RestoreFromLibraryUrl(url) is { } query)
        {
            LibraryFilterBar.SetText(query);
        }
    }

    /// <summary>
    /// ライブラリのページにはユーザーの設定と起動時の登録を送り、ストアのページでは
    /// __EvneLin_SID を保存値へ書き戻す(<see cref="SidCookieSync"/>)。
    /// </summary>
    private async void MainWebView_OnNavigationCompleted(WebView2 sender, CoreWebView2NavigationCompletedEventArgs args)
    {
        try
        {
            var core = sender.CoreWebView2;
            // App UI pages that pass IsTrustedUi get the user and startup-registry state pushed to
            // them; all other pages go on to the cookie sync.
            if (WebMessageSourceGuard.IsTrustedUi(core.Source))
            {
                LibraryOutbound.Post(new UserBridge().GetUser());
                LibraryOutbound.Post(new StartupRegistryBridge().GetStartupRegistry());
                return;
            }

            var cookies = await core.CookieManager.GetCookiesAsync(AppSettingsService.Instance.Http.WebDomain);
            // Only a non-null result from GetSidToSave is written to the stored SID.
            var sid = SidCookieSync.GetSidToSave(cookies.Select(c => (c.Name, c.Value)), _sidService.Get());
            if (sid != null)
            {
                _sidService.Set(sid);
            }
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "Main: 遷移の後の処理に失敗しました");
        }
    }

    /// <summary>API が認証切れを返した。UI スレッドでログアウトする。</summary>
    private void OnUnauthorized()
    {
        // API callbacks may arrive off the UI thread; enqueueing runs Logout on the dispatcher.
        DispatcherQueue.TryEnqueue(Logout);
    }

    /// <summary>ログアウトを試してから保存した認証情報を消し、ログイン画面へ戻る。</summary>
    private async void Logout()
    {
        // Once logout has started, later calls on this window return at once.
        if (_loggingOut)
        {
            return;
        }

        _loggingOut = true;
        try
        {
            // SessionWipe gets the logout API call, the local session clear, a timeout and a
            // logger for API failures. App.Logout runs only if that step completes without
            // throwing.
            await SessionWipe.LogoutThenDeleteAsync(ApiClients.Get<ILogoutService>().Execute,
                new LoginSessionStore().Clear, SessionWipe.DefaultLogoutTimeout,
                e => Logger.Warn(e, "ログアウトの API に失敗しました"));
            App.Logout();
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "ログアウトに失敗しました");
        }
    }

    /// <summary>「Windows の起動時に開始」を切り替え、今の状態を返す。</summary>
    private void SetStartupRegistry(BridgeRequest request)
    {
        // Applies the page's Enabled flag, then posts the resulting state back to the page.
        new StartupRegistry().SetStartupCondition(request.GetData<StartupRegistryMessage>().Enabled);
        LibraryOutbound.Post(new StartupRegistryBridge().GetStartupRegistry());
    }

    /// <summary>確認の上で WebView のキャッシュを(ログインを保つためクッキー以外)消し、アプリを再起動する。</summary>
    private async Task ClearAllCacheAsync()
    {
        if (!await _dialogs.ConfirmAsync(BridgeText.AskIssuesCaused, Properties.Resources.AskClearAllCache))
        {
            return;
        }

        // Clears all profile data except cookies, which keeps the login session.
        await MainWebView.CoreWebView2.Profile.ClearBrowsingDataAsync(
            CoreWebView2BrowsingDataKinds.AllProfile & ~CoreWebView2BrowsingDataKinds.Cookies);
        await _dialogs.ShowInfoAsync(BridgeText.ClearAllCache);
        // The restart follows the info dialog, so the user sees the confirmation first.
        App.Restart();
    }

    public void NavigateLibraryWorkPage(string workId, bool trial)
    {
        // trial true opens the trial library mode; the work ID is added as a workId query
        // parameter.
        Navigate(Tab.Library, LibraryUrl(!trial) + "&workId=" + workId);
    }

    // ===== ILibraryWindowHost =====

    public void ApplyLanguage(string languageCode)
    {
        // The language is saved and the resource culture switched before SetTexts, so the texts
        // are read in the new language.
        _languageService.Set(languageCode);
        ResourceService.Current.ChangeCulture(languageCode);
        SetTexts();
    }

    /// <summary>タイトルバーの左右の余白を合わせ、ボタンの上だけクリックを通す。</summary>
    public void RefreshTitleBarRegions()
    {
        var scale = AppTitleBar.XamlRoot.RasterizationScale;
        // Insets are in physical pixels; dividing by the scale gives XAML units, e.g. 138 px at
        // scale 1.5 gives 92.
        AppTitleBar.LeftPaddingColumn.Width = new GridLength(AppWindow.TitleBar.LeftInset / scale);
        AppTitleBar.RightPaddingColumn.Width = new GridLength(AppWindow.TitleBar.RightInset / scale);
        // Only the rectangles returned by AdjustButtonSize pass clicks through; the rest of the
        // bar still drags the window.
        InputNonClientPointerSource.GetForWindowId(AppWindow.Id)
            .SetRegionRects(NonClientRegionKind.Passthrough, AppTitleBar.AdjustButtonSize(scale));
    }

    public void ShowSyncProgress()
    {
        BottomBar.DownloadProgressGrid.SetText(Properties.Resources.Synchronizing);
        BottomBar.DownloadProgressGrid.ActivateSpinner();
    }

    public void HideSyncProgress()
    {
        BottomBar.DownloadProgressGrid.ClearDownloadText();
        BottomBar.DownloadProgressGrid.DeactivateSpinner();
    }

    public void Navigate(string url)
    {
        // Unlike Navigate(Tab, string), this does not set the active tab. SourceChanged sets it
        // from the URL when the URL maps to one.
        MainWebView.Source = new Uri(url);
    }

    /// <summary>作品の「管理者として実行」と Locale Emulator のプロファイルに従ってゲームを起動する。</summary>
    public void StartGame(string exePath, string gameDirectory, string workId, string localEmulatorGuid)
    {
        // UseShellExecute is needed for the runas verb; an empty verb uses the default open
        // action.
        var startInfo = new ProcessStartInfo
        {
            FileName = exePath,
            WorkingDirectory = gameDirectory,
            UseShellExecute = true,
            Verb = _records.Find(workId)?.RunAsAdmin == true ? "runas" : ""
        };
        // With a profile GUID, the bundled executable under the install folder's Assets is
        // launched instead, with -runas, the GUID and the game path passed as separate arguments.
        if (!string.IsNullOrEmpty(localEmulatorGuid))
        {
            startInfo.FileName = Path.Combine(InstallPathService.GetInstalledDirectoryFullPath(),
                "Assets", "LocalEmulator", "LEProc.exe");
            startInfo.ArgumentList.Add("-runas");
            startInfo.ArgumentList.Add(localEmulatorGuid);
            startInfo.ArgumentList.Add(exePath);
        }

        // Exceptions from Process.Start, such as a declined elevation prompt, reach the caller.
        Process.Start(startInfo);
    }

    public async Task<GameExeSelection> SelectGameExeAsync(IReadOnlyList<string> exeFiles)
    {
        var dialog = new GameExeSelectionDialog(exeFiles.ToList()) { XamlRoot = Content.XamlRoot };
        // Cancelling, or closing with no selected path, returns null.
        if (await dialog.ShowAsync() != ContentDialogResult.Primary || dialog.selectedPath == null)
        {
            return null!;
        }

        return new GameExeSelection(dialog.selectedPath, dialog.checkedLinkExe);
    }

    public Task ShowDownloadConfirmAsync(DownloadMessage download, string categoryName)
    {
        // Library-page downloads use the same confirm-and-queue path as trials, without the trial
        // flag and without storing a work record.
        return ConfirmDownloadAsync(download, DownloadWorkTask.ConvertMessage(download, categoryName));
    }
}
