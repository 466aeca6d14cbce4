/*
 * Drives a login web view. GoHome builds the authorization URI. The view reports each navigation,
 * and the class keeps a back-navigable history of those pages with authorization values stripped.
 * Each response is inspected for an authorization result; an accepted one is posted to the login
 * service, the session is saved, and the main window is requested. All view actions go out as
 * messenger messages. GoBack and OnNavigationCompleted are paired: a back request is expected to
 * be followed by one completion, which moves the cursor without adding history.
 */
using System.Collections.Generic;
using CommunityToolkit.Mvvm.Messaging;
using NLog;
using GarsaTec.Constants;
using GarsaTec.Models;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.Auth;
using GarsaTec.Utilities;
using GarsaTec.ViewModels.Messages;

namespace GarsaTec.ViewModels;

public sealed class LoginWindowViewModel
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    private readonly IMessenger _messenger;
    private readonly LoginWindowDependencies _deps;
    private readonly List<WebViewHistory> _histories = [];

    /// <summary>
    /// This is true from GoBack until the next OnNavigationCompleted, so that completion does not
    /// truncate or append history.
    /// </summary>
    private bool _isMovingHistory;
    /// <summary>
    /// This prevents a second language dialog from opening while one is still being awaited.
    /// </summary>
    private bool _isLanguageSelectionOpen;

    /// <summary>
    /// Index is the position of the current page in _histories, or -1 when the history is empty.
    /// </summary>
    public int Index { get; private set; } = -1;

    public LoginNavigationViewModel Navigation { get; }
    public bool HasUpdate { get; set; }
    public IReadOnlyList<WebViewHistory> Histories => _histories;
    public bool IsClosed { get; private set; }

    public LoginWindowViewModel(IMessenger messenger, LoginWindowDependencies deps)
    {
        _messenger = messenger;
        _deps = deps;
        Navigation = new LoginNavigationViewModel(messenger);
    }

    /// <summary>
    /// Null or empty yields "ja". Otherwise the text is parsed to a language value, with a
    /// fallback, and mapped to its login code.
    /// </summary>
    public static string LoginLanguageCodeOf(string? language) =>
        string.IsNullOrEmpty(language)
            ? "ja"
            : LanguageEnum.GetLoginCode(LanguageCodeValidator.ParseOrDefault(language));

    public void GoHome()
    {
        _histories.Clear();
        Index = -1;
        _isMovingHistory = false;
        Navigation.CanGoBack = false;

        var uri = _deps.AuthorizationFlow.CreateAuthorizationUri(
            LoginLanguageCodeOf(_deps.GetLanguage()));

        // With an existing session, the authorization URI is wrapped in a logout URI and the local
        // session is cleared before the page opens.
        if (_deps.Session.HasSession())
        {
            uri = _deps.AuthorizationFlow.CreateLogoutUri(uri);
            _deps.Session.Clear();
        }

        _messenger.Send(new OpenLoginPageRequestedMessage(uri));
    }

    public async Task SelectLanguageIfUnsetAsync()
    {
        // Proceeds only when the setting can be read, is empty, and no dialog is already open.
        if (!_deps.TryGetLanguage(out var language) ||
            !string.IsNullOrEmpty(language) ||
            _isLanguageSelectionOpen)
        {
            return;
        }

        _isLanguageSelectionOpen = true;

        // The request message returns an awaitable answer. Only a true result reloads the login
        // page in the chosen language.
        var selected = await _messenger.Send(new SelectLoginLanguageRequestedMessage());

        if (selected)
        {
            GoHome();
        }

        _isLanguageSelectionOpen = false;
    }

    public void OnWebViewReady()
    {
        if (HasUpdate)
        {
            _messenger.Send(new ShowLoginUpdateAvailableRequestedMessage());
        }
    }

    public void OnNavigationStarting(string uri)
    {
        _messenger.Send(new ShowLoginAddressRequestedMessage(
            _deps.AuthorizationFlow.RemoveAuthorizationValues(uri)));
    }

    public void OnNavigationCompleted(string source)
    {
        var currentUri = _deps.AuthorizationFlow.RemoveAuthorizationValues(source);

        // Example: with history [A,B,C] and Index 1 after a back step, arriving at D removes C and
        // appends D, giving [A,B,D] with Index 2. A completion at the current URI adds nothing.
        if (!_isMovingHistory && Index != -1 && _histories[Index].WebViewUri != currentUri)
        {
            if (Index != _histories.Count - 1)
            {
                _histories.RemoveRange(Index + 1, _histories.Count - Index - 1);
            }

            _histories.Add(new WebViewHistory { WebViewUri = currentUri });
            Index++;
        }

        // The first completion after GoHome seeds the history.
        if (Index == -1)
        {
            _histories.Add(new WebViewHistory { WebViewUri = currentUri });
            Index++;
        }

        _isMovingHistory = false;
        Navigation.CanGoBack = Index != 0;
    }

    public void GoBack()
    {
        // Back requests are ignored at the first entry and while a previous back navigation has
        // not yet completed.
        if (Index <= 0 || _isMovingHistory)
        {
            return;
        }

        _isMovingHistory = true;
        Index--;

        _messenger.Send(new NavigateLoginHistoryRequestedMessage(_histories[Index].WebViewUri));
    }

    public async Task OnResponseReceivedAsync(
        string? requestUri,
        int statusCode,
        string? location)
    {
        var outcome = _deps.AuthorizationFlow.Inspect(requestUri, statusCode, location);

        // Untrusted and mismatched results are only logged. Accepted results without credentials,
        // and any other result, are ignored.
        switch (outcome.Result)
        {
            case LoginAuthorizationResult.UntrustedIssuer:
                Logger.Warn(
                    $"Login response rejected: authorization redirect not issued by login domain " +
                    $"(issuer={outcome.IssuerHost}, status={statusCode})");
                break;

            case LoginAuthorizationResult.Mismatch:
                Logger.Warn("Login response rejected: state or nonce mismatch");
                break;

            case LoginAuthorizationResult.Accepted when outcome.Credentials is { } credentials:
                await CompleteLoginAsync(credentials);
                break;
        }
    }

    private async Task CompleteLoginAsync(LoginCredentials credentials)
    {
        LoginResponse? response;
        try
        {
            // A missing session state is sent as an empty string.
            response = await _deps.GetLoginService().Execute(
                credentials.IdToken, credentials.State, credentials.SessionState ?? "");
        }
        catch (Exception e)
        {
            Logger.Warn(e, "Login: nest/login に送れませんでした");
            return;
        }

        if (credentials.SessionState is not null)
        {
            // The session state is stored even when the login response later turns out to contain
            // no session.
            _deps.Session.SetSessionState(credentials.SessionState);
        }

        // A login counts only when Data is present with a non-empty SessionId.
        if (response?.Data is not { SessionId: { Length: > 0 } } data)
        {
            Logger.Warn("Login: nest/login の応答にセッションがありません");
            return;
        }

        _deps.Session.Save(data.SessionId, data.CustomerId ?? string.Empty, data.LoginId ?? string.Empty);

        // Because the response is awaited, it can arrive after Close. The session is still saved,
        // but the main window is not requested.
        if (IsClosed)
        {
            Logger.Info("Login: ログイン画面を閉じた後に応答が届いたため、メイン画面は開きません");
        }
        else
        {
            _messenger.Send(new CompleteLoginRequestedMessage());
        }
    }

    public void Close()
    {
        IsClosed = true;
    }
}
