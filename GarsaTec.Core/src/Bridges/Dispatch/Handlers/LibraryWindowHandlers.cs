/*
 * Builds the full list of command handlers for the library window. The public overload forwards to
 * the internal one with a null service container, so normal callers get the default API clients
 * and tests can pass their own. The internal overload creates the record store, trial work store,
 * storage directories, path policy, API wrapper, analytics client and review cache once. It then
 * hands those same instances to every handler that takes them, so handlers that touch records,
 * reviews or folders work on shared objects. The window supplies only its own parts: responder,
 * dialogs, folder picker, download queue, host and the unauthorized callback.
 */
using System;
using System.Collections.Generic;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Services.Analytics;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Db;
using GarsaTec.Services.Http;
using GarsaTec.Services.Kvs;

namespace GarsaTec.Bridges.Dispatch.Handlers
{
    /// <summary>
    /// ライブラリウィンドウから届くコマンドのハンドラ束。
    /// 保存先・API・パスの規則はコアのホストクラスで組み、ウィンドウは自分の部品だけを渡す。
    /// </summary>
    public static class LibraryWindowHandlers
    {
        public static IEnumerable<ICommandHandler> Create(
            IBridgeResponder responder,
            IBridgeDialogs dialogs,
            IFolderPicker folderPicker,
            IDownloadQueue downloadQueue,
            ILibraryWindowHost host,
            Action onUnauthorized)
            => Create(responder, dialogs, folderPicker, downloadQueue, host, onUnauthorized, null);

        /// <param name="services">API クライアントのコンテナ。null は <see cref="ApiClients"/>(テストは SID を渡したコンテナを使う)</param>
        internal static IEnumerable<ICommandHandler> Create(
            IBridgeResponder responder,
            IBridgeDialogs dialogs,
            IFolderPicker folderPicker,
            IDownloadQueue downloadQueue,
            ILibraryWindowHost host,
            Action onUnauthorized,
            IServiceProvider? services)
        {
            // One record store is shared by the product, link, game start, download and delete
            // handlers, and it also backs the path policy below.
            var records = new ProductRecordStore(ProductAdditionalInfoService.GetInstance());
            var trialWorks = new TrialWorkStore(WorkService.GetInstance());
            var directories = new KvsStorageDirectories(new LibraryDirectoryService(), new CacheDirectoryService());
            // The path policy is built from the same directories and records the handlers receive,
            // so its checks see the same state they do.
            var pathPolicy = new BridgePathPolicy(directories, records);
            // The locale getter is passed as a delegate rather than as a value, and onUnauthorized
            // and the optional container go only to this API wrapper, not to each handler.
            var api = new BridgeApi(new LanguageService().GetLocale, responder, onUnauthorized, services);
            var analytics = ApiClients.Get<IFirebaseAnalyticsService>();
            var reviews = new ReviewCache();
            // Read once here and shared by the emulator profile handler and the game start
            // handler.
            var localEmulatorConfigPath = LocalEmulatorProfiles.GetInstalledConfigPath();

            return new ICommandHandler[]
            {
                new ProductsHandler(responder, api, records, host, TimeProvider.System),
                new ProductDetailHandler(responder, api, records),
                new AdditionalInfoHandler(responder, records),
                new SyncAdditionalHandler(responder, records),
                new SetRunAsAdminHandler(responder, records),
                new UnlinkExeHandler(responder, records, dialogs),
                new UnlinkHandler(responder, records, dialogs),
                new ChangeFileLinkHandler(responder, folderPicker, records),
                new CheckLicenseKeyHandler(api, host),
                new LanguageHandler(responder, host, api, analytics, new LanguageBridge().GetLanguage),
                new WorkTypesHandler(responder, api),
                new GetReviewHandler(responder, api, reviews),
                new PostReviewHandler(responder, api, reviews),
                new ChannelHandler(responder, api, () => AppSettingsService.Instance.Http.ChannelDomain),
                new CienHandler(responder, api),
                new TrialWorksHandler(responder, trialWorks),
                new LocalEmulatorProfilesHandler(responder, localEmulatorConfigPath),
                new StartGameHandler(responder, records, dialogs, host, localEmulatorConfigPath),
                new DownloadHandler(downloadQueue, records, api, dialogs, host),
                new DirectoryHandler(responder, folderPicker, directories, pathPolicy, dialogs),
                new OpenDirectoryHandler(pathPolicy, new ExplorerFolderOpener()),
                new ClearCacheDirectoryHandler(downloadQueue, directories, pathPolicy, dialogs, analytics),
                new DeleteFolderHandler(responder, records, trialWorks, pathPolicy, dialogs),
            };
        }
    }
}
