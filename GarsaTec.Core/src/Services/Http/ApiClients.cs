/*
 * Builds one lazily created dependency injection container of typed HTTP clients, one per service
 * interface, each with its own handler chain. Get resolves from that container, so the first call
 * runs Build with the default primary handler and with the SID read from settings. A request
 * passes, from outermost to innermost, through an optional redirect-following handler, a
 * destination check and an optional SID cookie handler. It then reaches the primary handler, which
 * neither follows redirects nor keeps cookies. Base addresses are read from settings when a client
 * is created, and the Cien host list is read on each check rather than when the container is
 * built.
 */
using System;
using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using GarsaTec.Services.Api;
using GarsaTec.Services.Analytics;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Download;
using GarsaTec.Utilities;

namespace GarsaTec.Services.Http
{
    /// <summary>
    /// API クライアントの DI コンテナ
    /// </summary>
    /// <remarks>
    /// 各クライアントが自分の HttpClient を使い、クッキーは持たない。SID は設定情報を読む
    /// ハンドラだけが Cookie のヘッダーへ書く
    /// </remarks>
    public static class ApiClients
    {
        /// <summary>
        /// 解析送信の送信先ホスト
        /// </summary>
        private const string Ga4Host = "www.google-analytics.com";

        /// <summary>
        /// ハンドラを作り直す間隔
        /// </summary>
        private static readonly TimeSpan HandlerLifetime = TimeSpan.FromMinutes(2);

        /// <summary>
        /// 本体が使うコンテナ
        /// </summary>
        private static readonly Lazy<ServiceProvider> Provider = new(() => Build(DefaultPrimaryHandler, null));

        /// <summary>
        /// サービスを取得する
        /// </summary>
        /// <typeparam name="T">サービスの種類</typeparam>
        public static T Get<T>() => Provider.Value.GetRequiredService<T>();

        /// <summary>
        /// 本体の HTTP 動作
        /// </summary>
        internal static HttpMessageHandler DefaultPrimaryHandler() => new HttpClientHandler
        {
            // 転送はリダイレクトの都度に転送先を見直すため、自動では辿らない
            AllowAutoRedirect = false,
            // 認証クッキーは SidCookieHandler が EvneLin SID だけを書く
            UseCookies = false,
            ServerCertificateCustomValidationCallback = E2EOverrides.CreateHttpClientValidator(E2EOverrides.TrustedCertificateHash),
        };

        /// <summary>
        /// 呼び出し窓口と、窓口ごとに認める転送先を登録してコンテナを組む
        /// </summary>
        /// <param name="primaryHandler">本体の HTTP 動作</param>
        /// <param name="getSid">SID を返す関数。null は設定情報</param>
        internal static ServiceProvider Build(Func<HttpMessageHandler> primaryHandler, Func<string?>? getSid)
        {
            // Each Build call starts from an empty collection, so each returned container has its
            // own client registrations and handler pools.
            ServiceCollection services = new();

            // 宛先の規則を1か所で決める
            HttpDestinationPolicy evnelinApi = HttpDestinationPolicy.EvnelinApi;
            // One policy object per kind of destination is shared by every client below, so a
            // change to a policy's rule affects all clients that use it.
            HttpDestinationPolicy download = HttpDestinationPolicy.Download;

            // 窓口ごとに登録する。SID を渡す規則を持つ窓口にだけ SidCookieHandler を置く
            AddClient<ILoginService, LoginService>(services, primaryHandler, getSid, ApiDomain, evnelinApi);
            // A sixth argument becomes the SID policy and adds a SidCookieHandler; login, product
            // revision, work type, update check, channel, Cien, trial size, release note,
            // analytics and speed clients pass none, so they get no SID cookie handler.
            AddClient<ILogoutService, LogoutService>(services, primaryHandler, getSid, ApiDomain, evnelinApi, evnelinApi);
            AddClient<IPurchaseListService, PurchaseListService>(services, primaryHandler, getSid, ApiDomain, evnelinApi, evnelinApi);
            AddClient<IProductSummaryService, ProductSummaryService>(services, primaryHandler, getSid, ApiDomain, evnelinApi, evnelinApi);
            AddClient<IProductDetailService, ProductDetailService>(services, primaryHandler, getSid, ApiDomain, evnelinApi, evnelinApi);
            AddClient<IProductRevisionService, ProductRevisionService>(services, primaryHandler, getSid, ApiDomain, evnelinApi);
            AddClient<IReviewService, ReviewService>(services, primaryHandler, getSid, ApiDomain, evnelinApi, evnelinApi);
            AddClient<IReviewRegisterService, ReviewRegisterService>(services, primaryHandler, getSid, ApiDomain, evnelinApi, evnelinApi);
            AddClient<IWorkTypeService, WorkTypeService>(services, primaryHandler, getSid, ApiDomain, evnelinApi);
            AddClient<ICheckUpdateService, CheckUpdateService>(services, primaryHandler, getSid, ApiDomain, evnelinApi);
            // チャンネルの窓口は ChannelDomain
            AddClient<IChannelContentService, ChannelContentService>(services, primaryHandler, getSid, ChannelDomain, evnelinApi);
            // Channel clients use a different base address but are checked against the same
            // EvnelinApi destination policy.
            AddClient<IChannelSearchService, ChannelSearchService>(services, primaryHandler, getSid, ChannelDomain, evnelinApi);
            // Cien の窓口は CienDomain のホストへの HTTPS に限る
            HttpDestinationPolicy cienPolicy = HttpDestinationPolicy.HttpsHosts(
                "Cien",
                () =>
                {
                    // The allowed host is the IDN form of the configured Cien domain, recomputed
                    // on every destination check, so a changed setting applies to the next
                    // request; the setting has to parse as an absolute URI for the check to run.
                    return new[] { new Uri(CienDomain()).IdnHost };
                });
            // No SID policy is passed, so the Cien client gets no SidCookieHandler.
            AddClient<ICienService, CienService>(services, primaryHandler, getSid, CienDomain, cienPolicy);
            // With followRedirects false, no RedirectGuardHandler is added, and since the primary
            // handler does not redirect automatically, 3xx responses reach the download service as
            // they are; its SID cookie is limited to Download destinations.
            AddClient<IDownloadService, DownloadService>(
                services, primaryHandler, getSid, baseAddress: null, download, download, followRedirects: false);
            // With no base address, the service must build absolute URIs, and their host has to
            // satisfy the Download policy.
            AddClient<ITrialFileSizeService, TrialFileSizeService>(services, primaryHandler, getSid, baseAddress: null, download);
            // Release notes may come from any host as long as the scheme is HTTPS.
            AddClient<IReleaseNoteService, ReleaseNoteService>(services, primaryHandler, getSid, baseAddress: null, HttpDestinationPolicy.HttpsOnly);

            // 解析送信は GA4 のホストに限る
            HttpDestinationPolicy analytics = HttpDestinationPolicy.HttpsHosts(
                "GA4",
                () => 
                {
                    // A single fixed host, compared case-insensitively against the request's IDN
                    // host.
                    return new[] { Ga4Host };
                });
            AddClient<IFirebaseAnalyticsService, FirebaseAnalyticsService>(services, primaryHandler, getSid, baseAddress: null, analytics);

            // 帯域の計測先のホストに限る
            HttpDestinationPolicy networkSpeedPolicy = HttpDestinationPolicy.HttpsHosts(
                "SpeedTest",
                () => 
                {
                    return new[] { "speed.cloudflare.com" };
                });
            // The speed check is limited to one fixed HTTPS host and carries no SID.
            AddClient<ICheckNetworkSpeedService, CheckNetworkSpeedService>(services, primaryHandler, getSid, baseAddress: null, networkSpeedPolicy);

            // The provider is returned to the caller, which owns it; Get keeps the one built
            // through the Lazy for the life of the process.
            return services.BuildServiceProvider();
        }

