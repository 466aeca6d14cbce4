/*
 * Fetches the channel content for one work as raw text. Execute builds a GET to a relative API
 * path that carries the work id and a fixed callback query value, and tags the request with an
 * EvneLinNest User-Agent holding the assembly version. It returns the body unparsed for the caller
 * to handle. A non-success status or any exception gives null, and exceptions are logged as
 * warnings.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Http;

namespace GarsaTec.Services.Api;

public class ChannelContentService : IChannelContentService
{
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

    private readonly HttpClient _httpClient;

    public ChannelContentService(HttpClient httpClient)
    {
        this._httpClient = httpClient;
    }

    public async Task<string?> Execute(string workId)
    {
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Get,
                ApiPath.Relative($"/api/channel/channel-content/{workId}?callback=dlchannel_content_api_callback"));
            request.Headers.UserAgent.Add(new ProductInfoHeaderValue("EvneLinNest", VersionService.Get() ?? ""));
            var response = await this._httpClient.SendAsync(request);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : null;
        }
        catch (Exception e)
        {
            Logger.Warn(e);
            return null;
        }
    }
}
