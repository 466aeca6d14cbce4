/*
 * Fetches one work's summary for a site and returns null on invalid ids, a non-success status, a
 * missing entry or any exception. The request carries the app's user agent token and an
 * XMLHttpRequest marker header. The response is read as a map keyed by work id.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Http;
using GarsaTec.Utilities;

namespace GarsaTec.Services.Api;

public class ProductSummaryService(HttpClient httpClient) : IProductSummaryService
{
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    public async Task<ProductSummary?> Execute(string siteId, string workId)
    {
        // Both ids go into the URL path, so they are checked before any request is built.
        if (!SiteIdValidator.IsValid(siteId) || !WorkIdValidator.IsValid(workId))
        {
            Logger.Warn("作品サマリーの取得を止めました: siteId または workId の形式が不正です");
            return null;
        }

        try
        {
            var request = new HttpRequestMessage(HttpMethod.Get, ApiPath.Relative($"{siteId}/user/product/summary/=/products/{workId}"));
            request.Headers.UserAgent.Add(new ProductInfoHeaderValue("EvneLinNest", VersionService.Get() ?? ""));
            request.Headers.Add("X-Requested-With", "XMLHttpRequest");
            var response = await httpClient.SendAsync(request);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();

                var results = JsonSerializer.Deserialize<Dictionary<string, ProductSummary>>(content);

                // Only the entry under the requested work id is used; other keys in the response
                // are ignored.
                if (results != null && results.TryGetValue(workId, out var product))
                {
                    return product;
                }
        
                return null;
            }

            return null;
        }
        catch (Exception e)
        {
            Logger.Warn(e);
            return null;
        }
    }
}
