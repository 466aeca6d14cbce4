/*
 * Downloads an update installer, verifies it and hands its path to the UI for launching, reporting
 * progress and outcome only through messenger messages. StartDownload takes a file name from the
 * update URL, creates a downloader, subscribes to its progress and completion events on the UI
 * scheduler, and then schedules the download. On completion the file is opened, checked for
 * checksum, publisher signature and newer version, and the open stream is kept in
 * _verifiedInstaller. ExecuteInstaller repeats the signature and version checks on that same
 * stream before sending its path. Failures go through Fail, and Close cancels the download and
 * releases the stream.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using NLog;
using GarsaTec.Constants;
using GarsaTec.Models;
using GarsaTec.Services.Download;
using GarsaTec.Services.Update;
using GarsaTec.ViewModels.Messages;

namespace GarsaTec.ViewModels;

public partial class UpdateWindowViewModel : ObservableObject
{
    /// <summary>
    /// Progress is forwarded only when the event counter is a multiple of this value: events 0, 100
    /// and 200 are posted, and events 1 to 99 are skipped.
    /// </summary>
    public const int ProgressPostInterval = 100;
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    private readonly IMessenger _messenger;
    private readonly UpdateWindowDependencies _deps;
    /// <summary>
    /// Assigning a new subscription disposes the previous one, so a restarted download stops
    /// receiving events from the older downloader.
    /// </summary>
    private readonly System.Reactive.Disposables.SerialDisposable
        _downloaderSubscription = new();
    private IFileDownloader? _downloader;
    private string _downloadPath = "";
    /// <summary>
    /// True from the start of DownloadAsync until the completion event or an exception; Close uses
    /// it to decide whether to cancel.
    /// </summary>
    private bool _isDownloading;

    private int _progressEventCount;

    /// <summary>
    /// 署名とチェックサムを検証済みの更新インストーラ本体です。
    /// 起動前にこのハンドルを保持し続け、保存後の差し替えを防ぎます。
    /// </summary>
    private FileStream? _verifiedInstaller;

    public UpdateWindowViewModel(
        IMessenger messenger,
        UpdateWindowDependencies deps,
        UpdateVersionInfo updateVersionInfo,
        bool autoStart)
    {
        _messenger = messenger;
        _deps = deps;
        UpdateVersionInfo = updateVersionInfo;
        AutoStart = autoStart;
    }

    public UpdateVersionInfo UpdateVersionInfo { get; }
    public bool AutoStart { get; }

    [ObservableProperty]
    public partial bool IsDownloadStarted { get; private set; }

    [ObservableProperty]
    public partial double ProgressPercentage { get; private set; }

    [ObservableProperty]
    public partial bool IsCompleted { get; private set; }

    public bool IsInstallerLaunched { get; private set; }

    /// <summary>
    /// WebView2 が使える状態になったときに呼び出します。
    /// 自動開始でダウンロード済みの場合、現在の進捗状態を送り直します。
    /// </summary>
    public void OnWebViewReady()
    {
        // Only an auto-started download can already be running when the web view becomes ready, so
        // only then is the state sent again.
        if (AutoStart && IsDownloadStarted) ResendProgress();
    }

    /// <summary>
    /// 画面の読み込みが終わったときに呼び出します。
    /// 自動開始の場合はダウンロードを開始します。
    /// </summary>
    public void OnPageLoaded()
    {
        if (AutoStart) StartDownload();
    }

    public void RequestDownload()
    {
        if (IsDownloadStarted)
            // 再度開かれた場合でも、進捗は保存済みの最終値から再表示する。
            ResendProgress();
        else
            StartDownload();
    }

    /// <summary>
    /// 「更新情報を開く」を要求します。
    /// </summary>
    public void RequestVersionInfo()
    {
        _messenger.Send(new ShowUpdateVersionInfoRequestedMessage(UpdateVersionInfo));
    }

    public void ExecuteInstaller()
    {
        // Keeps the installer from being launched a second time.
        if (IsInstallerLaunched) return;
        if (!IsCompleted || _verifiedInstaller is null)
        {
            Logger.Warn("Update: 検証済みのインストーラが無いため実行しません");
            return;
        }

        // The held stream is checked again just before launch, not only when the download
        // completed.
        if (!_deps.Verifier.IsSignedByPublisher(_verifiedInstaller))
        {
            Logger.Warn("Update: 実行直前の署名検証に失敗しました");
            ReleaseVerifiedInstaller();
            Fail(UpdateIncompleteEnum.Error);
            return;
        }

        // 署名済みでも古い版のインストーラは拒否する。
        if (!_deps.Verifier.IsNewerInstaller(_verifiedInstaller, UpdateVersionInfo))
        {
            ReleaseVerifiedInstaller();
            Fail(UpdateIncompleteEnum.Error);
            return;
        }

        // Set before the message is sent, so a repeated call returns at the first guard.
        IsInstallerLaunched = true;
        _messenger.Send(new RunInstallerRequestedMessage(_verifiedInstaller.Name));
    }

    public void StartDownload()
    {
        // 前回ダウンロードのハンドルがまだ残っていれば解放してから始める。
        ReleaseVerifiedInstaller();
        // 更新 URL をそのまま保存先に使わず、許可されたインストーラのファイル名だけを取り出す。
        var installerFileName = UpdatePackageValidator.GetInstallerFileName(UpdateVersionInfo?.UpdateUrl);
        // A null name means the URL was not accepted, so nothing is downloaded.
        if (installerFileName is null)
        {
            Logger.Warn("Update: 許可されていない更新 URL です (" + UpdateVersionInfo?.UpdateUrl + ")");
            Fail(UpdateIncompleteEnum.Error);
            return;
        }

        string directory;
        try
        {
            directory = _deps.PrepareUpdateDirectory();
        }
        catch (Exception e)
        {
            Logger.Error(e, "Update: 保存先フォルダを作成できませんでした");
            Fail(UpdateIncompleteEnum.Error);
            return;
        }

        var downloader = _deps.CreateDownloader();
        _downloader = downloader;
        // From here on RequestDownload resends progress instead of starting a second download.
        IsDownloadStarted = true;
        // The subscription exists before the download is scheduled, so no event is missed, and
        // ObserveOn makes the handlers update properties on the UI scheduler.
        _downloaderSubscription.Disposable = DownloaderEvents(downloader)
            .ObserveOn(_deps.UiScheduler)
            .Subscribe(OnDownloaderEvent);
        _downloadPath = Path.Combine(directory, installerFileName);
        // Locals fix the URL and path for the scheduled call even if StartDownload runs again
        // before it executes.
        var url = UpdateVersionInfo.UpdateUrl;
        var downloadPath = _downloadPath;
        // The task is discarded because DownloadAsync catches and logs its own exceptions.
        _deps.UiScheduler.Schedule(() => _ = DownloadAsync(downloader, url, downloadPath));
    }

    public void Close()
    {
        // After this Dispose, the serial disposable also disposes any subscription assigned to it
        // later.
        _downloaderSubscription.Dispose();

        // Cancels only a download still in flight; the cancel call is not awaited.
        if (_downloader is not null && _isDownloading) _downloader.CancelAsync();

        ReleaseVerifiedInstaller();
    }

    private async Task DownloadAsync(IFileDownloader downloader, string url, string downloadPath)
    {
        try
        {
            _isDownloading = true;
            await downloader.DownloadFileTaskAsync(url, downloadPath);
        }
        catch (Exception ex)
        {
            _isDownloading = false;
            Logger.Error(ex.Message);
        }
    }

    /// <summary>
    /// ダウンローダーから発生するイベント（進捗と完了）を購読可能な値のストリームに束ねます。
    /// </summary>
    private static IObservable<object> DownloaderEvents(IFileDownloader downloader)
    {
        // Both event kinds are merged into one stream of objects; Scheduler.Immediate attaches and
        // detaches the handlers synchronously on the subscribing thread.
        return Observable.Merge<object>(
            Observable.FromEventPattern<FileDownloadProgressEventArgs>(
                    handler => downloader.DownloadProgressChanged += handler,
                    handler => downloader.DownloadProgressChanged -= handler,
                    Scheduler.Immediate)
                .Select(pattern => pattern.EventArgs),
            Observable.FromEventPattern<AsyncCompletedEventArgs>(
                    handler => downloader.DownloadFileCompleted += handler,
                    handler => downloader.DownloadFileCompleted -= handler,
                    Scheduler.Immediate)
                .Select(pattern => pattern.EventArgs));
    }

    private void OnDownloaderEvent(object args)
    {
        // Arguments of any other type are ignored.
        switch (args)
        {
            case FileDownloadProgressEventArgs progressArgs:
                OnProgress(progressArgs.ProgressPercentage);
                break;
            case AsyncCompletedEventArgs completedArgs:
                _isDownloading = false;
                OnCompleted(completedArgs);
                break;
        }
    }

    private void OnProgress(double progressPercentage)
    {
        try
        {
            // Example: with an interval of 100, the 101st event (counter 100) updates
            // ProgressPercentage and posts a message, while the 2nd through 100th do not.
            if (_progressEventCount % ProgressPostInterval == 0)
            {
                ProgressPercentage = progressPercentage;
                _messenger.Send(new ShowUpdateProgressRequestedMessage(progressPercentage));
            }

            _progressEventCount++;
        }
        catch (Exception e)
        {
            Logger.Error(e.Message);
        }
    }

    private void OnCompleted(AsyncCompletedEventArgs args)
    {
        // Holds the opened stream until ownership passes to _verifiedInstaller, so the finally
        // block closes it if anything throws on the way.
        FileStream? fileToDispose = null;
        try
        {
            // A cancelled download is reported as Canceled, even if an error is also set.
            if (args.Cancelled)
            {
                Logger.Debug("Update: Canceled");
                Fail(UpdateIncompleteEnum.Canceled);
                return;
            }

            if (args.Error is not null)
            {
                Logger.Debug("Update: Error Occured");
                Logger.Error(args.Error.Message);
                Fail(UpdateIncompleteEnum.Error);
                return;
            }

            FileStream file;
            try
            {
                file = _deps.Verifier.Open(_downloadPath);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Update: ダウンロードしたファイルを開けませんでした");
                Fail(UpdateIncompleteEnum.Error);
                return;
            }
            fileToDispose = file;
            // Each check runs on the same open stream that is later kept and launched.
            if (!_deps.Verifier.VerifyChecksum(file, UpdateVersionInfo))
            {
                Logger.Debug("Update: Checksum Error");
                file.Dispose();
                Fail(UpdateIncompleteEnum.ChecksumMismatchError);
                return;
            }
            // チェックサムに加えて、保持しているハンドルの内容が発行元の署名付きであることも確認する。
            if (!_deps.Verifier.IsSignedByPublisher(file))
            {
                Logger.Warn("Update: インストーラの署名検証に失敗しました");
                file.Dispose();
                Fail(UpdateIncompleteEnum.Error);
                return;
            }
            if (!_deps.Verifier.IsNewerInstaller(file, UpdateVersionInfo))
            {
                file.Dispose();
                Fail(UpdateIncompleteEnum.Error);
                return;
            }

            _verifiedInstaller = file;
            // Ownership has moved to the field, so the finally block must not dispose it.
            fileToDispose = null;
            IsCompleted = true;
            // Set to 100 directly, because the throttling may have skipped the last progress
            // events.
            ProgressPercentage = 100;
            _messenger.Send(new ShowUpdateProgressRequestedMessage(ProgressPercentage));
            _messenger.Send(new ShowUpdateDownloadCompletedRequestedMessage());
        }
        catch (Exception e)
        {
            Logger.Error(e.Message);
            Fail(UpdateIncompleteEnum.Error);
        }
        finally
        {
            fileToDispose?.Dispose();
        }
    }

    private void Fail(UpdateIncompleteEnum reason)
    {
        // Clearing the started flag makes the next RequestDownload start a new download rather
        // than resend progress.
        _downloader = null;
        IsDownloadStarted = false;
        _messenger.Send(new ShowUpdateIncompleteDialogRequestedMessage(reason));
    }

    private void ResendProgress()
    {
        _messenger.Send(new ShowUpdateProgressRequestedMessage(ProgressPercentage));
        // Completion is resent only after the installer passed verification.
        if (IsCompleted) _messenger.Send(new ShowUpdateDownloadCompletedRequestedMessage());
    }

    private void ReleaseVerifiedInstaller()
    {
        // The flag and the stream are cleared together, so ExecuteInstaller never sees IsCompleted
        // true with no stream.
        IsCompleted = false;
        _verifiedInstaller?.Dispose();
        _verifiedInstaller = null;
    }
}
