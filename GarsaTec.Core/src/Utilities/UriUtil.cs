/*
 * Parses and classifies URLs for the in-app browser. TryParseWebUri is the common gate:
 * classifiers first require an absolute http(s) URL without user info. They then compare the IDN
 * host with two allow lists (EvneLin sites and sign-in providers) or with the generated-HTML
 * origin. Both lists are static sets replaced wholesale under HostsLock, so a set is never
 * modified after it is assigned. A host under the transitional parent domain that is not listed
 * still counts as in-app, with a warning logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarsaTec.Utilities
{
    public class UriUtil
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 移行期間だけ暫定的にアプリ内表示を許可する EvneLin の親ドメイン。
        /// この配下のホストは許可リストに無くてもアプリ内表示とし、警告ログを出す。
        /// </summary>
        private const string TransitionalEvnelinParentDomain = "evnelin.com";

        /// <summary>
        /// EvneLin の単体サイトに限った許可リストの初期値。
        /// 現在の有効値は <see cref="AllowedEvnelinHosts"/> を使用する。
        /// </summary>
        public static readonly IReadOnlyList<string> DefaultAllowedEvnelinHosts = new[]
        {
            "www.evnelin.com",
            "ssl.evnelin.com",
            "ch.evnelin.com",
            "cs.evnelin.com",
            "download.evnelin.com",
            "login.evnelin.com",
            "play.evnelin.com",
            "trial.evnelin.com",
            "ci-en.evnelin.com",
            "play.evnelin.fun",
        };

        /// <summary>
        /// サインイン連携でアプリ内表示を許可する OAuth / IdP の単体ホストの初期値。
        /// </summary>
        public static readonly IReadOnlyList<string> DefaultAllowedExternalLoginHosts = new[]
        {
            "accounts.google.com",
            "api.twitter.com",
            "api.x.com",
            "x.com",
            "apac.account.amazon.com",
            "access.line.me",
            "auth.login.yahoo.co.jp",
            "login.yahoo.co.jp",
            "www.facebook.com",
            "mixi.jp",
        };

        private static readonly object HostsLock = new();

        /// <summary>
        /// Case-insensitive, so an upper-case listed host still matches. The field is reassigned
        /// with a new set, never mutated in place.
        /// </summary>
        private static HashSet<string> _allowedEvnelinHosts = new(DefaultAllowedEvnelinHosts, StringComparer.OrdinalIgnoreCase);
        private static HashSet<string> _allowedExternalLoginHosts = new(DefaultAllowedExternalLoginHosts, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 現在の許可ホストのコピー。
        /// </summary>
        public static IReadOnlyCollection<string> AllowedEvnelinHosts
        {
            get
            {
                lock (HostsLock)
                {
                    // Returns an array snapshot, so callers can enumerate it without holding the
                    // lock.
                    return _allowedEvnelinHosts.ToArray();
                }
            }
        }

        public static Uri CombineUri(string baseUri, string relativeOrAbsoluteUri)
        {
            // Standard Uri resolution. With a base path /x/, home/logout resolves to
            // /x/home/logout and /home/logout to /home/logout. An absolute second argument
            // replaces the base entirely.
            return new Uri(new Uri(baseUri), relativeOrAbsoluteUri);
        }

        public static string CombineUriToString(string baseUri, string relativeOrAbsoluteUri)
        {
            return CombineUri(baseUri, relativeOrAbsoluteUri).ToString();
        }

        /// <summary>
        /// EvneLin 単体サイトのホストを許可リストに追加する。
        /// 不正な値は無視する: DNS ホスト名か絶対URLのみ受け付ける。
        /// </summary>
        public static void AddAllowedEvnelinHosts(IEnumerable<string> urlsOrHosts)
        {
            lock (HostsLock)
            {
                // Copy-on-write: the new set is built from the current one and swapped in while
                // the lock is held.
                _allowedEvnelinHosts = WithHosts(_allowedEvnelinHosts, urlsOrHosts);
            }
        }

        /// <summary>
        /// サインイン連携の OAuth / IdP の単体ホストを許可リストに追加する。
        /// ホストの受け入れ規則は <see cref="AddAllowedEvnelinHosts"/> と同じ。
        /// </summary>
        public static void AddAllowedExternalLoginHosts(IEnumerable<string> urlsOrHosts)
        {
            lock (HostsLock)
            {
                _allowedExternalLoginHosts = WithHosts(_allowedExternalLoginHosts, urlsOrHosts);
            }
        }

        private static HashSet<string> WithHosts(HashSet<string> current, IEnumerable<string> urlsOrHosts)
        {
            // Works on a copy, so a partly applied batch is never visible. Duplicates collapse in
            // the set.
            var updated = new HashSet<string>(current, StringComparer.OrdinalIgnoreCase);
            foreach (var urlOrHost in urlsOrHosts)
            {
                if (string.IsNullOrWhiteSpace(urlOrHost))
                {
                    continue;
                }
                // An absolute URI contributes only its punycode IdnHost, the form the IsAllowed
                // methods are queried with. Otherwise a bare DNS name is added as written. Other
                // values, such as an IP address, are skipped.
                if (Uri.TryCreate(urlOrHost, UriKind.Absolute, out var parsed) && !string.IsNullOrEmpty(parsed.IdnHost))
                {
                    updated.Add(parsed.IdnHost);
                }
                else if (Uri.CheckHostName(urlOrHost) == UriHostNameType.Dns)
                {
                    updated.Add(urlOrHost);
                }
            }
            return updated;
        }

        /// <summary>テスト用: 許可リストを初期値に戻す。</summary>
        public static void ResetAllowedEvnelinHosts()
        {
            lock (HostsLock)
            {
                // Restores both lists, not just the EvneLin one.
                _allowedEvnelinHosts = new HashSet<string>(DefaultAllowedEvnelinHosts, StringComparer.OrdinalIgnoreCase);
                _allowedExternalLoginHosts = new HashSet<string>(DefaultAllowedExternalLoginHosts, StringComparer.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// ホスト名（IDN 正規化済み: <see cref="Uri.IdnHost"/>）が
        /// EvneLin 単体サイトの許可リストに含まれるか。
        /// </summary>
        public static bool IsAllowedEvnelinHost(string host)
        {
            // Null or empty hosts are never allowed.
            if (string.IsNullOrEmpty(host))
            {
                return false;
            }
            lock (HostsLock)
            {
                return _allowedEvnelinHosts.Contains(host);
            }
        }

        /// <summary>
        /// ホスト名（IDN 正規化済み）がサインイン連携の許可ホストに含まれるか。
        /// <see cref="IsAllowedEvnelinHost"/> とは独立した一覧で完全一致により判定する。
        /// </summary>
        public static bool IsAllowedExternalLoginHost(string host)
        {
            if (string.IsNullOrEmpty(host))
            {
                return false;
            }
            lock (HostsLock)
            {
                return _allowedExternalLoginHosts.Contains(host);
            }
        }

        /// <summary>
        /// URLが http(s) の絶対URLかを判定し、解析結果を返す。user-info付きのURLは拒否する:
        /// 見た目のホスト表記でオリジンを偽装できるため。
        /// </summary>
        public static bool TryParseWebUri(string url, out Uri uri)
        {
            // uri is null on every false return.
            uri = null;
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out var parsed))
            {
                return false;
            }
            // Only http and https pass, so about:, file: and javascript: URLs are rejected here.
            if (parsed.Scheme != Uri.UriSchemeHttps && parsed.Scheme != Uri.UriSchemeHttp)
            {
                return false;
            }
            if (!string.IsNullOrEmpty(parsed.UserInfo))
            {
                return false;
            }
            uri = parsed;
            return true;
        }

        /// <summary>
        /// EvneLin の単体サイトの https URLか。
        /// </summary>
        public static bool IsAllowedEvnelinUri(string url)
        {
            Uri parsed;
            // Also requires https, so an http URL to a listed host returns false. The transitional
            // parent-domain rule is not applied.
            return TryParseWebUri(url, out parsed)
                && parsed.Scheme == Uri.UriSchemeHttps
                && IsAllowedEvnelinHost(parsed.IdnHost);
        }

        /// <summary>
        /// 遷移先がアプリ内ブラウザの外で開くべきページか
        /// </summary>
        public static bool CheckOutsider(string url)
        {
            // URLs that fail to parse, or are not http(s), count as outside.
            if (!TryParseWebUri(url, out var uri))
            {
                return true;
            }

            // Any path starting with the FAQ detail prefix on www is forced external even though
            // the host is listed. The path comparison is case-sensitive.
            var host = uri.IdnHost;
            // https://www.evnelin.com/home-touch/faq/detail
            if (string.Equals(host, "www.evnelin.com", StringComparison.OrdinalIgnoreCase)
                && uri.AbsolutePath.StartsWith("/home-touch/faq/detail", StringComparison.Ordinal))
            {
                // 特例で外部として扱う
                return true;
            }
            // No scheme check here, so http to a listed host stays in-app. Sign-in hosts are not
            // consulted.
            return !IsInAppEvnelinHost(host);
        }

        /// <summary>
        /// 許可リストに加え、移行期間だけ暫定的に許可する
        /// <see cref="TransitionalEvnelinParentDomain"/> 配下のホスト。後者は警告ログを出す。
        /// </summary>
        private static bool IsInAppEvnelinHost(string host)
        {
            if (IsAllowedEvnelinHost(host))
            {
                return true;
            }
            if (IsTransitionalEvnelinHost(host))
            {
                // Logged on every call for such a host, not once.
                Logger.Warn("許可リストに無い EvneLin のホストをアプリ内で開きます(移行期間の暫定許可): " + host);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 暫定許可の対象。ドメイン偽装（evil.evnelin.com.example）はラベル末端の比較で除く。
        /// </summary>
        private static bool IsTransitionalEvnelinHost(string host)
        {
            // A dot must come before the parent domain. So sub.evnelin.com matches, while the bare
            // parent and hosts like notevnelin.com do not.
            return host.EndsWith("." + TransitionalEvnelinParentDomain, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// アプリ内ブラウザでの遷移先の扱い。
        /// </summary>
        public enum NavigationAction
        {
            /// <summary>アプリ内ブラウザで開く。</summary>
            InApp,
            /// <summary>既定のブラウザで開く。</summary>
            OpenExternal,
            /// <summary>遷移・表示ともに行わない。</summary>
            Block,
        }

        /// <summary>
        /// アプリ内ブラウザでの遷移先を分類する（生成HTMLのオリジン・
        /// <paramref name="allowLocalhost"/> 時の localhost・EvneLin のホスト・
        /// <paramref name="allowExternalLogin"/> 時の OAuth / IdP の単体ホスト）。
        /// 生成HTMLのホスト（<paramref name="innerHtmlHost"/>）でオリジンが一致しないものは
        /// <see cref="NavigationAction.Block"/> にする。
        /// </summary>
        public static NavigationAction ClassifyNavigation(string url, string innerHtmlHost, bool allowLocalhost, bool allowEvnelin = true, bool allowExternalLogin = false)
        {
            // Checks run in order and the first match wins. about:blank is tested before parsing
            // because TryParseWebUri would reject it, and it follows allowEvnelin.
            if (string.Equals(url, "about:blank", StringComparison.OrdinalIgnoreCase))
            {
                return allowEvnelin ? NavigationAction.InApp : NavigationAction.Block;
            }

            if (!TryParseWebUri(url, out var uri))
            {
                return NavigationAction.Block;
            }

            // Passes the generated-HTML origin (http, default port, exact host) or, when
            // allowLocalhost is set, any loopback host at any port.
            if (WebMessageOrigin.IsInnerHtmlOrigin(uri, innerHtmlHost)
                || (allowLocalhost && uri.IsLoopback))
            {
                return NavigationAction.InApp;
            }

            // The generated-HTML host failing the origin test, for example over https or on
            // another port, is blocked rather than opened externally.
            if (string.Equals(uri.IdnHost, innerHtmlHost, StringComparison.OrdinalIgnoreCase))
            {
                return NavigationAction.Block;
            }

            // Sign-in hosts need both the flag and https. An http URL to a listed sign-in host
            // falls through to the EvneLin test.
            if (allowExternalLogin
                && uri.Scheme == Uri.UriSchemeHttps
                && IsAllowedExternalLoginHost(uri.IdnHost))
            {
                return NavigationAction.InApp;
            }

            if (!allowEvnelin || !IsInAppEvnelinHost(uri.IdnHost))
            {
                return NavigationAction.OpenExternal;
            }

            return NavigationAction.InApp;
        }

        /// <summary>
        /// `window.open` / `target="_blank"` は新しいウィンドウを生成せず、既定のブラウザへ委譲する。
        /// http(s) の URL 以外はブロックする。
        /// </summary>
        public static NavigationAction ClassifyNewWindow(string url)
        {
            // Only whether parsing succeeds matters. Every valid http(s) URL, including app hosts,
            // maps to OpenExternal.
            if (!TryParseWebUri(url, out _))
            {
                return NavigationAction.Block;
            }
            return NavigationAction.OpenExternal;
        }

        /// <summary>
        /// 遷移先がログインページと同じスキーム・ホストか。
        /// `/oauth2/` を含むパスは除外する。
        /// </summary>
        public static bool IsLoginPageNavigation(string url, string loginDomain)
        {
            // If either side fails to parse the result is false, so an invalid loginDomain
            // disables the check.
            if (!TryParseWebUri(url, out var uri) || !TryParseWebUri(loginDomain, out var login))
            {
                return false;
            }
            // Compares scheme and host only, so any path on the login host counts unless it
            // contains /oauth2/. Ports are not compared.
            return string.Equals(uri.Scheme, login.Scheme, StringComparison.OrdinalIgnoreCase)
                && string.Equals(uri.IdnHost, login.IdnHost, StringComparison.OrdinalIgnoreCase)
                && !uri.AbsolutePath.Contains("/oauth2/", StringComparison.Ordinal);
        }

        /// <summary>
        /// リダイレクトでログインページへ移動した場合に強制ログアウトを発生させるかを判定する。
        /// リフレッシュトークン消失などを想定している。
        /// </summary>
        public static bool ShouldForceLogout(string url, string loginDomain, bool isRedirected)
        {
            // Without a redirect this is false even on the login page. NavigationPolicy then
            // returns BlockLoginPage instead of ForceLogout.
            return isRedirected && IsLoginPageNavigation(url, loginDomain);
        }
    }
}
