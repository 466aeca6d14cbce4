/*
 * Builds the SocketsHttpHandler used for file downloads. It follows redirects and sends cookies
 * only when a container is given. When an E2E certificate hash is set, acceptance of the server
 * certificate depends only on matching that hash.
 */
using System.Net;
using System.Net.Http;
using GarsaTec.Utilities;

namespace GarsaTec.Services.Download;

/// <summary>
/// ファイルのダウンロードに使う HTTP ハンドラを作る
/// </summary>
public static class DownloaderHttpHandler
{
    /// <summary>
    /// ハンドラを作る
    /// </summary>
    /// <param name="cookies">送るクッキー。null はクッキーを持たない</param>
    public static SocketsHttpHandler Create(CookieContainer? cookies = null)
    {
        var handler = new SocketsHttpHandler
        {
            // 配布先への転送はハンドラが辿り、クッキーも転送先へ届ける
            AllowAutoRedirect = true,
            UseCookies = cookies is not null,
        };
        // With a null container, UseCookies is false, so the handler neither sends nor stores
        // cookies.
        if (cookies is not null)
            handler.CookieContainer = cookies;

        // E2E では指定の証明書 (SHA-256) だけを信頼する
        var hash = E2EOverrides.TrustedCertificateHash;
        if (hash is not null)
        {
            // The callback's result alone decides acceptance; the sslPolicyErrors argument is
            // discarded.
            handler.SslOptions.RemoteCertificateValidationCallback = (_, certificate, _, _) =>
                E2EOverrides.IsTrustedCertificate(certificate, hash);
        }
        return handler;
    }
}