        /// <summary>
        /// EvneLin の API のサーバー
        /// </summary>
        private static string ApiDomain() => AppSettingsService.Instance.Http.ApiDomain;

        /// <summary>
        /// チャンネルのサーバー
        /// </summary>
        private static string ChannelDomain() => AppSettingsService.Instance.Http.ChannelDomain;

        /// <summary>
        /// Cien のサーバー
        /// </summary>
        private static string CienDomain() => AppSettingsService.Instance.Http.CienDomain;

        /// <summary>
        /// Registers TImplementation as a typed client for TClient and wires its handlers. Handlers
        /// added first sit outermost, so the order is redirect guard, destination guard, SID
        /// cookie, then the primary handler. Because the redirect guard is outside the destination
        /// guard, each hop it follows is checked again and gets a fresh SID decision.
        /// </summary>
        private static void AddClient<TClient, TImplementation>(
            IServiceCollection services,
            Func<HttpMessageHandler> primaryHandler,
            Func<string?>? getSid,
            Func<string>? baseAddress,
            HttpDestinationPolicy destinationPolicy,
            HttpDestinationPolicy? sidPolicy = null,
            bool followRedirects = true)
            where TClient : class
            where TImplementation : class, TClient
        {
            IHttpClientBuilder builder = services
                .AddHttpClient<TClient, TImplementation>(client =>
                {
                    // This action runs each time the factory creates an HttpClient, so a base
                    // address changed in settings applies to clients resolved later.
                    if (baseAddress != null)
                    {
                        // The Uri constructor throws if the setting is not an absolute URI.
                        client.BaseAddress = new Uri(baseAddress());
                    }
                })
                .ConfigurePrimaryHttpMessageHandler(primaryHandler)
                // 一定時間ごとにハンドラを作り直す
                .SetHandlerLifetime(HandlerLifetime);

            // Only clients that follow redirects get the guard; without it, 3xx responses are
            // returned unfollowed because the primary handler disables automatic redirects.
            if (followRedirects)
            {
                builder.AddHttpMessageHandler(() => new RedirectGuardHandler());
            }
            // Every client gets a destination guard, so no request leaves without matching its
            // policy.
            builder.AddHttpMessageHandler(() => new DestinationGuardHandler(destinationPolicy));

            // SID を渡す規則を持つ窓口にだけ SidCookieHandler を置く
            if (sidPolicy != null)
            {
                // This factory runs whenever the handler chain is rebuilt, at most once per
                // HandlerLifetime. A null getSid selects the constructor that reads SidService on
                // each send.
                builder.AddHttpMessageHandler(() => getSid != null
                    ? new SidCookieHandler(getSid, sidPolicy)
                    : new SidCookieHandler(sidPolicy));
            }
        }
    }
}
