/*
 * Fetches product details for one work number and lets the caller pick the locale, the is_ana flag
 * and the fields the server should return. Execute encodes these into the query string and
 * deserializes the reply as an array of ProductDetail. Any non-success status or exception gives
 * null.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;
using NLog;
using GarsaTec.Constants;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Http;

namespace GarsaTec.Services.Api;

public class ProductDetailService : IProductDetailService
{
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

    private readonly HttpClient _httpClient;
    /// <summary>
    /// Comma-joined list of field names, sent whenever the caller passes an empty fields string, so
    /// an empty string cannot be used to request no fields.
    /// </summary>
    private readonly string _defaultFields;

    public ProductDetailService(HttpClient httpClient)
    {
        _defaultFields = string.Join(",", ["age_category", "dl_format", "file_type", "intro_s", "machine", "options", "regist_date", "work_name", "work_name_kana", "work_type", "maker_id", "maker_name", "site_id", "image_main", "image_thum", "contents_file_size", "is_reserve_work", "workno", "contents_with_url", "os_types", "sales_date", "inservice", "on_sale"]);
        this._httpClient = httpClient;
    }

    public async Task<ProductDetail[]?> Execute(string workId, LanguageEnum.LanguageEvnelinEnum locale = LanguageEnum.LanguageEvnelinEnum.ja_JP, string fields = "", bool isAna = false)
    {
        try
        {
            // An empty parsed collection serves as a query builder: its ToString URL-encodes each
            // value, so the commas in the field list and any special characters in the work id are
            // escaped.
            var nameValueCollection = HttpUtility.ParseQueryString(string.Empty);
            nameValueCollection.Add("workno", workId);
            // Sends the enum member name, so ja_JP goes out as locale=ja_JP.
            nameValueCollection.Add("locale", locale.ToString());
            nameValueCollection.Add("is_ana", isAna ? "1" : "0");
            nameValueCollection.Add("fields", fields != "" ? fields : _defaultFields);
            var request = new HttpRequestMessage(HttpMethod.Get, ApiPath.Relative($"/home/api/native-app/nest/product/detail?{nameValueCollection}"));
            request.Headers.UserAgent.Add(new ProductInfoHeaderValue("EvneLinNest", VersionService.Get() ?? ""));
            var response = await this._httpClient.SendAsync(request);
            return response.IsSuccessStatusCode
                ? JsonSerializer.Deserialize<ProductDetail[]>(await response.Content.ReadAsStringAsync())
                : null;
        }
        catch (Exception e)
        {
            Logger.Warn(e);
            return null;
        }
    }
}
