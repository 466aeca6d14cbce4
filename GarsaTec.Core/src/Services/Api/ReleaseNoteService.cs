/*
 * Downloads release note text from a given URI with the app's user agent. It returns an empty
 * string for any status other than 200 or on any exception, so callers cannot tell an empty note
 * from a failure.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using GarsaTec.Services.AppSettings;

namespace GarsaTec.Services.Api;

public class ReleaseNoteService(HttpClient httpClient) : IReleaseNoteService
{
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    private HttpClient _httpClient = httpClient;

    public async Task<string> Execute(Uri uri)
    {
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Get, uri);
            request.Headers.UserAgent.Add(new ProductInfoHeaderValue("EvneLinNest", VersionService.Get() ?? ""));
            var httpResponseMessage = await _httpClient.SendAsync(request);
            // Exactly 200 is required; other 2xx codes such as 204 also give an empty string.
            if (httpResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                return await httpResponseMessage.Content.ReadAsStringAsync();
            }

            return "";
        }
        catch (Exception e)
        {
            Logger.Warn(e);
            return "";
        }
    }
}
