/*
 * Sends the request down the chain. While the response is a followable redirect with a Location,
 * the handler builds a new request for the target, disposes the old response and sends the new
 * request down again. Because each hop goes through base.SendAsync, inner handlers see every
 * destination and can refuse it. The final response that is not a redirect goes back to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace GarsaTec.Services.Http
{
    /// <summary>
    /// HTTP クライアントのリダイレクトを、転送先ホストを確かめながら自分で辿る処理
    /// </summary>
    /// <remarks>
    /// HttpClient の既定のリダイレクト処理は転送先ホストを見直さない。このハンドラは転送の都度に
    /// 新しいリクエストを後段へ送り、後段の DestinationGuardHandler が宛先を確かめる
    /// </remarks>
    public sealed class RedirectGuardHandler : DelegatingHandler
    {
        /// <summary>
        /// 辿る転送の上限回数
        /// </summary>
        public const int MaxRedirects = 10;

        /// <summary>
        /// 転送先へ引き継がないヘッダー
        /// </summary>
        private static readonly string[] DroppedHeaders = ["Cookie", "Authorization"];

        protected override async Task<HttpResponseMessage> SendAsync(
            HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            HttpResponseMessage response = await base.SendAsync(request, cancellationToken);
            int redirects = 0;
            // A redirect status without a Location header ends the loop, and that redirect
            // response itself is returned.
            while (IsRedirect(response.StatusCode) && response.Headers.Location != null)
            {
                // The counter holds hops already followed, so ten hops are allowed and an eleventh
                // redirect throws, after at most eleven requests.
                if (redirects >= MaxRedirects)
                {
                    response.Dispose();
                    throw new HttpRequestException($"リダイレクトが {MaxRedirects} 回を超えました");
                }

                // Built before the response is disposed, because the status and the Location
                // header are read from it.
                HttpRequestMessage redirected = CreateRedirectRequest(request, response);
                response.Dispose();
                request = redirected;
                response = await base.SendAsync(request, cancellationToken);
                redirects++;
            }
            return response;
        }

        /// <summary>
        /// 辿るリダイレクトの状態（301/302/303/307/308）
        /// </summary>
        private static bool IsRedirect(HttpStatusCode statusCode) => statusCode is
            HttpStatusCode.MovedPermanently or
            HttpStatusCode.Found or
            HttpStatusCode.SeeOther or
            HttpStatusCode.TemporaryRedirect or
            HttpStatusCode.PermanentRedirect;

        /// <summary>
        /// 転送先へ持たせるリクエストを組み立てる
        /// </summary>
        private static HttpRequestMessage CreateRedirectRequest(HttpRequestMessage request, HttpResponseMessage response)
        {
            // Location が相対でもリクエスト URI に相対解決する
            Uri location = response.Headers.Location!;
            if (!location.IsAbsoluteUri)
            {
                location = new Uri(request.RequestUri!, location);
            }

            // 301/302 は POST だけ、303 は HEAD 以外を取得へ替える（HttpClient の既定と同じ扱い）
            bool swapToGet = response.StatusCode switch
            {
                HttpStatusCode.MovedPermanently or HttpStatusCode.Found => request.Method == HttpMethod.Post,
                HttpStatusCode.SeeOther => request.Method != HttpMethod.Head,
                _ => false,
            };

            // 取得へ替えない場合だけ本文を引き継ぐ
            bool withBody = !swapToGet;
            // Keeps the HTTP version and version policy of the original request for each hop.
            HttpRequestMessage redirected = new(swapToGet ? HttpMethod.Get : request.Method, location)
            {
                Version = request.Version,
                VersionPolicy = request.VersionPolicy
            };
            if (withBody)
            {
                // Example: a POST answered with 307 or 308 stays a POST with the same content
                // object; answered with 302, it becomes a GET without a body.
                redirected.Content = request.Content;
            }

            // 引き継がないヘッダーを除いて写す
            foreach (KeyValuePair<string, System.Collections.Generic.IEnumerable<string>> header in request.Headers)
            {
                // Header names are compared case-insensitively, and Cookie and Authorization are
                // skipped so that credentials for the first host are not copied to the next one;
                // content headers travel with Content and are not part of this loop.
                if (System.Array.Exists(DroppedHeaders, name => System.StringComparer.OrdinalIgnoreCase.Equals(name, header.Key)))
                {
                    continue;
                }
                redirected.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            return redirected;
        }
    }
}
