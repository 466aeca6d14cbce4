/*
 * Rewrites a navigation target before routing. A viewer URL reached from the web domain without
 * the viewer button goes to the viewer work page, stays as is, or is redirected to the library. In
 * development builds, production-domain URLs are moved onto the development web host. The language
 * code comes from a delegate, which the internal constructor lets callers replace.
 */
using System;
using System.IO;
using System.Web;
using GarsaTec.Constants;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Kvs;

namespace GarsaTec.Utilities
{
    /// <summary>
    /// 不正な遷移先URLをfix
    /// </summary>
    public class UrlSucker
    {
        private readonly Func<string> _getLanguageCode;

        public UrlSucker() : this(() => new LanguageService().Get())
        {
        }

        internal UrlSucker(Func<string> getLanguageCode)
        {
            _getLanguageCode = getLanguageCode;
        }

        public string ReplaceUrl(string uri, string referrer, bool viewerButtonClicked)
        {
            var http = AppSettingsService.Instance.Http;
            var webDomain = http.WebDomain;
            // These are plain prefix tests, and uri and referrer must not be null.
            if (uri.StartsWith(http.ViewerDomain) && !viewerButtonClicked && referrer.StartsWith(webDomain))
            {
                // 購入済み作品ビューア
                if (uri.Contains("workno"))
                {
                    // パラメーターから作品IDを抽出してビューアの作品ページへ
                    var workId = HttpUtility.ParseQueryString(new Uri(uri).Query).Get("workno");
                    // A workno value wins: workno=ABC gives the viewer domain combined with
                    // #/work/ABC. Without a value, the URL still contains work and is returned
                    // unchanged below.
                    if (workId != null)
                    {
                        return Path.Combine(http.ViewerDomain, $"#/work/{workId}");
                    }
                }
                if (uri.Contains("work"))
                {
                    // https://viewer.evnelin.com/full/work/=/product_id/RJ180773_trial_mov1/os/win/browser/edge/locale/en_US/
                    // https://viewer.evnelin.com/home/work/=/product_id/RJ243894/playback/1/time/0/total/4/os/win/browser/edge/locale/en_US
                    // ビューアページ自体のリロードの場合はそのままリダイレクト許可
                    return uri;
                }
                // Reached only for viewer URLs containing neither workno nor work. The language is
                // read only here.
                var languageCode = _getLanguageCode();
                // 購入済み作品ビューアのトップページへ移動したと予想し
                // Libraryのトップページへリダイレクト
                var parameter = HttpUtility.ParseQueryString("");
                parameter.Add("locale", languageCode);
                // For example, a code of en gives BaseUrl followed by library?locale=en.
                return $"{ConstantValues.BaseUrl}library?{parameter}";
            }

            // 開発環境では本番DLsiteのURLを開発用ドメインに書き換える
            if (AppEnvironment.IsDevelopment)
            {
                var prodDomain = http.ProductWebDomain;
                // Login and login-finish query URLs keep the production domain and are returned
                // untouched.
                if (uri.StartsWith(UriUtil.CombineUriToString(prodDomain, "/home/login/=/_query/")) ||
                    uri.StartsWith(UriUtil.CombineUriToString(prodDomain, "/home/login/finish/=/_query/")))
                {
                    return uri;
                }

                if (uri.StartsWith(prodDomain))
                {
                    // Only the host changes, and scheme, path and query are kept. Port -1 drops
                    // any explicit port so the scheme default applies.
                    var localHost = new Uri(http.WebDomain).Host;
                    var uriBuilder = new UriBuilder(new Uri(uri))
                    {
                        Host = localHost,
                        Port = -1
                    };
                    return uriBuilder.Uri.AbsoluteUri;
                }
            }

            return uri;
        }
    }
}
