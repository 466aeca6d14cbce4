/*
 * Tests start-up and sign-in flows against the StoreServerHost: the update check, the choice
 * between the main and login window, the login redirect, and logout. The login test drives
 * LoginWindowViewModel through a WeakReferenceMessenger and captures the login page URL it asks to
 * open. It then replays the server's redirect with an HttpClient that does not follow redirects
 * and hands the status and Location back to the view model. The logout tests call
 * SessionWipe.LogoutThenDeleteAsync and check that the local sid is cleared both when the server
 * answers and when it does not.
 */
using System.Net;
using System.Net.Sockets;
using System.Web;
using CommunityToolkit.Mvvm.Messaging;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.Api;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Auth;
using GarsaTec.Services.Http;
using GarsaTec.Services.Kvs;
using GarsaTec.Services.Update;
using GarsaTec.Utilities;
using GarsaTec.ViewModels;
using GarsaTec.ViewModels.Messages;
using Microsoft.Extensions.DependencyInjection;

namespace GarsaTec.Core.Tests;

/// <summary>
/// Start-up checks, login and logout as App and LoginWindow join them, against the stand-in server.
/// On Linux the DPAPI secret store keeps no sid, loginId or customerId: storing and reading them back,
/// and GoHome wrapping the authorize URL in /logout when a sid is stored, show on Windows only.
/// </summary>
public class StartupLoginUpdateTests
{
    [Fact]
    public async Task Update_check_reads_the_stand_in_entry()
    {
        // Awaited only so the fixture's server is running before UpdateService reads its entry.
        await StoreServerFixture.GetAsync();
        var service = new UpdateService();

        // The target list is read from the server; CheckUpdate then picks the target for the
        // current platform.
        var targets = await service.GetUpdateTargets();
        var info = await service.CheckUpdate();

        Assert.Contains(targets, t => t is { Platform: "win32", Architecture: "x64" }
            && t.UpdateInfo.Url == "https://www.evnelin.com/nest/EvneLinNestSetup-1.0.0-x64.exe");
        // Linux reports the platform "Unix", so no target matches: no update and no release note is fetched.
        Assert.False(info.HasUpdate);
        Assert.Null(info.ReleaseNote);
    }

    [Theory]
    [InlineData("issued", StartupWindow.Main)]
    [InlineData("unknown", StartupWindow.Login)]
    [InlineData(null, StartupWindow.Login)]
    public async Task Login_probe_chooses_the_start_up_window(string? sid, StartupWindow expected)
    {
        var (services, _) = await StoreServerFixture.SignedInAsync();
        // A container whose session id the server never issued, so the probe below answers
        // Unauthorized.
        if (sid == "unknown")
            services = ApiClients.Build(ApiClients.DefaultPrimaryHandler, () => "0123456789abcdef");

        // App.LaunchAsync: only a stored sid is probed (App.CheckLoginStatus).
        PurchaseListStatus? status = sid == null
            ? null
            : (await services.GetRequiredService<IPurchaseListService>().Execute(new LanguageService().GetLocale(), 1))!.Status;

        // For example, "issued" keeps the signed-in container, whose probe succeeds, which gives
        // Main. "unknown" gets Unauthorized, which gives Login.
        Assert.Equal(expected, StartupWindowPolicy.Decide(sid != null, status));
    }

