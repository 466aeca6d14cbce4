using System;

namespace GarsaTec.Utilities
{
    /// <summary>
    /// WebMessageReceived のメッセージ送信元（source）をアプリ側オリジンと
    /// 厳密に比較するための判定。
    /// 末尾の一致では判定しない: <c>evil-nest.example</c> / <c>nest.example.attacker.example</c> を通してしまう。
    /// ユーザ情報（<c>localhost@evil.example</c> 等）やポート違いによる偽装も拒否する。
    /// 生成HTML：http + 生成HTMLドメインの厳密一致（既定ポート）。
    /// 開発時の Vite オリジン：<see cref="ViteHost"/> + 厳密なポート一致。
    /// </summary>
    public static class WebMessageOrigin
    {
        /// <summary>
        /// 開発時（Vite 使用時）の信頼オリジンのホスト。
        /// </summary>
        public const string ViteHost = "localhost";

        /// <summary>
        /// <paramref name="source"/> がアプリ側から送られたメッセージかどうか。
        /// </summary>
        /// <param name="source">送信元URI。null・空・絶対URIでない・スキーム不一致は一致しない。</param>
        /// <param name="innerHtmlDomain">生成HTMLのドメイン。</param>
        /// <param name="useVite">UIの配信元が Vite 開発サーバか。</param>
        /// <param name="vitePort">
        /// <paramref name="useVite"/> が true の場合の Vite 開発サーバのポート。null の場合は 80 と照合する。
        /// </param>
        public static bool IsTrusted(string source, string innerHtmlDomain, bool useVite, int? vitePort)
        {
            if (string.IsNullOrEmpty(source) || !Uri.TryCreate(source, UriKind.Absolute, out var uri))
            {
                return false;
            }

            // An https source is rejected in both the Vite and generated-HTML modes.
            if (uri.Scheme != Uri.UriSchemeHttp)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(uri.UserInfo))
            {
                // http://localhost@evil.example/ などオリジンを偽装する形式を拒否
                return false;
            }

            if (useVite)
            {
                return string.Equals(uri.Host, ViteHost, StringComparison.OrdinalIgnoreCase)
                    && uri.Port == (vitePort ?? 80);
            }
            return IsInnerHtmlOrigin(uri, innerHtmlDomain);
        }

        /// <summary>
        /// 生成HTMLのオリジンか。http・既定ポート・ユーザ情報なし・ホストの完全一致。
        /// </summary>
        public static bool IsInnerHtmlOrigin(Uri uri, string innerHtmlDomain)
        {
            // IsDefaultPort means 80 for http, so an explicit :80 passes and any other port fails.
            return uri.IsAbsoluteUri
                && uri.Scheme == Uri.UriSchemeHttp
                && uri.IsDefaultPort
                && string.IsNullOrEmpty(uri.UserInfo)
                && string.Equals(uri.Host, innerHtmlDomain, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// ログ用の送信元表記。パス・クエリは出さない。
        /// スキーム・ホスト（・既定外のポート）のみ / 不正なものは一律
        /// </summary>
        public static string Describe(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return "(empty)";
            }
            // Absolute URIs without an authority have an empty Host and are reported as invalid.
            if (!Uri.TryCreate(source, UriKind.Absolute, out var uri) || string.IsNullOrEmpty(uri.Host))
            {
                return "(invalid)";
            }
            // Only scheme, host and port are logged, so tokens in queries or paths never reach the
            // log.
            return uri.IsDefaultPort ? $"{uri.Scheme}://{uri.Host}" : $"{uri.Scheme}://{uri.Host}:{uri.Port}";
        }
    }
}
