/*
 * Ends the server-side login by sending DELETE to the same path that LoginService posts to. The
 * response status is never inspected, and any exception is only logged, so callers see the task
 * complete either way.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Http;

namespace GarsaTec.Services.Api;

public class LogoutService : ILogoutService
{
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

    private readonly HttpClient _httpClient;

    public LogoutService(HttpClient httpClient)
    {
        this._httpClient = httpClient;
    }

    public async Task Execute()
    {
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Delete, ApiPath.Relative("/home/api/native-app/nest/login"));
            request.Headers.UserAgent.Add(new ProductInfoHeaderValue("EvneLinNest", VersionService.Get() ?? ""));
            await this._httpClient.SendAsync(request);
        }
        catch (Exception e)
        {
            Logger.Warn(e);
        }
    }
}
