/*
 * Looks up a work's product summary and opens its download page in the host, but only when the URL
 * passes the download page guard. A missing summary or URL ends quietly, and a rejected URL is
 * only logged.
 */
using System;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.Messages;
using GarsaTec.Utilities;

namespace GarsaTec.Bridges.Dispatch.Handlers
{
    /// <summary>
    /// 「checkLicenseKey」コマンド。作品概要から DL ページの URL を引き、
    /// 許可ホスト(<see cref="DownloadPageUrlGuard"/>)の URL であればホストで開く。
    /// </summary>
    public sealed class CheckLicenseKeyHandler : ICommandHandler
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IBridgeApi api;
        private readonly ILibraryWindowHost host;

        public CheckLicenseKeyHandler(IBridgeApi api, ILibraryWindowHost host)
        {
            this.api = api;
            this.host = host;
        }

        public string Command => "checkLicenseKey";

        public async Task HandleAsync(BridgeRequest request)
        {
            var checkLicenseKey = request.GetData<CheckLicenseKeyMessage>();
            var productSummary = await api.GetProductSummaryAsync(checkLicenseKey.SiteId, checkLicenseKey.WorkId);

            // Covers both a null summary and a summary that has no download URL.
            if (productSummary?.DownloadUrl == null)
                return;

            // オープンリダイレクト防止: 許可ホストの URL のみ開く
            if (DownloadPageUrlGuard.TryGetNavigableUri(productSummary.DownloadUrl, out var navigableUri))
                host.Navigate(navigableUri.AbsoluteUri);
            else
                Logger.Warn("checkLicenseKey: 許可リスト外の DL ページ URL を開きませんでした");
        }
    }
}
