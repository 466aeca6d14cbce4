/*
 * Runs a global product search keyed by a play id and returns the response body as an unparsed
 * string. The id goes into the query next to a fixed content=all filter, and the request carries
 * the same EvneLinNest User-Agent as the other API services.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Http;

namespace GarsaTec.Services.Api;

public class ChannelSearchService : IChannelSearchService
{
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

    private readonly HttpClient _httpClient;

    public ChannelSearchService(HttpClient httpClient)
    {
        this._httpClient = httpClient;
    }

    public async Task<string?> Execute(string playId)
    {
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Get,
                ApiPath.Relative($"/search/api/global-search/product?play_id={playId}&content=all"));
            request.Headers.UserAgent.Add(new ProductInfoHeaderValue("EvneLinNest", VersionService.Get() ?? ""));
            var response = await this._httpClient.SendAsync(request);
            // Null means either a non-success status or a thrown exception, and callers cannot
            // tell the two apart.
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : null;
        }
        catch (Exception e)
        {
            Logger.Warn(e);
            return null;
        }
    }
}