    [Fact]
    public async Task Login_follows_the_stand_in_redirect_and_ignores_a_wrong_state_or_nonce()
    {
        var host = await StoreServerFixture.GetAsync();
        var messenger = new WeakReferenceMessenger();
        Uri? page = null;
        var completed = false;
        messenger.Register<OpenLoginPageRequestedMessage>(this, (_, m) => page = m.Source);
        messenger.Register<CompleteLoginRequestedMessage>(this, (_, _) => completed = true);
        var viewModel = new LoginWindowViewModel(messenger, LoginWindowDependencies.CreateDefault());

        // GoHome sends OpenLoginPageRequestedMessage; its Source is the authorize URL with a fresh
        // state and nonce.
        viewModel.GoHome();
        var query = HttpUtility.ParseQueryString(page!.Query);
        // Both values are 32 upper-case hex characters.
        Assert.Matches("^[0-9A-F]{32}$", query["state"]);
        Assert.Matches("^[0-9A-F]{32}$", query["nonce"]);

        // What the WebView sees: the stand-in's 3xx with the token in the Location fragment.
        using var browser = new HttpClient(new HttpClientHandler
        {
            AllowAutoRedirect = false,
            ServerCertificateCustomValidationCallback = E2EOverrides.CreateHttpClientValidator(host.CertificateHash),
        });
        // Sends the login request with one query value swapped by text replacement, which assumes
        // the "name=value" pair appears once. It gives the view model the raw status code and
        // Location exactly as a WebView would see them.
        async Task<string> Redirect(string name, string value)
        {
            var request = new UriBuilder(page) { Query = query.ToString()!.Replace($"{name}={query[name]}", $"{name}={value}") }.Uri;
            var response = await browser.GetAsync(request);
            await viewModel.OnResponseReceivedAsync(request.AbsoluteUri, (int)response.StatusCode, response.Headers.Location!.OriginalString);
            return response.Headers.Location.OriginalString;
        }

        // A state, and then a nonce, that differ from the ones GoHome issued must both be ignored,
        // so completion is never signalled.
        await Redirect("state", "00000000000000000000000000000000");
        await Redirect("nonce", "00000000000000000000000000000000");
        Assert.False(completed);

        // Putting back the issued state restores the original request, which completes the login.
        var location = await Redirect("state", query["state"]!);
        Assert.True(completed);
        // Fragment[1..] drops the leading '#'; the session_state the server returned must be what
        // SessionStateService stored.
        Assert.Equal(HttpUtility.ParseQueryString(new Uri(location).Fragment[1..])["session_state"], new SessionStateService().Get());
    }

    [Fact]
    public async Task Logout_deletes_the_stand_in_session_and_the_local_credentials()
    {
        var (services, _) = await StoreServerFixture.SignedInAsync();
        // A sid an older version kept in settings.xml: the only place Linux can hold one (Clear removes it there too).
        SettingsStore.Instance.Set("sid", "legacy");

        // Logs out on the server, then clears local credentials. Any reported error fails the
        // test.
        var remoteOk = await SessionWipe.LogoutThenDeleteAsync(services.GetRequiredService<ILogoutService>().Execute,
            new LoginSessionStore().Clear, SessionWipe.DefaultLogoutTimeout, e => Assert.Fail(e.Message));

        Assert.True(remoteOk);
        Assert.Null(SettingsStore.Instance.Get("sid"));
        // A new probe with the same container is Unauthorized, which shows the session was deleted
        // on the server.
        var probe = await services.GetRequiredService<IPurchaseListService>().Execute(new LanguageService().GetLocale(), 1);
        Assert.Equal(PurchaseListStatus.Unauthorized, probe!.Status);
    }

    [Fact]
    public async Task Logout_clears_the_local_credentials_when_the_server_does_not_answer()
    {
        var (services, _) = await StoreServerFixture.SignedInAsync();
        // Port 0 lets the OS pick a free port. The listener accepts a connection but never
        // answers, so the logout call runs until its 300 ms timeout.
        using var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        var accepting = silent.AcceptSocketAsync();
        var http = AppSettingsService.Instance.Http;
        var apiDomain = http.ApiDomain;
        // Points logout at the silent listener; ApiDomain is a shared setting, so finally restores
        // it.
        http.ApiDomain = $"https://127.0.0.1:{((IPEndPoint)silent.LocalEndpoint).Port}/";
        SettingsStore.Instance.Set("sid", "legacy");
        try
        {
            Exception? error = null;
            var remoteOk = await SessionWipe.LogoutThenDeleteAsync(services.GetRequiredService<ILogoutService>().Execute,
                new LoginSessionStore().Clear, TimeSpan.FromMilliseconds(300), e => error = e);

            // The remote logout reports failure with a TimeoutException, yet the local sid is
            // still cleared.
            Assert.False(remoteOk);
            Assert.IsType<TimeoutException>(error);
            // Waits up to a second for the accepted socket, which shows the request did reach the
            // listener; using closes the socket.
            using var accepted = await accepting.WaitAsync(TimeSpan.FromSeconds(1));
            Assert.Null(SettingsStore.Instance.Get("sid"));
        }
        finally
        {
            http.ApiDomain = apiDomain;
        }
    }
}
