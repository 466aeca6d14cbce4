/*
 * Asks the API for update info and flattens the answer into one UpdateTarget per platform and
 * architecture pair. The body must carry a meta object whose code is OK, and a data object nested
 * by platform, then by architecture, then the UpdateInfo fields. For example, data
 * {"win":{"x64":{...},"arm64":{...}}} yields two targets, both with Platform "win".
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Http;

namespace GarsaTec.Services.Api;

public class CheckUpdateService : ICheckUpdateService
{
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

    private readonly HttpClient _httpClient;

    public CheckUpdateService(HttpClient httpClient)
    {
        this._httpClient = httpClient;
    }

    public async Task<List<UpdateTarget>> Execute()
    {
        // The list is created outside the try so that every exit returns it, including an
        // exception thrown midway through the loops. Such an exception can therefore leave a
        // partial list rather than an empty one.
        var updateTargets = new List<UpdateTarget>();
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Get, ApiPath.Relative("/home/api/native-app/nest/update/info"));
            request.Headers.UserAgent.Add(new ProductInfoHeaderValue("EvneLinNest", VersionService.Get() ?? ""));
            var response = await this._httpClient.SendAsync(request);

            if (!response.IsSuccessStatusCode)
                return updateTargets;

            var json = await response.Content.ReadAsStringAsync();
            var jsonNode = JsonNode.Parse(json);

            var meta = jsonNode != null ? JsonSerializer.Deserialize<Meta>(jsonNode["meta"]) : null;
            // The HTTP status alone is not enough: a 200 response whose meta code is anything but
            // OK still yields no targets.
            if (meta == null || meta.Code != HttpStatusCode.OK)
                return updateTargets;

            var data = jsonNode?["data"];
            if (data == null)
                return updateTargets;

            foreach (var platform in data.AsObject())
            {
                var platformName = platform.Key;
                if (platform.Value == null) continue;

                foreach (var architecture in platform.Value.AsObject())
                {
                    var architectureName = architecture.Key;

                    var updateInfo = JsonSerializer.Deserialize<UpdateInfo>(architecture.Value);
                    // A null UpdateInfo, as from a JSON null value, is skipped rather than added.
                    if (updateInfo != null)
                        updateTargets.Add(new UpdateTarget { Platform = platformName, Architecture = architectureName, UpdateInfo = updateInfo });
                }
            }
        }
        catch (Exception e)
        {
            Logger.Warn(e);
        }

        return updateTargets;
    }
}
