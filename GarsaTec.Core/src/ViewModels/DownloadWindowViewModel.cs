/*
 * Pushes snapshots of the download queue and its additional info to the download page as messenger
 * messages. The constructor subscribes to the pipeline notice stream at once, and the
 * WebView-ready and page-loaded hooks send as well. Each send re-reads data through the dependency
 * functions instead of caching it. Notices keep triggering sends until Close disposes the
 * subscription.
 */
using CommunityToolkit.Mvvm.Messaging;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using GarsaTec.Models.LiteDB;
using GarsaTec.Models.Messages;
using GarsaTec.Services.Download;
using GarsaTec.ViewModels.Messages;

namespace GarsaTec.ViewModels;

/// <summary>
/// ダウンロードウィンドウの ViewModel。
/// キュー・付加情報の送信、パイプライン通知の受信を担う。
/// </summary>
public sealed class DownloadWindowViewModel
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    private readonly IMessenger _messenger;
    private readonly DownloadWindowDependencies _deps;
    private readonly IDisposable _noticesSubscription;

    public DownloadWindowViewModel(IMessenger messenger, DownloadWindowDependencies deps)
    {
        _messenger = messenger;
        _deps = deps;

        // Because the subscription starts here, notices that arrive before the page has loaded
        // still cause sends, and OnPageLoaded sends both kinds again afterwards.
        _noticesSubscription = deps.Notices.Subscribe(OnNotice);
    }

    /// <summary>WebView2 が Ready になった時にキューを送信する。</summary>
    public void OnWebViewReady() => SendQueue();

    /// <summary>ページロード完了時にキューと付加情報を送信する。</summary>
    public void OnPageLoaded()
    {
        SendQueue();
        SendAdditionalInfo();
    }

    /// <summary>パイプライン通知の購読を解除する。</summary>
    public void Close() => _noticesSubscription.Dispose();

    /// <summary>
    /// Only QueueChanged and WorkExtracted cause a send; any other notice value is ignored.
    /// </summary>
    private void OnNotice(DownloadPipelineNotice notice)
    {
        switch (notice)
        {
            case DownloadPipelineNotice.QueueChanged:
                SendQueue();
                break;

            case DownloadPipelineNotice.WorkExtracted:
                SendAdditionalInfo();
                break;

        }
    }

    /// <summary>現在のキューをダウンロード画面に送信する。</summary>
    private void SendQueue()
    {
        try
        {
            // ToList copies the returned tasks into a new list, so the message carries the queue
            // as it stood at send time.
            _messenger.Send(new ShowDownloadQueueRequestedMessage(_deps.GetTasks().ToList()));
        }
        catch (Exception ex)
        {
            // The exception is logged and swallowed, so a failed read or send never propagates to
            // the caller, which may be the notice subscription.
            Logger.Error(ex, "ダウンロード画面へのキューの送信に失敗しました");
        }
    }

    /// <summary>付加情報をダウンロード画面に送信する。</summary>
    private void SendAdditionalInfo()
    {
        try
        {
            // The records are materialized into a list once, before the dictionary that the
            // message carries is built from them.
            var additionalInfo = ProductAdditionalInfo.MakeAdditionalDictionary(_deps.GetProductRecords().ToList());
            _messenger.Send(new ShowDownloadAdditionalInfoRequestedMessage(additionalInfo));
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "ダウンロード画面への付加情報の送信に失敗しました");
        }
    }
}

/// <summary>
/// ダウンロードウィンドウが必要とするサービス群を束ねた依存オブジェクト。
/// </summary>
public sealed class DownloadWindowDependencies
{
    /// <summary>パイプライン通知ストリーム。</summary>
    public required IObservable<DownloadPipelineNotice> Notices { get; init; }

    /// <summary>キューの全タスクを返す関数。</summary>
    public required Func<IReadOnlyList<DownloadWorkTask>> GetTasks { get; init; }

    /// <summary>付加情報の全レコードを返す関数。</summary>
    public required Func<IEnumerable<ProductAdditionalInfo>> GetProductRecords { get; init; }
}
