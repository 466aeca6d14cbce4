/*
 * Posts a rating for a work to the short-review endpoint as form fields and deserializes the JSON
 * reply. Any non-success status or exception yields null.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Http;

namespace GarsaTec.Services.Api;

public class ReviewRegisterService(HttpClient httpClient) : IReviewRegisterService
{
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    public async Task<ReviewRegisterResponse?> Execute(string workId, int rate)
    {
        try
        {
            var request = new HttpRequestMessage(
                HttpMethod.Post,
                ApiPath.Relative($"/home/mypage/short-review/ajax"));
            request.Headers.UserAgent.Add(new ProductInfoHeaderValue("EvneLinNest", VersionService.Get() ?? ""));
            // Form fields are action=post, product_id set to the work id, and point set to the
            // rate as text, e.g. rate 4 sends point=4; the rate is not range-checked here.
            var payload = new Dictionary<string, string>
            {
                { "action", "post" }, { "product_id", workId }, { "point", rate.ToString() }
            };
            request.Content = new FormUrlEncodedContent(payload!);
            var response = await httpClient.SendAsync(request);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // A literal null JSON body also returns null, and malformed JSON throws into the
                // catch below.
                return JsonSerializer.Deserialize<ReviewRegisterResponse>(content);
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
