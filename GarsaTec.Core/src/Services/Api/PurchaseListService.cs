/*
 * Fetches one page of purchases for a locale and classifies the outcome as Success, Unauthorized
 * or Failed instead of throwing. A retry wrapper is added for Failed results. Execute never
 * returns null: a bad body, missing data, another error status or an exception each yields a fresh
 * Failed response.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text.Json;
using static GarsaTec.Constants.LanguageEnum;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Http;
using System.Web;
using NLog;

namespace GarsaTec.Services.Api;

public class PurchaseListService(HttpClient httpClient) : IPurchaseListService
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>ネットワーク・一過性エラー時のリトライ間隔</summary>
    private static readonly TimeSpan[] RetryDelays = [TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2)];

    public async Task<PurchaseListResponse> Execute(LanguageEvnelinEnum locale = LanguageEvnelinEnum.ja_JP, int page = 1)
    {
        try
        {
            // The empty parsed collection serves as a query builder whose text is URL-encoded,
            // e.g. locale=ja_JP&page=2.
            var queryString = HttpUtility.ParseQueryString("");
            queryString.Add("locale", locale.ToString());
            queryString.Add("page", page.ToString());
            var request = new HttpRequestMessage(HttpMethod.Get,
                ApiPath.Relative($"/home/api/native-app/nest/purchases?{queryString}"));
            request.Headers.UserAgent.Add(new ProductInfoHeaderValue("EvneLinNest", VersionService.Get() ?? ""));
            var response = await httpClient.SendAsync(request);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                var result = JsonSerializer.Deserialize<PurchaseListResponse>(content);
                if (result == null)
                {
                    // 成功コードだが本文が読めない。メンテ本文等を success にすると件数0件と誤認するため failed にする
                    Logger.Warn($"購入一覧の取得に失敗しました(本文が null): page={page}");
                    return new PurchaseListResponse { Status = PurchaseListStatus.Failed };
                }

                if (result.Data == null)
                {
                    // サーバ障害の短絡応答(data 欠落)。success にすると件数0件と誤認するため failed にする
                    Logger.Warn($"購入一覧の取得に失敗しました(data が無い): page={page}");
                    return new PurchaseListResponse { Status = PurchaseListStatus.Failed };
                }

                // Status is assigned here, so Success is reported only after both the body and its
                // data were present.
                result.Status = PurchaseListStatus.Success;
                return result;
            }

            // HTTP 400 is treated as not logged in, a distinct status that the retry wrapper
            // returns at once.
            if (response.StatusCode == HttpStatusCode.BadRequest)
            {
                Logger.Warn($"購入一覧の取得に失敗しました(未ログイン): page={page}");
                return new PurchaseListResponse { Status = PurchaseListStatus.Unauthorized };
            }

            Logger.Warn($"購入一覧の取得に失敗しました: page={page}, status={(int)response.StatusCode}");
            return new PurchaseListResponse { Status = PurchaseListStatus.Failed };
        }
        catch (Exception e)
        {
            Logger.Warn(e, $"購入一覧の取得に失敗しました: page={page}");
            return new PurchaseListResponse { Status = PurchaseListStatus.Failed };
        }
    }

    /// <summary>
    /// Failed(一過性のネットワーク等)のみ短間隔で再取得する。
    /// Unauthorized / Success はネットワーク問題ではないため即返す。
    /// </summary>
    public async Task<PurchaseListResponse> ExecuteWithRetry(
        LanguageEvnelinEnum locale = LanguageEvnelinEnum.ja_JP, int page = 1)
    {
        var retry = 0;
        while (true)
        {
            var result = await Execute(locale, page);
            // Example: three Failed results run with retry at 0, 1, then 2; 2 equals the array
            // length, so the third Failed is returned after 3 s of waiting in total.
            if (result.Status != PurchaseListStatus.Failed || retry >= RetryDelays.Length)
                return result;

            await Task.Delay(RetryDelays[retry]);
            retry++;
        }
    }
}
