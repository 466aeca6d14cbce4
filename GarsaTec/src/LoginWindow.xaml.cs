/*
 * Shows a login page in a WebView2 window and carries out the requests its view model sends over a
 * messenger private to this window, such as navigating, showing the address, asking for a
 * language, offering an update and completing login. The constructor creates the view model,
 * registers the message handlers and builds the controls before calling GoHome. Once the control
 * has loaded, the web view is set up a single time. It asks for a language if none is set, then
 * subscribes to responses, attaches the bridge and tells the view model it is ready. Navigation
 * events and redirect responses go to the view model, and closing the window removes the response
 * subscription.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Web.WebView2.Core;
using GarsaTec.Bridges.Dispatch;
using GarsaTec.Components;
using GarsaTec.Constants;
using GarsaTec.Services.App;
using GarsaTec.Services.WebView;
using GarsaTec.Utilities;
using GarsaTec.ViewModels;
using GarsaTec.ViewModels.Messages;

namespace GarsaTec;

public partial class LoginWindow: IActivationSetup
{
    /// <summary>
    /// Non-null only once setup has finished; it is the guard against repeated setup and is cleared
    /// again on close.
    /// </summary>
    private CoreWebView2 _responseSource;

    public LoginWindowViewModel ViewModel { get; }

    public bool HasUpdate
    {
        get => ViewModel.HasUpdate;
        set => ViewModel.HasUpdate = value;
    }

    private readonly BridgeDispatcher _bridgeDispatcher =
        BridgeDispatcher.ForWindow("LoginWindow", null);

    /// <summary>
    /// Private to this window, so messages from this view model reach only these handlers, and the
    /// registrations hold the window only weakly.
    /// </summary>
    private readonly WeakReferenceMessenger _messenger = new();

    public LoginWindow()
    {
        ViewModel = new(_messenger, LoginWindowDependencies.CreateDefault());
        RegisterViewModelMessages();
        InitializeComponent();
        Activated += LoginWindow_Activated;
        Closed += LoginWindow_Closed;
        // Keeps the web view column exactly as wide as the window after every resize.
        SizeChanged += (_, e) => WebViewColumn.Width = new GridLength(e.Size.Width);
        ExtendsContentIntoTitleBar = true;
        // Comes after the handler registration and InitializeComponent, so any message GoHome
        // sends finds both a handler and its controls.
        ViewModel.GoHome();
        WebViewFactory.Configure(LoginWebView, WebViewKind.Login);
    }

    private void RegisterViewModelMessages()
    {
        _messenger.Register<LoginWindow, GoBackRequestedMessage>(this, static (w, _) => w.ViewModel.GoBack());

        _messenger.Register<LoginWindow, GoHomeRequestedMessage>(this, static (w, _) => w.ViewModel.GoHome());

        _messenger.Register<LoginWindow, OpenLoginPageRequestedMessage>(this,
            static (w, m) => { w.LoginWebView.Source = m.Source; });

        _messenger.Register<LoginWindow, NavigateLoginHistoryRequestedMessage>(this,
            static (w, m) => w.LoginWebView.CoreWebView2.Navigate(m.Uri));

        _messenger.Register<LoginWindow, ShowLoginAddressRequestedMessage>(this,
            static (w, m) => w.UrlBox.SetUriString(m.Uri));

        _messenger.Register<LoginWindow, SelectLoginLanguageRequestedMessage>(this,
            static (w, m) => m.Reply(w.SelectLanguageAsync()));

        _messenger.Register<LoginWindow, ShowLoginUpdateAvailableRequestedMessage>(this,
            static (w, _) => DisplayDialogComponent.DisplayDialog(w.LoginWebView.XamlRoot,
                Properties.Resources.ApplicationUpdate, Properties.Resources.NewVersionIsAvailable,
                onPrimaryButtonClick: () =>
                {
                    ((App)Application.Current).OpenUpdateWindow(true);
                }));

        _messenger.Register<LoginWindow, CompleteLoginRequestedMessage>(this,
            static (_, _) =>
            {
                ((App)Application.Current).Login();
            });
    }

    private void LoginWindow_Activated(object sender, WindowActivatedEventArgs args)
    {
        ApplyActivationSetup();
    }

    /// <summary>
    /// Runs on every activation, setting the icon again each time through the window's native
    /// handle.
    /// </summary>
    public void ApplyActivationSetup()
    {
        var hWnd = WinRT.Interop.WindowNative.GetWindowHandle(this);
        var appWindow = AppWindow.GetFromWindowId(Microsoft.UI.Win32Interop.GetWindowIdFromWindow(hWnd));
        appWindow.SetIcon(ConstantValues.WindowIcon);
    }


    private void LoginWindow_Closed(object sender, WindowEventArgs args)
    {
        ViewModel.Close();
        if (_responseSource != null)
        {
            _responseSource.WebResourceResponseReceived -= WebView_WebResourceResponseReceived;
            _responseSource = null;
        }
    }

    /// <summary>
    /// An async void handler has no caller to observe failures, so errors are logged here instead
    /// of escaping.
    /// </summary>
    private async void LoginWebView_OnLoaded(object sender, RoutedEventArgs e)
    {
        try
        {
            await InitializeWebViewAsync();
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "Login: WebView を初期化できませんでした");
        }
    }

    private async Task InitializeWebViewAsync()
    {
        await LoginWebView.EnsureCoreWebView2Async();
        // The language prompt finishes before the view model is told the web view is ready.
        await ViewModel.SelectLanguageIfUnsetAsync();

        // Loaded can fire more than once, and this guard keeps it to one response subscription,
        // one bridge and one ready call.
        if (_responseSource == null)
        {
            _responseSource = LoginWebView.CoreWebView2;
            _responseSource.WebResourceResponseReceived += WebView_WebResourceResponseReceived;
            WebViewFactory.AttachBridge(this, LoginWebView.CoreWebView2, _bridgeDispatcher);
            ViewModel.OnWebViewReady();
        }
    }

    private void AppTitleBar_Loaded(object sender, RoutedEventArgs e)
    {
        AppWindow.TitleBar.ButtonBackgroundColor = Windows.UI.Color.FromArgb(255, 232, 238, 248);
        AppWindow.TitleBar.ButtonForegroundColor = Windows.UI.Color.FromArgb(255, 114, 126, 145);
        AppWindow.TitleBar.ButtonHoverForegroundColor = Windows.UI.Color.FromArgb(255, 114, 126, 145);
        AppWindow.TitleBar.ButtonHoverBackgroundColor = Windows.UI.Color.FromArgb(255, 208, 216, 232);
        AppWindow.TitleBar.ButtonPressedForegroundColor = Windows.UI.Color.FromArgb(255, 114, 126, 145);
        AppWindow.TitleBar.ButtonPressedBackgroundColor = Windows.UI.Color.FromArgb(255, 185, 198, 212);
    }

    private void LoginWebView_OnNavigationStarting(WebView2 sender, CoreWebView2NavigationStartingEventArgs args)
    {
        ViewModel.OnNavigationStarting(args.Uri);
    }

    private void LoginWebView_OnNavigationCompleted(WebView2 sender, CoreWebView2NavigationCompletedEventArgs args)
    {
        // Passes the control's Source at completion, which can differ from the URI given when
        // navigation started.
        ViewModel.OnNavigationCompleted(sender.Source.ToString());
    }

    private void WebView_WebResourceResponseReceived(object sender, CoreWebView2WebResourceResponseReceivedEventArgs e)
    {
        // Only responses with a location header, such as redirects, go to the view model; all
        // others are ignored.
        if (!e.Response.Headers.Contains("location"))
            return;
        // The event handler cannot await, so the task is handed off with a callback that logs any
        // failure.
        TaskObserver.WaitAndReportAsync(
            ViewModel.OnResponseReceivedAsync(e.Request.Uri, e.Response.StatusCode,
                e.Response.Headers.GetHeader("location")),
            ex => Logger.Error(ex, "Login: ログインの応答の処理に失敗しました"));
    }

    private async Task<bool> SelectLanguageAsync()
    {
        var dialog = new LanguageSelectionDialog();
        // The dialog gets its XamlRoot only where the contract version 8 check passes.
        if (Windows.Foundation.Metadata.ApiInformation.IsApiContractPresent(
                "Windows.Foundation.UniversalApiContract", 8))
        {
            dialog.XamlRoot = LoginWebView.XamlRoot;
        }

        var result = await dialog.ShowAsync();
        // Any result other than the primary button, including closing the dialog, gives false.
        return result == ContentDialogResult.Primary;
    }

    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
}
