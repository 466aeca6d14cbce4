/*
 * Starts the desktop app and owns its windows and its download machinery. The constructor first
 * looks for an already running instance; if one exists it asks that process to come forward and
 * exits, leaving the database and download parts unbuilt. Otherwise it layers the JSON
 * configuration, registers allowed hosts, points WebView2 at the app data folder, records whether
 * a sid exists, migrates legacy directories, builds the download pipeline and starts the
 * named-pipe server. OnLaunched then checks for updates and login state and opens either the main
 * or the login window; any failure there ends in an error box and exit code 1. Download calls from
 * the UI are forwarded to the pipeline, and its notices come back to the bottom bar through the UI
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Disposables;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls.Primitives;
using NLog;
using GarsaTec.Components;
using GarsaTec.Components.Library;
using GarsaTec.Components.Library.Download;
using GarsaTec.Constants;
using GarsaTec.Models;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Models.LiteDB;
using GarsaTec.Models.Messages;
using GarsaTec.Bridges;
using GarsaTec.Services;
using GarsaTec.Services.Api;
using GarsaTec.Services.App;
using GarsaTec.Services.Analytics;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.MultiLanguage;
using GarsaTec.Services.Db;
using GarsaTec.Services.Download;
using GarsaTec.Services.Extract;
using GarsaTec.Services.Http;
using GarsaTec.Services.Kvs;
using GarsaTec.Services.Update;
using GarsaTec.Services.WebView;
using Microsoft.UI.Dispatching;
using Microsoft.Windows.AppLifecycle;
using GarsaTec.Utilities;
using static GarsaTec.Utilities.DownloadProgress;
using H.NotifyIcon;
using WinRT.Interop;

namespace GarsaTec;

/// <summary>
///     Provides application-specific behavior to supplement the default Application class.
/// </summary>
public partial class App : Application
{
    /// <summary>
    /// Static, so the static exception handlers can write through the same logger.
    /// </summary>
    private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Captured while the constructor runs, so it is the queue of the thread that builds App; the
    /// pipeline scheduler and cross-process activation post their work back through it.
    /// </summary>
    private readonly DispatcherQueue _dispatcherQueue =
        DispatcherQueue.GetForCurrentThread();

    // ダウンロードパイプラインの状態・進捗・通知の購読。
    private readonly SerialDisposable _downloadPipelineSubscriptions = new();
    /// <summary>
    /// Its token is handed to the pipe server in the constructor; within this class only the
    /// launch-failure exit cancels it.
    /// </summary>
    private CancellationTokenSource _pipeServerCancellation = new();
    internal GarsaTec.Services.Analytics.IFirebaseAnalyticsService? _firebaseAnalytics;
    /// <summary>
    /// Set once in the constructor; LaunchAsync queries login status only when it is true.
    /// </summary>
    private bool _hasSid;
    /// <summary>
    /// A null window field means "not open"; the Deactivate methods clear these fields without
    /// closing the window, so the next open builds a fresh one.
    /// </summary>
    private Window? _downloadWindow;
    private Window? _loginWindow;
    private Window? _mainWindow;
    /// <summary>
    /// These two stay null in an instance that exits as a duplicate; code reaches them through
    /// ProductRecords and Pipeline, which throw in that case.
    /// </summary>
    private ProductAdditionalInfoService? _productAdditionalInfoServiceOrNull;
    private DownloadPipeline? _downloadPipelineOrNull;
    private UpdateService _updateService = new();
    /// <summary>
    /// Null until CheckUpdate finishes; read later for the bottom-bar badge and by the update
    /// window.
    /// </summary>
    private UpdateVersionInfo? _updateVersionInfo;
    private Window? _updateWindow;
    /// <summary>
    /// Filled lazily by SetWorkTypeDictionary; a null result leaves it null, so the next call
    /// fetches again.
    /// </summary>
    private Dictionary<string, string>? _workTypeDictionary;
    /// <summary>
    /// Taken from the main window when it opens and cleared on logout, so progress that arrives
    /// with no main window is dropped by the null-conditional calls.
    /// </summary>
    private BottomBar? _bottomBar;

    private readonly LanguageService _languageService = new();
    private readonly CacheDirectoryService _cacheDirectoryService = new();
    private readonly LibraryDirectoryService _libraryDirectoryService = new();
    private readonly SidService _sidService = new();

    /// <summary>
    ///     Initializes the singleton application object.  This is the first line of authored code
    ///     executed, and as such is the logical equivalent of main() or WinMain().
    /// </summary>
    public App()
    {
        // Logging is configured before the duplicate check so that check is logged too.
        LogPolicy.Apply(isDebug: false);
        Logger.Debug($"App start");
        var duplicated = CheckProcessDuplicated();
        Logger.Debug($"Duplicated: {duplicated}");
        // Returning early skips every step below, including the exception handlers and the
        // pipeline, and ActivatePreviousProcess ends the process.
        if (duplicated)
        {
            Logger.Debug($"ActivatePreviousProcess");
            ActivatePreviousProcess();
            return;
        }

        InitializeComponent();
        UnhandledException += App_UnhandledException;
        TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

        var environmentName = AppEnvironment.Name;
        // Later files override keys from earlier ones; for an environment named "Staging",
        // appsettings.Staging.local.json wins over appsettings.Staging.json, which wins over
        // appsettings.json. All three are optional and reload on change.
        var configurationBuilder = new ConfigurationBuilder()
            .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
            .AddJsonFile("appsettings.json", true, true);
        if (environmentName != null)
            configurationBuilder
                .AddJsonFile($"appsettings.{environmentName}.json", true, true)
                .AddJsonFile($"appsettings.{environmentName}.local.json", true, true);

        // E2E 用の appsettings が指定されていれば接続先を上書きする。
        // 指定が無い通常の運用では何もしない。
        var e2eSettingsPath = E2EOverrides.AppSettingsPath;
        if (e2eSettingsPath != null)
        {
            // Added last so it overrides every other file; because it is not optional, a missing
            // file makes Build throw out of the constructor.
            configurationBuilder.AddJsonFile(e2eSettingsPath, optional: false);
            Logger.Warn("E2E 用の appsettings で接続先を上書きしました");
        }

        // The binder can return null when nothing binds, which is why the following reads use
        // null-conditional access.
        AppSettingsService.Instance =
            configurationBuilder.Build().Get<AppSettingsService>();

        // The configured Vite flag is rewritten according to whether this is a debug build.
        if (AppSettingsService.Instance?.Vite != null)
            AppSettingsService.Instance.Vite.UseVite =
                BuildConfigPolicy.ResolveUseVite(AppSettingsService.Instance.Vite.UseVite, BuildConfigPolicy.IsDebugBuild);

        if (AppSettingsService.Instance?.Http is { } httpSettings)
        {
            UriUtil.AddAllowedEvnelinHosts([httpSettings.LoginDomain, httpSettings.ApiDomain, httpSettings.ProductWebDomain, httpSettings.WebDomain, httpSettings.ChannelDomain, httpSettings.ViewerDomain, httpSettings.DownloadDomain, httpSettings.TrialDomain, httpSettings.CustomerDomain]);
            UriUtil.AddAllowedExternalLoginHosts(httpSettings.ExternalLoginHosts);
        }

        if (E2EOverrides.TrustedCertificateHash != null)
            Logger.Warn("E2E 用のスタブの証明書を受け入れます");

        // リモートデバッグ用の環境変数はプロセスから取り除く。
        foreach (var removed in WebViewDebugEnvironment.RemoveFromProcess())
            Logger.Warn($"Release ではリモートデバッグを許可しないため環境変数 {removed} を無視します");

        // WebView2 のユーザーデータをアプリのデータディレクトリへ置く。
        var profilePath = InstallPathService.GetApplicationDataDirectoryPath();
        // The variable must be set before any WebView2 environment is created, because WebView2
        // reads it at that point; CreateDirectory does nothing if the folder already exists.
        Directory.CreateDirectory(profilePath);
        Environment.SetEnvironmentVariable("WEBVIEW2_USER_DATA_FOLDER", profilePath);

        WebViewFactory.ApplyBrowserArguments();

        _firebaseAnalytics = ApiClients.Get<GarsaTec.Services.Analytics.IFirebaseAnalyticsService>();

        // The sid value itself is not kept; only whether it is non-empty decides the startup path.
        _sidService.TryGetWithRetry(out var sid, 3, 500);
        _hasSid = !string.IsNullOrEmpty(sid);

        // 旧既定の向き先に残っているデータを、書き込める時だけ新しい既定へ引き継ぐ。
        MigrateLegacyDefaultDirectories();

        // Must be assigned before CreateDownloadPipeline, which reads ProductRecords and would
        // otherwise throw.
        _productAdditionalInfoServiceOrNull = ProductAdditionalInfoService.GetInstance();
        _downloadPipelineOrNull = CreateDownloadPipeline();

        // Not awaited: the server runs in the background until the token is cancelled.
        PipeService.CreatePipeServerAsync(ConstantValues.ProcessPipeName, _pipeServerCancellation.Token);

        Thread.Sleep(500);

        // Registered last, so a duplicate instance never flushes settings or logs a close event on
        // exit.
        AppDomain.CurrentDomain.ProcessExit += OnProcessExit;
    }

    /// <summary>
    /// 多重起動で終了するインスタンスでは作られていない。
    /// </summary>
    private ProductAdditionalInfoService ProductRecords =>
        _productAdditionalInfoServiceOrNull ?? throw NotInitialized();

    private DownloadPipeline Pipeline => _downloadPipelineOrNull ?? throw NotInitialized();

    /// <summary>
    /// Returns rather than throws so the properties above can use it in a throw expression.
    /// </summary>
    private static InvalidOperationException NotInitialized()
    {
        return new InvalidOperationException(
            "多重起動で終了するインスタンスのため、DB とダウンロードの部品を作っていません");
    }

    /// <summary>
    /// ダウンロードの部品を組み立て、状態・進捗・通知を購読する。
    /// UI への受け渡しは <see cref="GarsaTec.Utilities.PostingScheduler"/> で UI スレッドへ積む。
    /// </summary>
    private DownloadPipeline CreateDownloadPipeline()
    {
        // Disposing the old subscriptions first means the old pipeline's disposal cannot push
        // notices into these handlers; on the first call both fields are empty and nothing
        // happens.
        _downloadPipelineSubscriptions.Disposable = null;
        _downloadPipelineOrNull?.Dispose();

        // Each scheduled action is posted with TryEnqueue, whose false result is ignored, so work
        // is dropped once the queue stops accepting it. The directory lambdas read the settings on
        // every call, so later setting changes are picked up.
        var dependencies = new DownloadPipelineDependencies
        {
            UiScheduler = new PostingScheduler(action =>
                _dispatcherQueue.TryEnqueue(() => action())),
            CreateDownloader = cookie => new FileDownloader(cookie),
            GetDownloadService = ApiClients.Get<IDownloadService>,
            ZipExtractor = AppServices.Get<UnzipService>(),
            RarExtractor = AppServices.Get<UnrarService>(),
            RecordStore = ProductRecords,
            GetCacheDirectory = () => _cacheDirectoryService.Get(),
            GetLibraryDirectory = () => _libraryDirectoryService.Get(),
            TimeProvider = AppServices.Get<TimeProvider>(),
            Analytics = _firebaseAnalytics
        };
        var pipeline = new DownloadPipeline(dependencies);

        // Held in the serial disposable so a rebuild or final disposal releases all three
        // subscriptions together.
        _downloadPipelineSubscriptions.Disposable = new CompositeDisposable
        {
            pipeline.State.Subscribe(state => Logger.Debug($"DownloadPipeline: {state.Stage}")),
            pipeline.Progress.Subscribe(OnDownloadProgress),
            pipeline.Notices.Subscribe(OnDownloadPipelineNotice)
        };

        return pipeline;
    }

    public bool CheckTaskAlreadyAdded(string workId)
    {
        return Pipeline.CheckTaskAlreadyAdded(workId);
    }

    public bool HasActiveDownloadTask()
    {
        return Pipeline.HasActiveDownloadTask();
    }

    public void AddDownloadTask(DownloadWorkTask downloadWorkTask)
    {
        Logger.Debug("AddDownloadTask");
        // The work number is passed to ClearDuplicatedTask before anything else, and the download
        // window is opened or reused before the task enters the queue.
        ClearDuplicatedTask(downloadWorkTask.DownloadWork.WorkNumber);
        OpenDownloadWindow();
        Pipeline.Enqueue(downloadWorkTask);
    }

    public void ClearTask(string workId)
    {
        Pipeline.ClearTask(workId);
    }

    public void ClearDuplicatedTask(string workId)
    {
        Pipeline.ClearDuplicatedTask(workId);
    }

    public void RetryTask(string workId)
    {
        Pipeline.RetryTask(workId);
    }

    public void ClearAllDownloadedTask()
    {
        Pipeline.ClearAllDownloadedTask();
    }

    public void Pause()
    {
        Pipeline.Pause();
    }

    public void Resume()
    {
        Pipeline.Resume();
    }

    public string GetDestinationPath(string workType, string makerName, string workName, string workId)
    {
        return Pipeline.GetDestinationPath(workType, makerName, workName, workId);
    }

    private void OnDownloadProgress(DownloadProgressReport report)
    {
        // Each report is shown as Downloading and re-activates the spinner; with no bottom bar
        // both calls do nothing.
        _bottomBar?.DownloadProgressGrid.SetDownloadText(
            report.Text,
            ProgressEnum.Downloading,
            report.Percent);
        _bottomBar?.DownloadProgressGrid.ActivateSpinner();
    }

    private void OnDownloadPipelineNotice(DownloadPipelineNotice notice)
    {
        // Notice types not matched below are ignored; AllTasksFinished raises the main window only
        // when one exists.
        switch (notice)
        {
            case DownloadPipelineNotice.DownloadText text:
                _bottomBar?.DownloadProgressGrid.SetDownloadText(
                    text.Text,
                    text.Kind == DownloadProgressKind.Pause
                        ? ProgressEnum.Pause
                        : ProgressEnum.Downloading,
                    text.Percent);
                break;
            case DownloadPipelineNotice.DownloadTextCleared:
                _bottomBar?.DownloadProgressGrid.ClearDownloadText();
                break;
            case DownloadPipelineNotice.SpinnerStopped:
                _bottomBar?.DownloadProgressGrid.DeactivateSpinner();
                break;
            case DownloadPipelineNotice.AllTasksFinished:
                if (_mainWindow != null)
                    WakeUpWindow.Show(WindowNative.GetWindowHandle(_mainWindow));
                break;
            case DownloadPipelineNotice.WorkExtracted extracted:
                OnWorkExtracted(extracted.Work);
                break;
            case DownloadPipelineNotice.WorkCompleted completed:
                OnWorkCompleted(completed.Work);
                break;
        }
    }

    /// <summary>
    /// 解凍済みの作品の追加情報を読み直し、ライブラリへブリッジで送る。
    /// </summary>
    private void OnWorkExtracted(DownloadWorkTask downloadWorkTask)
    {
        // Nothing is posted when no record is found or when no MainWindow is open.
        var info = ProductRecords.GetReloaded(downloadWorkTask.DownloadWork.WorkNumber);
        if (info == null) return;

        (_mainWindow as MainWindow)?.LibraryOutbound.Post(AdditionalInfoBridge.GetBridgeMessage(info));
    }

    private void OnWorkCompleted(DownloadWorkTask downloadWorkTask)
    {
        // A new flyout is created for each completed work; its button navigates the main window to
        // that work, trial flag included, and then hides the flyout.
        var flyout = new DownloadCompleteFlyout();
        flyout.SetTitle(downloadWorkTask.DownloadWork.WorkName);
        flyout.OpenLibraryButtonClicked += (o, args) =>
        {
            SetMainWindowWorkDetail(downloadWorkTask.DownloadWork.WorkNumber, downloadWorkTask.Trial);
            flyout.Hide();
        };
        flyout.ShowAt(_bottomBar?.DownloadProgressGrid);
    }

    public async Task<string> GetCategoryName(string workType)
    {
        await SetWorkTypeDictionary();
        // Falls back to the raw type string; for example, a type "ABC" that is missing from the
        // dictionary is returned as "ABC".
        return _workTypeDictionary != null && _workTypeDictionary.ContainsKey(workType)
            ? _workTypeDictionary[workType]
            : workType;
    }

    private async Task SetWorkTypeDictionary()
    {
        _workTypeDictionary ??= await WorkTypesApi.GetWorkTypeDictionary();
    }

    /// <summary>
    /// A plain Win32 message box is used on the failure path, where the XAML windows have just been
    /// closed.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern int MessageBoxW(IntPtr hWnd, string lpText, string lpCaption, uint uType);

    /// <summary>
    /// 起動失敗の窓を前面に出すため、MB_ICONERROR に MB_SETFOREGROUND と MB_TOPMOST も付ける。
    /// </summary>
    private const uint MB_ICONERROR = 0x00000010;
    private const uint MB_SETFOREGROUND = 0x00010000;
    private const uint MB_TOPMOST = 0x00040000;

    /// <summary>
    /// 起動に失敗した時の出口。ログを書き出し、ここまで開けた画面を閉じ、
    /// 文言のある窓を出してから終了コード 1 でプロセスを終える。
    /// </summary>
    private void ExitAfterLaunchFailure()
    {
        try
        {
            // The flush waits at most 5 seconds; a failure is only logged so that the exit still
            // proceeds.
            LogManager.Flush(TimeSpan.FromSeconds(5));
        }
        catch (Exception e)
        {
            Logger.Warn(e, "ログを書き出せませんでした");
        }

        try
        {
            // With explicit shutdown, closing the last window does not end the dispatcher before
            // the message box is shown; the finally block guarantees exit code 1 even if closing
            // or the box throws.
            DispatcherShutdownMode = DispatcherShutdownMode.OnExplicitShutdown;
            CloseLaunchedWindows();
            _pipeServerCancellation.Cancel();
            // A zero owner handle is used because the app's windows were closed just before.
            MessageBoxW(IntPtr.Zero, LaunchFailureMessage(), "EvneLin Nest",
                MB_ICONERROR | MB_SETFOREGROUND | MB_TOPMOST);
        }
        finally
        {
            Environment.Exit(1);
        }
    }

    /// <summary>
    /// 起動の途中で開いた画面を閉じる。
    /// ここでの失敗は元の失敗を霞ませるため、閉じることだけを試みてログへ残す。
    /// </summary>
    private void CloseLaunchedWindows()
    {
        try
        {
            (_mainWindow as MainWindow)?.ForceClose();
        }
        catch (Exception e)
        {
            Logger.Warn(e, "起動の途中で開いたメイン画面を閉じられませんでした");
        }

        // Cleared even when closing failed, so no later code uses a half-closed window.
        _mainWindow = null;

        try
        {
            _loginWindow?.Close();
        }
        catch (Exception e)
        {
            Logger.Warn(e, "起動の途中で開いたログイン画面を閉じられませんでした");
        }

        _loginWindow = null;
    }

    private string LaunchFailureMessage()
    {
        // Both the E2E data directory variable, which may be unset, and the roaming AppData path
        // are passed; LaunchFailure.LogDirectory picks the folder to show.
        var directory = LaunchFailure.LogDirectory(
            Environment.GetEnvironmentVariable("NEST_E2E_DATA_DIR"),
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));

        // 設定言語で文言を読む。読めない場合は日本語と英語を並べた固定の文言へ戻す。
        string? message = null;
        try
        {
            // If changing culture or reading the resource throws, message stays null and
            // BuildMessage receives null.
            ResourceService.Current.ChangeCulture(_languageService.Get());
            message = Properties.Resources.LaunchFailed;
        }
        catch (Exception e)
        {
            Logger.Warn(e, "起動の失敗の文言を読めないため、日本語と英語の固定の文言を出します");
        }

        return LaunchFailure.BuildMessage(message, directory);
    }

    private async Task<bool> CheckUpdate()
    {
        // The result is stored whether or not an update exists; an exception here propagates to
        // the launch-failure exit.
        var updateVersionInfo = await _updateService.CheckUpdate();
        _updateVersionInfo = updateVersionInfo;
        if (!updateVersionInfo.HasUpdate) return false;

        return true;
    }

    /// <summary>
    /// 旧既定の向き先に残っているデータを、書き込める時だけ新しい既定へ引き継ぐ。
    /// </summary>
    private void MigrateLegacyDefaultDirectories()
    {
        // A single try covers both steps, so an exception in the cache step skips the library step
        // as well.
        try
        {
            // When the setting cannot be read, or the resolver returns null, the stored path is
            // left unchanged.
            if (_cacheDirectoryService.TryGet(out var cacheValue))
            {
                var newPath = LegacyDirectoryMigration.ResolveCacheDirectory(cacheValue,
                    CacheDirectoryService.LegacyDefaultPath, CacheDirectoryService.DefaultPath);
                if (newPath != null)
                {
                    // The directory is created before the new path is saved, so the stored setting
                    // never points at a missing folder.
                    CreateDirectory.create(newPath);
                    _cacheDirectoryService.Set(newPath);
                    Logger.Info($"ダウンロードキャッシュの既定パスを移行しました: {cacheValue} -> {newPath}");
                }
            }

            if (_libraryDirectoryService.TryGet(out var libraryValue))
            {
                var newPath = LegacyDirectoryMigration.ResolveLibraryDirectory(libraryValue,
                    LibraryDirectoryService.LegacyDefaultPath, LibraryDirectoryService.DefaultPath,
                    LegacyDirectoryMigration.HasEntries, LegacyDirectoryMigration.IsWritable);
                if (newPath != null)
                {
                    CreateDirectory.create(newPath);
                    _libraryDirectoryService.Set(newPath);
                    Logger.Info($"ライブラリの既定パスを移行しました: {libraryValue} -> {newPath}");
                }
                else if (LegacyDirectoryMigration.IsSamePath(libraryValue,
                             LibraryDirectoryService.LegacyDefaultPath))
                {
                    Logger.Info($"旧既定のライブラリにデータがあり書き込めるため、パスを保持します: {libraryValue}");
                }
            }
        }
        catch (Exception e)
        {
            Logger.Warn(e, "キャッシュ / ライブラリの既定パス移行に失敗しました");
        }
    }

    private async Task<PurchaseListStatus> CheckLoginStatus()
    {
        // Fetches the first page of the purchase list in the current locale; only its status is
        // used.
        return (await ApiClients.Get<IPurchaseListService>()
            .Execute(_languageService.GetLocale(), 1))
            .Status;
    }

    private void OpenLoginWindow()
    {
        // Each call builds a new login window and overwrites the field.
        _loginWindow = new LoginWindow();
        _loginWindow.AppWindow.Resize(new Windows.Graphics.SizeInt32(940, 900));
        WindowPresenter.Open(_loginWindow);
    }

    public void OpenMainWindow()
    {
        // Does nothing if a main window already exists. The update badge appears only if update
        // info was already fetched.
        if (_mainWindow == null)
        {
            _mainWindow = new MainWindow();
            WindowPresenter.Open(_mainWindow);
            _bottomBar = (_mainWindow as MainWindow)?.BottomBar;
            if (_updateVersionInfo?.HasUpdate ?? false) _bottomBar!.ShowInformationBadge();
        }
    }

    /// <summary>
    /// メインウィンドウが作成済みなら再表示し、未作成なら生成する。
    /// </summary>
    public void ShowMainWindow()
    {
        if (_mainWindow == null)
        {
            OpenMainWindow();
            return;
        }

        WindowPresenter.ShowAgain(_mainWindow);
    }

    /// <summary>
    /// 別プロセスから来た前面表示の要求を、UI スレッド上で処理する。
    /// メインがあればメインを、ログインがあればログインを前へ出し、どちらも無ければ何もしない。
    /// </summary>
    public void RequestActivationFromAnotherProcess()
    {
        // Runs on the UI thread; exceptions are caught inside the queued action and logged. The
        // login window is reopened with Open rather than ShowAgain.
        _dispatcherQueue.TryEnqueue(() =>
        {
            try
            {
                var target = ActivationRequestPolicy.Decide(_mainWindow != null, _loginWindow != null);
                switch (target)
                {
                    case ActivationTarget.MainWindow:
                        WindowPresenter.ShowAgain(_mainWindow!);
                        break;
                    case ActivationTarget.LoginWindow:
                        WindowPresenter.Open(_loginWindow!);
                        break;
                    case ActivationTarget.None:
                        break;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "多重起動の通知で画面を前に出せませんでした");
            }
        });
    }

    public void OpenDownloadWindow()
    {
        // Reused until DeactivateDownloadWindow or CloseDownloadWindow clears the field.
        _downloadWindow ??= new DownloadWindow();
        WindowPresenter.Open(_downloadWindow);
    }

    public void BringDownloadWindowToForeground()
    {
        if (_downloadWindow != null) WakeUpWindow.Show(WindowNative.GetWindowHandle(_downloadWindow));
    }

    public void OpenUpdateWindow(bool autoStart = true)
    {
        // A readable but null setting gets the default path written and created; an unreadable
        // setting is left alone.
        if (_cacheDirectoryService.TryGet(out var cacheDirectory))
        {
            if (cacheDirectory == null)
            {
                _cacheDirectoryService.Set(CacheDirectoryService.DefaultPath);
                CreateDirectory.create(CacheDirectoryService.DefaultPath);
            }
        }
        else
        {
            // 読み込めなかった場合は既定値を書き込まない。
            Logger.Warn("cacheDirectory を読み込めなかったため、既定値の設定をスキップしました");
        }

        // The window keeps the autoStart value from the call that created it; later calls reuse it
        // and ignore their own argument.
        _updateWindow ??= new UpdateWindow(_updateVersionInfo, autoStart);
        WindowPresenter.Open(_updateWindow);
    }

    public void DeactivateUpdateWindow()
    {
        // Forgets the window without closing it.
        if (_updateWindow != null) _updateWindow = null;
    }

    public void DeactivateDownloadWindow()
    {
        if (_downloadWindow != null) _downloadWindow = null;
    }

    public void CloseDownloadWindow()
    {
        if (_downloadWindow != null)
        {
            _downloadWindow.Close();
            _downloadWindow = null;
        }
    }

    public void Login()
    {
        // The main window opens before the login window closes; the login field itself is not
        // cleared here.
        _firebaseAnalytics?.LogEvent("user_logged_in");
        OpenMainWindow();
        _loginWindow!.Close();
    }

    public void Logout()
    {
        _firebaseAnalytics?.LogEvent("user_logged_out");
        // The login window opens first, then the main window is force-closed, and the bottom bar
        // is cleared so notices stop reaching it.
        OpenLoginWindow();
        (_mainWindow as MainWindow)!.ForceClose();
        _mainWindow = null;
        _bottomBar = null;
    }

    public void Restart()
    {
        // 遅延保存中の設定を、新しいプロセスが始まる前に確定する。
        SettingsStore.FlushDeferredSaves();
        AppInstance.Restart("");
    }

    public void SetMainWindowWorkDetail(string workId, bool trial)
    {
        (_mainWindow as MainWindow)?.NavigateLibraryWorkPage(workId, trial);
    }

    /// <summary>
    /// 未処理の例外をログへ残して処理済みにする。
    /// </summary>
    private static void App_UnhandledException(object sender, Microsoft.UI.Xaml.UnhandledExceptionEventArgs e)
    {
        // Marking the exception handled keeps the app running after it is logged.
        Logger.Error(e.Exception, $"Unhandled exception");
        e.Handled = true;
    }

    /// <summary>
    /// 監視されなかったタスク例外のハンドラー。
    /// </summary>
    private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
    {
        Logger.Error(e.Exception, $"Unobserved task exception");
        // Marking the exception observed stops it from being rethrown later.
        e.SetObserved();
    }

    private IReadOnlyList<DownloadWorkTask> GetDownloadTasks()
    {
        return Pipeline.Tasks;
    }

    /// <summary>
    /// ダウンロード一覧の画面へ、パイプラインの通知・キュー・付加情報の読み口を渡す。
    /// </summary>
    internal ViewModels.DownloadWindowDependencies CreateDownloadWindowDependencies()
    {
        // ProductRecords.GetAll is bound to the current instance here; in a duplicate instance
        // these property reads throw.
        return new ViewModels.DownloadWindowDependencies
        {
            Notices = Pipeline.Notices,
            GetTasks = GetDownloadTasks,
            GetProductRecords = ProductRecords.GetAll
        };
    }

    private void OnProcessExit(object? sender, EventArgs e)
    {
        // 遅延保存中の設定を、プロセス終了前に確定する。
        SettingsStore.FlushDeferredSaves();

        // Runs only in instances that registered the handler in the constructor.
        _firebaseAnalytics?.LogEvent("app_closed");

        // アプリケーションをすぐに閉じてしまうと送信完了前に終了してしまうため、送信完了まで少し待機させる
        Thread.Sleep(500);
    }

    protected override async void OnLaunched(LaunchActivatedEventArgs args)
    {
        // OnLaunched is async void, so every failure of the launch sequence is caught here and
        // sent to the exit path.
        try
        {
            await LaunchAsync();
        }
        catch (Exception e)
        {
            Logger.Error(e, "起動の処理に失敗しました");
            ExitAfterLaunchFailure();
        }
    }

    private async Task LaunchAsync()
    {
        // Read once and checked at two points: at the start and after the first window opens.
        var launchFailurePoint = E2EOverrides.LaunchFailurePoint;
        E2EOverrides.ThrowIfLaunchFailureInjected(launchFailurePoint, LaunchFailurePoint.Start);

        // When no environment name is set, the event reports "Production".
        _firebaseAnalytics?.LogEvent("app_started", new Dictionary<string, object>
        {
            { "version", VersionService.Get() },
            { "environment", AppEnvironment.Name ?? "Production" }
        });

        // The update check runs before the login check; both are awaited in order, and without a
        // sid no status request is made.
        var hasUpdate = await CheckUpdate();

        PurchaseListStatus? loginStatus;
        if (_hasSid)
            loginStatus = await CheckLoginStatus();
        else
            loginStatus = null;

        // StartupWindowPolicy.Decide chooses main or login from the sid flag and the status;
        // HasUpdate is set on the chosen window after it opens.
        if (StartupWindowPolicy.Decide(_hasSid, loginStatus) == StartupWindow.Main)
        {
            OpenMainWindow();
            (_mainWindow as MainWindow)!.HasUpdate = hasUpdate;
            // Failing after a window is open exercises CloseLaunchedWindows on the exit path.
            E2EOverrides.ThrowIfLaunchFailureInjected(launchFailurePoint, LaunchFailurePoint.AfterWindow);
        }
        else
        {
            OpenLoginWindow();
            (_loginWindow as LoginWindow)!.HasUpdate = hasUpdate;
            E2EOverrides.ThrowIfLaunchFailureInjected(launchFailurePoint, LaunchFailurePoint.AfterWindow);
        }
    }

    /// <summary>
    /// プロセス多重起動判定
    /// </summary>
    /// <returns></returns>
    private bool CheckProcessDuplicated()
    {
        // ActivatePreviousProcess repeats the same lookup to get the process object.
        return WakeUpWindow.GetPreviousProcess() != null;
    }

    private void ActivatePreviousProcess()
    {
        var prevProcess = WakeUpWindow.GetPreviousProcess();

        // 最小化中なら既存プロセスのメインウィンドウを Restore し、
        // そうでなければパイプで既存プロセスへ前面表示を依頼してから Show する。
        if (WakeUpWindow.CheckIconic(prevProcess.MainWindowHandle))
        {
            Logger.Debug($"Iconic-Restore");
            WakeUpWindow.Restore(prevProcess.MainWindowHandle);
        }
        else
        {
            Logger.Debug($"NonIconic-Show");
            // The async pipe client runs on the thread pool, and Wait blocks this thread until the
            // message is sent and the window shown.
            Task.Run(async () =>
            {
                await PipeService.CreateClientAsync(ConstantValues.ProcessPipeName, ConstantValues.ProcessActivateString);
                WakeUpWindow.Show(prevProcess.MainWindowHandle);
            }).Wait();
        }

        // Ends this duplicate instance after the earlier process has been brought forward.
        Current.Exit();
    }
}
