/*
 * Fetches the full list of work types for a locale with the app's user agent and deserializes the
 * reply. Returns null on a non-success status, an unparsable body or any exception.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using static GarsaTec.Constants.LanguageEnum;
using GarsaTec.Models;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Http;
using System.Web;

namespace GarsaTec.Services.Api;

public class WorkTypeService(HttpClient httpClient) : IWorkTypeService
{
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    public async Task<WorkTypeResponse?> Execute(LanguageEvnelinEnum locale = LanguageEvnelinEnum.ja_JP)
    {
        try
        {
            // The empty parsed collection builds the encoded query, e.g. locale=ja_JP for the
            // default.
            var queryString = HttpUtility.ParseQueryString("");
            queryString.Add("locale", locale.ToString());
            var request = new HttpRequestMessage(HttpMethod.Get, ApiPath.Relative($"/home/api/native-app/nest/all/work/types?{queryString}"));
            request.Headers.UserAgent.Add(new ProductInfoHeaderValue("EvneLinNest", VersionService.Get() ?? ""));
            var response = await httpClient.SendAsync(request);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // A literal null JSON body also yields null, the same result as a failure.
                return JsonSerializer.Deserialize<WorkTypeResponse>(content);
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
