using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Http;
using GarsaTec.Utilities;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using StoreServer;

namespace GarsaTec.Core.Tests;

/// <summary>
/// Starts the stand-in store server once for the test run and points the program at it as
/// <c>App()</c> does: the E2E appsettings file and trusted certificate hash
/// (<see cref="E2EOverrides"/>), bound into <see cref="AppSettingsService.Instance"/>, and the
/// settings' hosts added to <see cref="UriUtil"/>'s allowed list.
/// </summary>
internal static class StoreServerFixture
{
    /// <summary>
    /// One server for the whole run. Lazy's default thread-safe mode hands every caller the same
    /// task.
    /// </summary>
    private static readonly Lazy<Task<StoreServerHost>> Host = new(StartAsync);

    public static Task<StoreServerHost> GetAsync() => Host.Value;

    private static async Task<StoreServerHost> StartAsync()
    {
        var host = await StoreServerHost.StartAsync();
        // The settings path goes into the environment first and is then read back through
        // E2EOverrides.AppSettingsPath below.
        Environment.SetEnvironmentVariable(E2EOverrides.AppSettingsPathVariable,
            host.WriteAppSettings(Path.Combine(TestEnvironment.DataDirectory, "appsettings.e2e.json")));
        Environment.SetEnvironmentVariable(E2EOverrides.TrustedCertificateHashVariable, host.CertificateHash);

        AppSettingsService.Instance = new ConfigurationBuilder()
            .AddJsonFile(E2EOverrides.AppSettingsPath!, optional: false)
            .Build().Get<AppSettingsService>()!;
        var http = AppSettingsService.Instance.Http;
        // Requests go only to allowed hosts, so every host in the settings is added. TrialDomain
        // must be set in the E2E settings.
        UriUtil.AddAllowedEvnelinHosts([http.LoginDomain, http.ApiDomain, http.ProductWebDomain, http.WebDomain, http.ChannelDomain, http.ViewerDomain, http.DownloadDomain, http.TrialDomain!, http.CustomerDomain]);
        UriUtil.AddAllowedExternalLoginHosts(http.ExternalLoginHosts);
        return host;
    }

    /// <summary>
    /// The program's API container (<see cref="ApiClients.Build"/> with its own primary handler) for a
    /// customer with a fresh session id. In the app the id comes from the DPAPI secret store, which
    /// exists on Windows only, so here it is handed to the container directly.
    /// </summary>
    public static async Task<(ServiceProvider Services, string Sid)> SignedInAsync(string customerId = "100001")
    {
        var host = await GetAsync();
        // A fresh session per call, so a test that logs out or clears its session leaves the
        // others signed in.
        var sid = host.State.IssueSession(customerId);
        return (ApiClients.Build(ApiClients.DefaultPrimaryHandler, () => sid), sid);
    }
}
