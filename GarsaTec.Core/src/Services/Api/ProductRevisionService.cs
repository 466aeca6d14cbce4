/*
 * Loads one page of a product's revision history by posting an act=show form with the product id
 * and page number; for example, page 2 sends page=2. The reply body goes through
 * TrimHtmlComment.Replace before it is parsed as a ProductRevisionResponse.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Http;
using GarsaTec.Utilities;

namespace GarsaTec.Services.Api;

public class ProductRevisionService : IProductRevisionService
{
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

    private readonly HttpClient _httpClient;

    public ProductRevisionService(HttpClient httpClient)
    {
        this._httpClient = httpClient;
    }

    public async Task<ProductRevisionResponse?> Execute(string workId, int page)
    {
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Post, ApiPath.Relative("/maniax/product/revision/ajax"));
            request.Headers.UserAgent.Add(new ProductInfoHeaderValue("EvneLinNest", VersionService.Get() ?? ""));
            // FormUrlEncodedContent URL-encodes the form, so the work id needs no escaping here.
            var parameters = new System.Collections.Generic.Dictionary<string, string>
            {
                { "act", "show" },
                { "product_id", workId },
                { "page", page.ToString() }
            };
            request.Content = new FormUrlEncodedContent(parameters);
            var response = await this._httpClient.SendAsync(request);
            // Null covers a non-success status, a JSON null body, and any exception from sending,
            // trimming or parsing; exceptions are logged as warnings.
            return response.IsSuccessStatusCode
                ? JsonSerializer.Deserialize<ProductRevisionResponse>(TrimHtmlComment.Replace(await response.Content.ReadAsStringAsync()))
                : null;
        }
        catch (Exception e)
        {
            Logger.Warn(e);
            return null;
        }
    }
}
