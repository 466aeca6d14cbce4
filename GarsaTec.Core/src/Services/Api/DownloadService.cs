/*
 * Sends one GET for a file URL and, on a 3xx reply with a Location header, returns the absolute
 * target and any Set-Cookie values. Any other status, a missing Location or any exception gives
 * null. This only works if the injected HttpClient does not follow redirects itself; otherwise the
 * 3xx never reaches this code.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.AppSettings;

namespace GarsaTec.Services.Api;

/// <summary>
/// ファイルの URL を要求し、転送先と認証クッキーを受け取る(転送は辿らない)
/// </summary>
public class DownloadService(HttpClient httpClient) : IDownloadService
{
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    /// <summary>転送の応答なら転送先と Set-Cookie を返す。転送でなければ null</summary>
    public async Task<DownloadRequest?> Execute(Uri uri)
    {
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Get, uri);
            request.Headers.UserAgent.Add(new ProductInfoHeaderValue("EvneLinNest", VersionService.Get() ?? ""));
            // Reads headers only; the body is never consumed, and the using releases the
            // connection.
            using var response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            var statusCode = (int)response.StatusCode;
            if (statusCode is < 300 or > 399 || response.Headers.Location is not Uri location)
            {
                Logger.Warn($"ダウンロードの転送先を取得できませんでした: status={statusCode}");
                return null;
            }

            return new DownloadRequest
            {
                Cookie = response.Headers.TryGetValues("Set-Cookie", out var cookies) ? string.Join(",", cookies) : "",
                Location = new Uri(uri, location)
            };
        }
        catch (Exception e)
        {
            Logger.Warn(e);
            return null;
        }
    }
}
