/*
 * Hosts the downloads page in a WebView and links it to a view model and a bridge dispatcher. The
 * constructor creates an outbound channel over the WebView. It routes view-model messages about
 * the queue and additional info into the page, and registers bridge handlers, including "loaded",
 * which notifies the view model. When the WebView control loads, the core WebView2 is ensured
 * first; the view model is then told it is ready and the bridge is attached. Window size, position
 * and maximized state are restored once, on the first visible activation, and saved on each size
 * or position change.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Windowing;
using GarsaTec.Services;
using GarsaTec.Services.Kvs.WindowSize;
using GarsaTec.Bridges;
using GarsaTec.Bridges.Dispatch;
using GarsaTec.Bridges.Dispatch.Handlers;
using GarsaTec.Services.App;
using GarsaTec.Services.WebView;
using GarsaTec.Constants;
using CommunityToolkit.Mvvm.Messaging;
using GarsaTec.Services.Bridge;
using GarsaTec.ViewModels;
using GarsaTec.ViewModels.Messages;
using Window = Microsoft.UI.Xaml.Window;
using WindowActivatedEventArgs = Microsoft.UI.Xaml.WindowActivatedEventArgs;

namespace GarsaTec;

/// <summary>
/// EvneLin ダウンロード一覧専用の WinUI ウィンドウ。
/// WebView に <see cref="ConstantValues.BaseUrl"/>downloads を表示し、ブリッジで
/// キュー・追加情報を WebView へ送る。
/// </summary>
public partial class DownloadWindow : Window, IActivationSetup
{
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    private readonly DownloadWindowSizeService _downloadWindowSizeService;
    private readonly BridgeDispatcher _bridgeDispatcher;
    private readonly BridgeOutbound _outbound;
    private readonly DownloadWindowViewModel _viewModel;
    /// <summary>
    /// A private messenger per window, shared only with this window's view model, so the
    /// registrations below receive only that view model's messages; recipients are held weakly.
    /// </summary>
    private readonly IMessenger _messenger = new WeakReferenceMessenger();
    /// <summary>
    /// Starts true and is cleared on the first visible activation, so stored geometry is applied
    /// only once.
    /// </summary>
    private bool _setSize = true;

    public DownloadWindow()
    {
        this.InitializeComponent();

        // Created first because both the messenger handlers and the bridge dispatcher post through
        // it.
        _outbound = WebViewBridgeOutbound.Create(DownloadWebView, nameof(DownloadWindow));

        this.Activated += DownloadWindow_Activated;
        this.Closed += DownloadWindow_OnClosed;
        _downloadWindowSizeService = new DownloadWindowSizeService();

        var appWindow = this.GetCurrentApplicationWindow();
        appWindow.Changed += DownloadWindow_Changed;

        DownloadWebView.Source = new Uri(ConstantValues.BaseUrl + "downloads");
        WebViewFactory.Configure(DownloadWebView, WebViewKind.Download);
        DownloadWebView.Loaded += DownloadWebView_OnLoaded;

        // Handlers are registered before the view model, which is given the same messenger, is
        // created.
        RegisterViewModelMessages();

        _viewModel = new DownloadWindowViewModel(
            _messenger,
            ((App)Application.Current).CreateDownloadWindowDependencies());

        _bridgeDispatcher = BridgeDispatcher.ForWindow(nameof(DownloadWindow), _outbound)
            .RegisterAll(DownloadWindowHandlers.Create(new AppDownloadQueue()))
            .Register("loaded", _ => _viewModel.OnPageLoaded());
    }

    /// <summary>ViewModel のメッセージ送信を WinUI の WebView2 ブリッジ送信へ接続する。</summary>
    private void RegisterViewModelMessages()
    {
        // Static lambdas receive the registered window as w instead of capturing this.
        _messenger.Register<DownloadWindow, ShowDownloadQueueRequestedMessage>(this, static (w, m) =>
        {
            w._outbound.Post(DownloadsBridge.GetBridgeMessage(m.Tasks));
        });

        _messenger.Register<DownloadWindow, ShowDownloadAdditionalInfoRequestedMessage>(this, static (w, m) =>
        {
            w._outbound.Post(SyncAdditionalBridge.GetBridgeMessage(m.AdditionalInfo));
        });
    }

    /// <summary>現在ウィンドウの <see cref="AppWindow"/> を返す。</summary>
    private AppWindow GetCurrentApplicationWindow()
    {
        var hWnd = WinRT.Interop.WindowNative.GetWindowHandle(this);
        var windowId = Microsoft.UI.Win32Interop.GetWindowIdFromWindow(hWnd);
        return AppWindow.GetFromWindowId(windowId);
    }

    private void DownloadWindow_Activated(object sender, WindowActivatedEventArgs args)
    {
        this.ApplyActivationSetup();
    }

    public void ApplyActivationSetup()
    {
        var appWindow = this.GetCurrentApplicationWindow();
        appWindow.SetIcon(ConstantValues.WindowIcon);

        // Activated fires repeatedly, so the icon is set every time, but geometry is restored only
        // while the window is visible and only once.
        if (!appWindow.IsVisible || !_setSize)
        {
            return;
        }

        // Cleared before the lookup, so later activations skip this even when nothing was stored.
        _setSize = false;

        var size = _downloadWindowSizeService.GetWindowSize();
        if (size != null)
        {
            appWindow.Resize(size.GetSize());
            appWindow.Move(size.GetPoint());

            if (size.WindowState == OverlappedPresenterState.Maximized)
            {
                var presenter = (OverlappedPresenter)appWindow.Presenter;
                presenter.Maximize();
            }
            return;
        }

        // With no stored record, the current default bounds and presenter state become the initial
        // saved record.
        var windowSize = new Models.WindowSize
        {
            Width = appWindow.Size.Width,
            Height = appWindow.Size.Height,
            X = appWindow.Position.X,
            Y = appWindow.Position.Y,
            WindowState = ((OverlappedPresenter)appWindow.Presenter).State
        };

        _downloadWindowSizeService.Set(windowSize);
    }

    private void DownloadWindow_Changed(AppWindow sender, AppWindowChangedEventArgs e)
    {
        if (!e.DidSizeChange && !e.DidPositionChange)
        {
            return;
        }

        var appWindow = this.GetCurrentApplicationWindow();

        var windowSize = _downloadWindowSizeService.GetWindowSize()
            ?? new Models.WindowSize
            {
                Width = appWindow.Size.Width,
                Height = appWindow.Size.Height,
                X = appWindow.Position.X,
                Y = appWindow.Position.Y,
            };

        // Bounds are copied only while restored, so maximizing keeps the last normal Width,
        // Height, X and Y and records only WindowState as Maximized; restoring later reuses those
        // bounds.
        if (((OverlappedPresenter)appWindow.Presenter).State == OverlappedPresenterState.Restored)
        {
            windowSize.Width = appWindow.Size.Width;
            windowSize.Height = appWindow.Size.Height;
            windowSize.X = appWindow.Position.X;
            windowSize.Y = appWindow.Position.Y;
        }

        windowSize.WindowState = ((OverlappedPresenter)appWindow.Presenter).State;
        _downloadWindowSizeService.Set(windowSize);
    }

    private void DownloadWindow_OnClosed(object sender, WindowEventArgs args)
    {
        // Closes the view model first, then tells the app the download window is no longer active.
        _viewModel.Close();
        ((App)Application.Current).DeactivateDownloadWindow();
    }

    private async void DownloadWebView_OnLoaded(object sender, RoutedEventArgs e)
    {
        // Keeps a failed initialization from escaping this async void handler; the failure is only
        // logged.
        try
        {
            await InitializeWebViewAsync();
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "Download: WebView を初期化できませんでした");
        }
    }

    private async System.Threading.Tasks.Task InitializeWebViewAsync()
    {
        // CoreWebView2 must exist before the mapping and bridge calls below can use it.
        await DownloadWebView.EnsureCoreWebView2Async();
        WebViewFactory.MapInnerHtml(DownloadWebView.CoreWebView2, WebViewKind.Download);

        // The view model is told the WebView is ready before the bridge dispatcher is attached to
        // incoming messages.
        _viewModel.OnWebViewReady();
        WebViewFactory.AttachBridge(this, DownloadWebView.CoreWebView2, _bridgeDispatcher);
    }
}
