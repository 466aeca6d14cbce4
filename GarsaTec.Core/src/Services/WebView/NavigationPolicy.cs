/*
 * Maps a URL and window kind to a routing decision for the in-app browser without touching any
 * webview. ClassifyNavigation and ClassifyNewWindow take per-kind flags from WebViewPolicy and
 * pass host checks to UriUtil. The main-window methods compare string prefixes against domains
 * from the current HTTP settings. Results are enums or a small record, and acting on them is left
 * to the caller.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using GarsaTec.Constants;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.AppSettings.Models;
using GarsaTec.Utilities;

namespace GarsaTec.Services.WebView
{
    /// <summary>
    /// アプリ内ブラウザのナビゲーション・新規ウィンドウ要求の分類。
    /// webviewに触れない静的な判定のみを行う。
    /// </summary>
    public static class NavigationPolicy
    {
        /// <summary>
        /// 遷移許可判定。ウィンドウ種別ごとの設定に従って <see cref="UriUtil.ClassifyNavigation"/> で分類する。
        /// </summary>
        public static UriUtil.NavigationAction ClassifyNavigation(WebViewKind kind, string url, bool useVite)
        {
            // The profile flags decide whether EvneLin hosts and sign-in hosts may stay in the
            // app. useVite lets loopback URLs through.
            var profile = WebViewPolicy.For(kind);
            return UriUtil.ClassifyNavigation(url, ConstantValues.InnerHtmlDomain, useVite, profile.AllowsEvnelinInApp, profile.AllowsExternalLoginInApp);
        }

        /// <summary>
        /// `window.open` の分類。
        /// </summary>
        public static NewWindowDecision ClassifyNewWindow(WebViewKind kind, string url, Func<string> getLanguageCode)
        {
            // Null, unparsable, non-http(s) and user-info URLs are ignored. url ?? "" keeps the
            // record's Url non-null for a null input.
            if (UriUtil.ClassifyNewWindow(url) == UriUtil.NavigationAction.Block)
            {
                return new NewWindowDecision(NewWindowAction.Ignore, url ?? "");
            }
            // Kinds whose profile does not route in the window, and hosts outside the EvneLin
            // in-app set, go to the external browser before any product-specific rule is tried.
            if (!WebViewPolicy.For(kind).RoutesInWindow || UriUtil.CheckOutsider(url))
            {
                return new NewWindowDecision(NewWindowAction.OpenExternalBrowser, url);
            }

            // The checks below compare against the product domain from settings. Plain equality
            // means a query or trailing slash makes these two pages miss and fall through.
            var http = AppSettingsService.Instance.Http;
            if (url == Path.Combine(http.ProductWebDomain, "home-touch/opinion/contribution/=/feedback/play")
                || url == Path.Combine(http.ProductWebDomain, "pro/guide/playdrm"))
            {
                return new NewWindowDecision(NewWindowAction.OpenExternal, url);
            }
            // The combined string is used as a pattern. .* matches any path between the domain and
            // /faq/=/type/user, and Match is unanchored.
            if (Regex.Match(url, Path.Combine(http.ProductWebDomain, @".*/faq/=/type/user")).Success)
            {
                // The query holds only locale. For example, a code of en yields url?locale=en. The
                // language code is fetched only in this branch.
                var parameter = HttpUtility.ParseQueryString("");
                parameter.Add("locale", getLanguageCode());
                return new NewWindowDecision(NewWindowAction.OpenExternal, url + $"?{parameter}");
            }
            // Viewer URLs open externally only when they contain sample somewhere. Other viewer
            // URLs reach the final NavigateInApp.
            if (url == Path.Combine(http.ProductWebDomain, "home/guide/dlviewer")
                || (url.StartsWith(http.ViewerDomain) && url.Contains("sample")))
            {
                return new NewWindowDecision(NewWindowAction.OpenExternal, url);
            }

            return new NewWindowDecision(NewWindowAction.NavigateInApp, url);
        }

        /// <summary>
        /// メインウィンドウの遷移先の分類。
        /// </summary>
        public static MainRoute ClassifyMainNavigation(string replacedUri, bool isStoreTab, bool moveHistory, bool isRedirected)
        {
            // Checks run in a fixed order: store-tab downloads, trial, logout, then login page.
            // The first match wins, so a trial-domain URL ending in /logout is classified Trial.
            var http = AppSettingsService.Instance.Http;
            // Download prefixes count only in the store tab and not while moving through history.
            // Otherwise these URLs fall through to the later checks.
            if (isStoreTab && !moveHistory)
            {
                if (replacedUri.StartsWith(UriUtil.CombineUriToString(http.WebDomain, "home/download/=/product_id"))
                    || replacedUri.StartsWith(UriUtil.CombineUriToString(http.WebDomain, "home/serial/"))
                    || replacedUri.StartsWith(UriUtil.CombineUriToString(http.WebDomain, "pro/serial/")))
                {
                    return MainRoute.Download;
                }
            }

            if (replacedUri.StartsWith(http.TrialDomain))
            {
                return MainRoute.Trial;
            }

            // Besides the two known logout prefixes, a URI on any host that ends in /logout or
            // /logout/ counts.
            if (replacedUri.StartsWith(UriUtil.CombineUriToString(http.WebDomain, "/home/logout"))
                || replacedUri.StartsWith(UriUtil.CombineUriToString(http.CustomerDomain, "/access/logout"))
                || replacedUri.EndsWith("/logout")
                || replacedUri.EndsWith("/logout/"))
            {
                return MainRoute.Logout;
            }

            // Login-host URLs without /oauth2/ are blocked unless reached by a redirect, in which
            // case they force logout.
            if (UriUtil.IsLoginPageNavigation(replacedUri, http.LoginDomain))
            {
                if (!UriUtil.ShouldForceLogout(replacedUri, http.LoginDomain, isRedirected))
                {
                    return MainRoute.BlockLoginPage;
                }
                return MainRoute.ForceLogout;
            }

            return MainRoute.InApp;
        }

        /// <summary>
        /// ダウンロード・ビューア・体験版ドメインへの遷移の分類。該当しなければ null。
        /// </summary>
        public static MainRoute? ClassifyMainDownload(string url)
        {
            // Download and viewer prefixes are tested before trial. The result is null when none
            // of the three match.
            var http = AppSettingsService.Instance.Http;
            if (url.StartsWith(http.DownloadDomain) || url.StartsWith(http.ViewerDomain))
            {
                return MainRoute.Download;
            }
            if (url.StartsWith(http.TrialDomain))
            {
                return MainRoute.Trial;
            }
            return null;
        }

        public enum MainRoute
        {
            InApp,
            Download,
            Trial,
            Logout,
            ForceLogout,
            BlockLoginPage,
        }

        public enum NewWindowAction
        {
            Ignore,
            OpenExternalBrowser,
            OpenExternal,
            NavigateInApp,
        }

        /// <summary> `window.open` の判定結果。 </summary>
        public readonly record struct NewWindowDecision(NewWindowAction Action, string Url);
    }
}
