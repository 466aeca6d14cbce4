/*
 * Hosts the update screen, a WebView page that drives an installer download and launch through a
 * view model. Orders sent by the page reach the bridge dispatcher, which calls view-model methods
 * by order name. The view model answers over a private WeakReferenceMessenger. The handlers
 * registered here pass those answers to the page through the outbound bridge, show a retry dialog,
 * or start the installer. The view model hears that the WebView is ready only after CoreWebView2
 * exists and the bridge is attached. Closing the window closes the view model and notifies the
 * App.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using GarsaTec.Bridges;
using GarsaTec.Bridges.Dispatch;
using GarsaTec.Components;
using GarsaTec.Constants;
using GarsaTec.Models;
using GarsaTec.Properties;
using GarsaTec.Services.App;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Bridge;
using GarsaTec.Services.WebView;
using GarsaTec.Utilities;
using GarsaTec.ViewModels;
using GarsaTec.ViewModels.Messages;
using Windows.Foundation;
using WinRT.Interop;

namespace GarsaTec;

/// <summary>
/// アップデートウィンドウ
/// </summary>
public partial class UpdateWindow : Window, IActivationSetup
{
    /// <summary>ロガー</summary>
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    /// <summary>
    /// ViewModel との通信に使用する <see cref="IMessenger"/>
    /// </summary>
    private readonly IMessenger _messenger = new WeakReferenceMessenger();

    /// <summary>ViewModel</summary>
    private readonly UpdateWindowViewModel _viewModel;

    /// <summary>WebView からのメッセージをハブへ中継するディスパッチャー</summary>
    private readonly BridgeDispatcher _bridgeDispatcher;

    /// <summary>
    /// ViewModel からのメッセージをブリッジ経由で WebView へ送信する送信側
    /// </summary>
    private readonly BridgeOutbound _outbound;

    /// <summary>
    /// アップデートウィンドウ
    /// </summary>
    public UpdateWindow(
        UpdateVersionInfo updateVersionInfo,
        bool autoStart)
    {
        InitializeComponent();
        ExtendsContentIntoTitleBar = true;
        Activated += OnActivated;
        Closed += OnClosed;

        // The queue is captured on the thread that builds the window, so any action the view model
        // posts through the PostingScheduler runs back on this UI thread. The bool returned by
        // TryEnqueue is discarded.
        var dispatcherQueue = DispatcherQueue.GetForCurrentThread();
        _viewModel = new UpdateWindowViewModel(
            _messenger,
            UpdateWindowDependencies.CreateDefault(new PostingScheduler(
                action => dispatcherQueue.TryEnqueue(() => action()))),
            updateVersionInfo,
            autoStart);

        // Handlers are registered right after the view model exists and before the WebView is
        // configured, so messages it sends once the page is up already have a receiver.
        RegisterViewModelMessages();

        // The page address is BaseUrl with "update" appended.
        UpdateWebView.Source = new Uri(ConstantValues.BaseUrl + "update");
        WebViewFactory.Configure(UpdateWebView, WebViewKind.Update);
        UpdateWebView.Loaded += UpdateWebView_OnLoaded;

        // _outbound must be assigned before CreateBridgeDispatcher runs, because ForWindow
        // receives _outbound. Swapping these two lines would pass it null.
        _outbound = WebViewBridgeOutbound.Create(UpdateWebView, "UpdateWindow");
        _bridgeDispatcher = CreateBridgeDispatcher();
    }

    /// <summary>
    /// ViewModel → View 方向のメッセージ受信を登録する
    /// </summary>
    private void RegisterViewModelMessages()
    {
        // 更新バージョン情報をブリッジ経由で送信
        _messenger.Register<UpdateWindow, ShowUpdateVersionInfoRequestedMessage>(
            this,
            (window, message) => window._outbound
                .Post(UpdateVersionInfoBridge.GetMessage(message.UpdateVersionInfo)));

        // ダウンロード進捗をブリッジ経由で送信
        _messenger.Register<UpdateWindow, ShowUpdateProgressRequestedMessage>(
            this,
            (window, message) => window._outbound
                .Post(UpdateProgressBridge.GetBridgeMessage(message.ProgressPercentage)));

        // ダウンロード完了通知をブリッジ経由で送信
        _messenger.Register<UpdateWindow, ShowUpdateDownloadCompletedRequestedMessage>(
            this,
            (window, _) => window._outbound
                .Post(OrderOnlyBridge.GetMessage("updateDownloadCompleted")));

        // 更新未完了ダイアログの表示
        _messenger.Register<UpdateWindow, ShowUpdateIncompleteDialogRequestedMessage>(
            this,
            (window, message) => window.ShowIncompleteDialog(message.Reason));

        // インストーラーの起動
        _messenger.Register<UpdateWindow, RunInstallerRequestedMessage>(
            this,
            (_, message) => RunInstaller(message.InstallerPath));
    }

    /// <summary>
    /// ウィンドウがアクティブになった時
    /// </summary>
    private void OnActivated(object sender, WindowActivatedEventArgs args)
    {
        // The icon is set again on every activation, not once at construction.
        ApplyActivationSetup();
    }

    /// <summary>
    /// ウィンドウのアイコンを設定する
    /// </summary>
    public void ApplyActivationSetup()
    {
        // Converts the XAML window to its native handle, then to a WindowId, then to the AppWindow
        // that owns the icon.
        var hWnd = WindowNative.GetWindowHandle(this);
        var windowId = Microsoft.UI.Win32Interop.GetWindowIdFromWindow(hWnd);
        var appWindow = Microsoft.UI.Windowing.AppWindow.GetFromWindowId(windowId);
        appWindow.SetIcon(ConstantValues.WindowIcon);
    }

    /// <summary>
    /// WebView の Loaded イベント
    /// </summary>
    private async void UpdateWebView_OnLoaded(object sender, RoutedEventArgs e)
    {
        try
        {
            // Because this is an async void event handler, any failure during WebView setup is
            // caught and logged here instead of escaping the handler.
            await InitializeWebViewAsync();
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "Update: WebView を初期化できませんでした");
        }
    }

    /// <summary>
    /// WebView の初期化と View モデルへの準備完了通知
    /// </summary>
    private async Task InitializeWebViewAsync()
    {
        // CoreWebView2 is unavailable until this await completes, so the mapping and bridge
        // attachment must come after it.
        await UpdateWebView.EnsureCoreWebView2Async();
        WebViewFactory.MapInnerHtml(UpdateWebView.CoreWebView2, WebViewKind.Update);
        WebViewFactory.AttachBridge(
            this, UpdateWebView.CoreWebView2, _bridgeDispatcher);
        // This is called last, so the view model only acts once the page can exchange bridge
        // messages.
        _viewModel.OnWebViewReady();
    }

    /// <summary>
    /// ウィンドウが閉じた時
    /// </summary>
    private void OnClosed(object sender, WindowEventArgs args)
    {
        // The view model is closed first, then the App is told the update window is gone.
        _viewModel.Close();
        ((App)Application.Current).DeactivateUpdateWindow();
    }

    /// <summary>
    /// WebView から届くメッセージを処理するディスパッチャーを作成する
    /// </summary>
    private BridgeDispatcher CreateBridgeDispatcher()
    {
        // Each order name from the page maps to one view-model call, and the order's payload is
        // ignored. The outbound bridge is handed to the dispatcher as well.
        return BridgeDispatcher.ForWindow(nameof(UpdateWindow), _outbound)
            .Register(
                "loaded",
                _ => _viewModel.OnPageLoaded())
            .Register(
                "downloadInstaller",
                _ => _viewModel.RequestDownload())
            .Register(
                "updateVersionInfo",
                _ => _viewModel.RequestVersionInfo())
            .Register(
                "executeInstaller",
                _ => _viewModel.ExecuteInstaller());
    }

    /// <summary>
    /// 更新未完了ダイアログを表示する
    /// </summary>
    private void ShowIncompleteDialog(UpdateIncompleteEnum reason)
    {
        // Each known reason appends the retry question to its message. Any other reason yields an
        // empty title and message, yet the dialog is still shown.
        var (title, message) = reason switch
        {
            UpdateIncompleteEnum.Canceled => (
                Resources.CancelTitle,
                Resources.Canceled + "\n" + Resources.AskDownloadRetry),
            UpdateIncompleteEnum.Error => (
                Resources.Error,
                Resources.AnErrorHasOccurred + "\n" + Resources.AskDownloadRetry),
            UpdateIncompleteEnum.ChecksumMismatchError => (
                Resources.ChecksumNotMatch,
                Resources.ChecksumNotMatchMessage + "\n" + Resources.AskDownloadRetry),
            _ => ("", "")
        };

        // One callback restarts the download through StartDownload, and the empty lambda does
        // nothing.
        DisplayDialogComponent.DisplayDialog(
            UpdateWebView.XamlRoot,
            title,
            message,
            () => _viewModel.StartDownload(),
            null,
            () => { });
    }

    /// <summary>
    /// インストーラーを起動し、アプリを終了する
    /// </summary>
    private static void RunInstaller(string installerPath)
    {
        // The installer gets "/S /D=" followed by the current install directory, and it is started
        // through the shell.
        Process.Start(new ProcessStartInfo
        {
            FileName = installerPath,
            Arguments = "/S /D=" + InstallPathService.GetInstalledDirectoryFullPath(),
            UseShellExecute = true,
        });

        // The app ends with code 0 right after the start call, without waiting for the installer
        // to run.
        Environment.Exit(0);
    }
}
