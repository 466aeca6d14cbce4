/*
 * Requests one page from the short-review endpoint with action=show, reviewed=1 and the page
 * number, and returns the deserialized reply, or null on a non-success status or any exception.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Http;
using System.Web;

namespace GarsaTec.Services.Api;


public class ReviewService(HttpClient httpClient) : IReviewService
{
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    public async Task<ReviewResponse?> Execute(int page = 1)
    {
        try
        {
            // The empty parsed collection serves as a query builder, giving URL-encoded text such
            // as action=show&reviewed=1&page=3.
            var queryString = HttpUtility.ParseQueryString("");
            queryString.Add("action", "show");
            queryString.Add("reviewed", "1");
            queryString.Add("page", page.ToString());
            var request = new HttpRequestMessage(HttpMethod.Get,
                ApiPath.Relative($"/home/mypage/short-review/ajax?{queryString}"));
            request.Headers.UserAgent.Add(new ProductInfoHeaderValue("EvneLinNest", VersionService.Get() ?? ""));
            var response = await httpClient.SendAsync(request);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // A body that parses to null ends as null directly, and one that fails to parse
                // ends as null through the catch.
                return JsonSerializer.Deserialize<ReviewResponse>(content);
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
