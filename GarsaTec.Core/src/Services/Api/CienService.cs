/*
 * Looks up a list of Cien entries for one maker id by fetching a JSON document named after that id
 * and deserializing it. Non-success statuses, unparsable bodies and network errors all come back
 * as null, and the last two are also logged. A body that is JSON null also deserializes to null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Http;

namespace GarsaTec.Services.Api;

public class CienService : ICienService
{
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

    private readonly HttpClient _httpClient;

    public CienService(HttpClient httpClient)
    {
        this._httpClient = httpClient;
    }

    public async Task<List<Cien>?> Execute(string makerId)
    {
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Get, ApiPath.Relative($"/evnelin/lookup/{makerId}.json"));
            request.Headers.UserAgent.Add(new ProductInfoHeaderValue("EvneLinNest", VersionService.Get() ?? ""));
            var response = await this._httpClient.SendAsync(request);
            return response.IsSuccessStatusCode
                ? JsonSerializer.Deserialize<List<Cien>>(await response.Content.ReadAsStringAsync())
                : null;
        }
        catch (Exception e)
        {
            Logger.Warn(e);
            return null;
        }
    }
}
