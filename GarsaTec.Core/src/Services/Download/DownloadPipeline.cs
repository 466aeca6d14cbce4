/*
 * Runs a serial queue of works, each with a list of files. Files are downloaded one at a time into
 * the cache directory. The work's archive is then extracted into a temporary folder, checked,
 * moved into the library and recorded. Enqueue and RetryTask append the same instance to both
 * _downloadWorkList and _downloadWorkQueue, so one index addresses a work in either, and each
 * append to the queue reaches ShiftWork through CollectionChanged. _busy, _downloadWorkIndex and
 * _downloadFileIndex form the cursor: ShiftWork starts the work at the cursor, downloader events
 * arrive on the UI scheduler and chain to the next file or to extraction, and the cancel, error,
 * failure and done paths call Shift, which advances the cursor and calls ShiftWork again.
 * Progress, stage changes and one-shot notices reach the UI only through the three subjects, and
 * Publish drops them once the pipeline is disposed.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using NLog;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Models.Messages;
using GarsaTec.Constants;
using GarsaTec.Models;
using GarsaTec.Services.Api;
using GarsaTec.Services.Extract;
using GarsaTec.Utilities;

namespace GarsaTec.Services.Download;

/// <summary>
/// ダウンロード → 解凍 → 保存の作品キューを管理する。
/// 進捗とエラーは <see cref="Progress"/> と <see cref="Notices"/> で UI へ届ける。
///
/// 状態と進捗は BehaviorSubject / Subject に流す。
/// </summary>
public sealed class DownloadPipeline : IDisposable
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Passed to FromEventPattern so that attaching and detaching the event handlers runs
    /// synchronously on the subscribing thread rather than being scheduled elsewhere.
    /// </summary>
    private static readonly IScheduler ImmediateEventScheduler = System.Reactive.Concurrency.Scheduler.Immediate;

    /// <summary>
    /// Supplies the schedulers, time source, extractors, downloader factory, directories, record
    /// store and optional analytics used below.
    /// </summary>
    private readonly DownloadPipelineDependencies _deps;
    /// <summary>
    /// Starts as Idle; as a BehaviorSubject it hands the latest state to each new subscriber, and
    /// CurrentState reads the same value. Its IsDisposed flag also serves as the pipeline's
    /// disposed flag in Publish and Dispose.
    /// </summary>
    private readonly BehaviorSubject<PipelineState> _state = new(PipelineState.Idle);
    /// <summary>
    /// Carries one report per sampled progress event of the file being downloaded.
    /// </summary>
    private readonly Subject<DownloadProgressReport> _progress = new();
    private readonly Subject<DownloadPipelineNotice> _notices = new();
    /// <summary>
    /// Merged ProgressUpdate stream of both extractors, kept so Dispose can detach the handlers.
    /// </summary>
    private readonly IDisposable _extractProgressSubscription;

    /// <summary>DownloadProgressChanged が飛ぶ回数に対する記録の間隔。</summary>
    private const int ProgressLogInterval = 50;

    /// <summary>ダウンロードの進捗の記録を残す上限。これを超えたら古いものから落とす。</summary>
    internal const int MaxProgressTimeRecords = 800;

    /// <summary>
    /// Set when DownloadAsync begins a file and cleared on completion, failure or the switch to
    /// extraction; DownloadAsync does nothing while it is set, so a second start cannot create a
    /// second downloader for the same work.
    /// </summary>
    private bool _isDownloading;
    /// <summary>
    /// Cursor into the queue and into the current work's file tasks. The work index only grows
    /// (Shift and the skip loop in ShiftWork), and Shift puts the file index back to 0 for each new
    /// work.
    /// </summary>
    private int _downloadWorkIndex, _downloadFileIndex;
    /// <summary>
    /// Same instances in the same order as _downloadWorkQueue; it backs the public Tasks list.
    /// </summary>
    private readonly List<DownloadWorkTask> _downloadWorkList = [];
    /// <summary>
    /// Observable twin of _downloadWorkList; each addition raises CollectionChanged, which runs
    /// ShiftWork.
    /// </summary>
    private readonly ObservableCollection<DownloadWorkTask> _downloadWorkQueue = [];
    /// <summary>現在のダウンロードの購読（1 件ずつ直列に処理するのでこれは 1 つ）。</summary>
    private readonly SerialDisposable _downloaderSubscription = new();
    /// <summary>
    /// True from the moment ShiftWork starts a work until Shift moves past it, including while
    /// paused or extracting. While it is set ShiftWork only refreshes the queue view, so the cursor
    /// cannot move under an awaiting download or extraction.
    /// </summary>
    private bool _busy;
    /// <summary>
    /// Counts progress events across all files and works; it only drives the one-in-50 debug log.
    /// </summary>
    private int _progressEventCount;
    /// <summary>
    /// Downloader for the current file; null when nothing is downloading, which makes Pause and
    /// Resume ignore the call.
    /// </summary>
    private IFileDownloader? _downloader;

    public DownloadPipeline(DownloadPipelineDependencies dependencies)
    {
        _deps = dependencies;
        // Any change to the queue, including RetryTask's append, tries to start the next work; if
        // one is already running, ShiftWork only sends QueueChanged.
        _downloadWorkQueue.CollectionChanged += (_, _) => AddDownloadWorkTask();
        // Extraction progress from either extractor is moved onto the UI scheduler before
        // SetExtractProgress touches the list.
        _extractProgressSubscription = Observable
            .Merge(ExtractProgressOf(_deps.ZipExtractor), ExtractProgressOf(_deps.RarExtractor))
            .ObserveOn(_deps.UiScheduler)
            .Subscribe(SetExtractProgress);
    }

    /// <summary>キューの中身。</summary>
    public IReadOnlyList<DownloadWorkTask> Tasks => _downloadWorkList;

    /// <summary>状態の遷移。</summary>
    public IObservable<PipelineState> State => _state.GuardSubscribers(OnSubscriberError);

    /// <summary>現在の状態。</summary>
    public PipelineState CurrentState => _state.Value;

    /// <summary>ダウンロード中の進捗。</summary>
    public IObservable<DownloadProgressReport> Progress => _progress.GuardSubscribers(OnSubscriberError);

    /// <summary>単発のメッセージ。</summary>
    public IObservable<DownloadPipelineNotice> Notices => _notices.GuardSubscribers(OnSubscriberError);

    /// <summary>
    /// Only logs the failing notification; it does not rethrow.
    /// </summary>
    private static void OnSubscriberError(Exception error) => Logger.Error(error, "ウィンドウへの通知に失敗しました");

    /// <summary>
    /// Turns an extractor's ProgressUpdate event into a stream of its event args; the handler is
    /// attached on subscribe and removed when the subscription is disposed.
    /// </summary>
    private static IObservable<ExtractEventArgs> ExtractProgressOf(IArchiveExtractor extractor) =>
        Observable.FromEventPattern<ExtractEventArgs>(
                handler => extractor.ProgressUpdate += handler,
                handler => extractor.ProgressUpdate -= handler,
                ImmediateEventScheduler)
            .Select(pattern => pattern.EventArgs);

    /// <summary>
    /// Each stage change is a new PipelineState that pairs the stage with the work it concerns, or
    /// with null when idle.
    /// </summary>
    private void SetState(PipelineStage stage, DownloadWorkTask? work) =>
        Publish(_state, new PipelineState(stage, work));

    private void Notify(DownloadPipelineNotice notice) => Publish(_notices, notice);

    /// <summary>
    /// Drops the value once the pipeline is disposed, since OnNext on a disposed Rx subject throws
    /// ObjectDisposedException; _state stands in for all three subjects because Dispose tears them
    /// down together.
    /// </summary>
    private void Publish<T>(SubjectBase<T> subject, T value)
    {
        if (_state.IsDisposed) return;
        subject.OnNext(value);
    }

    /// <summary>
    /// Sent after status or progress changes so the UI re-reads the queue; the notice itself
    /// carries no data.
    /// </summary>
    private void SynchronizeDownloadQueueStatus() => Notify(DownloadPipelineNotice.QueueChanged.Instance);

    /// <summary>
    /// Time records are stamped in local time, taken from the injected TimeProvider.
    /// </summary>
    private DateTime LocalNow() => _deps.TimeProvider.GetUtcNow().LocalDateTime;

    /// <summary>
    /// True while an entry with this work number is waiting, running, paused or extracting. Entries
    /// that are Cleared, Completed, HasError or Canceled do not count, so such a work can be queued
    /// again.
    /// </summary>
    public bool CheckTaskAlreadyAdded(string workId) =>
        _downloadWorkQueue.Any(work => work.DownloadWork.WorkNumber == workId
            && work.DownloadTaskStatus is DownloadStatusEnum.Waiting or DownloadStatusEnum.InProgress or DownloadStatusEnum.Paused or DownloadStatusEnum.Extracting);

    /// <summary>処理中の作品、または処理中・待機中の状態の作品が残っているか。</summary>
    public bool HasActiveDownloadTask() =>
        _busy || _downloadWorkQueue.Any(work =>
            work.DownloadTaskStatus is DownloadStatusEnum.Waiting or DownloadStatusEnum.InProgress or DownloadStatusEnum.Extracting);

    /// <summary>
    /// Appends to the end of the queue. The work starts at once if nothing is busy; otherwise it
    /// waits until Shift reaches it.
    /// </summary>
    public void Enqueue(DownloadWorkTask downloadWorkTask)
    {
        // The list must receive the task before the queue: adding to the queue raises
        // CollectionChanged, and ShiftWork then reads _downloadWorkList at the same index, which
        // would be out of range if the list lagged behind.
        _downloadWorkList.Add(downloadWorkTask);
        _downloadWorkQueue.Add(downloadWorkTask);
    }

    private void AddDownloadWorkTask()
    {
        Logger.Debug("AddDownloadWorkTask");
        ShiftWork();
    }

    /// <summary>
    /// Marks each matching Waiting, HasError or Completed entry as Cleared and leaves running,
    /// paused, extracting and canceled entries as they are. A cleared Waiting entry is later
    /// skipped by ShiftWork.
    /// </summary>
    public void ClearTask(string workId)
    {
        foreach (var task in _downloadWorkQueue.Where(task => task.DownloadWork.WorkNumber == workId))
            switch (task.DownloadTaskStatus)
            {
                case DownloadStatusEnum.Waiting or DownloadStatusEnum.HasError or DownloadStatusEnum.Completed:
                    task.DownloadTaskStatus = DownloadStatusEnum.Cleared;
                    break;
            }
        
        SynchronizeDownloadQueueStatus();
    }

    /// <summary>
    /// Selects the same entries as ClearTask but writes through the index into both collections,
    /// and it sends no QueueChanged notice.
    /// </summary>
    public void ClearDuplicatedTask(string workId)
    {
        // The status filter after ToList is lazy, so each status is checked while the loop below
        // runs.
        var indices = _downloadWorkQueue
            .Select((downloadWorkTask, index) => downloadWorkTask.DownloadWork.WorkNumber == workId ? index : -1)
            .Where(index => index != -1)
            .ToList()
            .Where(index => _downloadWorkQueue[index].DownloadTaskStatus
                is DownloadStatusEnum.Waiting
                    or DownloadStatusEnum.HasError
                    or DownloadStatusEnum.Completed);

        foreach (var item in indices)
        {
            _downloadWorkQueue[item].DownloadTaskStatus = DownloadStatusEnum.Cleared;
            _downloadWorkList[item].DownloadTaskStatus = DownloadStatusEnum.Cleared;
        }
    }

    /// <summary>
    /// Retries only the first entry for this work number that is in HasError. It builds a fresh
    /// task with the work data copied, Waiting statuses and empty progress, marks the old entry
    /// Cleared and appends the copy, so the retry runs after everything already queued.
    /// </summary>
    public void RetryTask(string workId)
    {
        Logger.Debug("RetryTask");
        var indices = _downloadWorkQueue
            .Select((downloadWorkTask, index) => downloadWorkTask.DownloadWork.WorkNumber == workId ? index : -1)
            .Where(index => index != -1)
            .ToList();

        // The break at the end limits this to one entry even if several failed.
        foreach (var item in indices.Where(item => _downloadWorkQueue[item].DownloadTaskStatus == DownloadStatusEnum.HasError))
        {
            // ダウンロード失敗
            var downloadWorkTask = new DownloadWorkTask
            {
                DownloadWork = new DownloadWork
                {
                    WorkNumber = _downloadWorkQueue[item].DownloadWork.WorkNumber,
                    WorkName = _downloadWorkQueue[item].DownloadWork.WorkName,
                    WorkType = _downloadWorkQueue[item].DownloadWork.WorkType,
                    MakerName = _downloadWorkQueue[item].DownloadWork.MakerName,
                    SaveMakerName = _downloadWorkQueue[item].DownloadWork.SaveMakerName,
                    SaveWorkName = _downloadWorkQueue[item].DownloadWork.SaveWorkName,
                    ContentsFileSize = _downloadWorkQueue[item].DownloadWork.ContentsFileSize,
                    ImageThumbnail = new WorkImage
                    {
                        Id = _downloadWorkQueue[item].DownloadWork.ImageThumbnail.Id,
                        Url = _downloadWorkQueue[item].DownloadWork.ImageThumbnail.Url,
                        Height = _downloadWorkQueue[item].DownloadWork.ImageThumbnail.Height,
                        Width = _downloadWorkQueue[item].DownloadWork.ImageThumbnail.Width
                    },
                    ImageMain = new WorkImage
                    {
                        Id = _downloadWorkQueue[item].DownloadWork.ImageMain.Id,
                        Url = _downloadWorkQueue[item].DownloadWork.ImageMain.Url,
                        Height = _downloadWorkQueue[item].DownloadWork.ImageMain.Height,
                        Width = _downloadWorkQueue[item].DownloadWork.ImageMain.Width
                    },
                    DownloadFileTasks = Array.Empty<DownloadFileTask>()
                },
                DownloadTaskStatus = DownloadStatusEnum.Waiting,
                ExtractProgress = 0,
                Trial = _downloadWorkQueue[item].Trial
            };
            // The old entry is cleared before the copy is added, so its HasError no longer blocks
            // the AllTasksFinished notice in ShiftWork.
            _downloadWorkQueue[item].DownloadTaskStatus = DownloadStatusEnum.Cleared;
            _downloadWorkList[item].DownloadTaskStatus = DownloadStatusEnum.Cleared;

            // Each file task gets a fresh progress object with no time records, so old percentages
            // do not show for the retried download.
            downloadWorkTask.DownloadWork.DownloadFileTasks = _downloadWorkQueue[item].DownloadWork.DownloadFileTasks
                .Select(downloadWorkDownloadFileTask => new DownloadFileTask
                {
                    DownloadFile = new DownloadFileOut
                    {
                        Id = downloadWorkDownloadFileTask.DownloadFile.Id,
                        FileName = downloadWorkDownloadFileTask.DownloadFile.FileName,
                        FileSize = downloadWorkDownloadFileTask.DownloadFile.FileSize,
                        FileSizeUnit = downloadWorkDownloadFileTask.DownloadFile.FileSizeUnit,
                        Url = downloadWorkDownloadFileTask.DownloadFile.Url
                    },
                    DownloadFileStatus = DownloadStatusEnum.Waiting,
                    DownloadProgress = new DownloadProgressData
                    {
                        FileSize = 0,
                        FileSizeUnit = "0B",
                        AverageNetworkSpeed = 0,
                        DownloadProgressTimeRecords = []
                    }
                })
                .ToArray();

            // The list comes before the queue, as in Enqueue; the queue add triggers ShiftWork.
            _downloadWorkList.Add(downloadWorkTask);
            _downloadWorkQueue.Add(downloadWorkTask);
            SynchronizeDownloadQueueStatus();
            break;
        }
    }

    /// <summary>
    /// Clears each Completed entry. Cleared entries stay in both collections, which keeps indices
    /// stable, and are only skipped from then on.
    /// </summary>
    public void ClearAllDownloadedTask()
    {
        var indices = _downloadWorkQueue
            .Select((downloadWorkTask, index) => downloadWorkTask.DownloadTaskStatus == DownloadStatusEnum.Completed ? index : -1)
            .Where(index => index != -1)
            .ToList();

        foreach (var item in indices)
        {
            _downloadWorkQueue[item].DownloadTaskStatus = DownloadStatusEnum.Cleared;
            _downloadWorkList[item].DownloadTaskStatus = DownloadStatusEnum.Cleared;
        }

        SynchronizeDownloadQueueStatus();
    }

    /// <summary>
    /// Starts the next runnable work or reports that the queue has drained. It is called from the
    /// queue's CollectionChanged and from Shift after each work ends.
    /// </summary>
    private void ShiftWork()
    {
        // ワッチャーによって呼ばれているけど、ダウンロード中だったら待機する。
        // ダウンロード終了時にも呼ばれる。
        if (!_busy)
        {
            Logger.Debug("ShiftWork");
            // Set before anything else, so a CollectionChanged raised during the start is deferred
            // rather than starting a second work.
            _busy = true;
            // Skips entries cleared after they were queued. Example: queue [Cleared, Cleared,
            // Waiting] with index 0 advances to 2 and starts the third work.
            while (_downloadWorkIndex < _downloadWorkQueue.Count &&
                   _downloadWorkQueue[_downloadWorkIndex].DownloadTaskStatus == DownloadStatusEnum.Cleared)
            {
                _downloadWorkIndex++;
            }

            // Equivalent to index < Count.
            if (_downloadWorkQueue.Count >= _downloadWorkIndex + 1)
            {
                _downloadWorkQueue[_downloadWorkIndex].DownloadTaskStatus = DownloadStatusEnum.InProgress;
                _downloadWorkList[_downloadWorkIndex].DownloadTaskStatus = DownloadStatusEnum.InProgress;
                SetState(PipelineStage.Downloading, _downloadWorkList[_downloadWorkIndex]);
                // _downloadFileIndex is 0 here, from its initial value or from Shift, so a work
                // starts from its first file.
                Download(_downloadFileIndex);
            }
            else
            {
                // Nothing is left: releasing _busy lets the next Enqueue start work immediately.
                _busy = false;
                // ダウンロード 終了
                SetState(PipelineStage.Waiting, null);

                // 全てのダウンロードがエラーなく終わっていたら通知する
                if (_downloadWorkQueue.All(downloadWorkTask =>
                        downloadWorkTask.DownloadTaskStatus != DownloadStatusEnum.HasError))
                {
                    // Sent only when no entry anywhere in the queue, older ones included, is still
                    // HasError; clearing or retrying those entries removes them from this check.
                    Notify(DownloadPipelineNotice.AllTasksFinished.Instance);
                }
            }
        }
        else
        {
            Logger.Debug("ShiftWork canceled: busy");
            // A new entry that arrives while busy just waits; the UI is told the queue changed.
            SynchronizeDownloadQueueStatus();
        }
    }

    /// <summary>
    /// Marks the current file as HasError when the cursor is in range, then hands over to
    /// FailCurrentDownload, which fails the whole work and moves on.
    /// </summary>
    private void CancelTask()
    {
        Logger.Debug("CancelTask");

        // The bounds checks cover a cursor that has already run past the queue or the file list.
        if (_downloadWorkIndex >= 0 && _downloadWorkIndex < _downloadWorkList.Count)
        {
            var currentTasks = _downloadWorkQueue[_downloadWorkIndex].DownloadWork.DownloadFileTasks;
            if (_downloadFileIndex >= 0 && _downloadFileIndex < currentTasks.Length)
            {
                _downloadWorkList[_downloadWorkIndex].DownloadWork.DownloadFileTasks[_downloadFileIndex]
                    .DownloadFileStatus = DownloadStatusEnum.HasError;
                currentTasks[_downloadFileIndex].DownloadFileStatus = DownloadStatusEnum.HasError;
            }
        }

        FailCurrentDownload();
    }

    /// <summary>
    /// Used when extraction or moving fails: the work becomes HasError, the stage goes to Failed
    /// and the queue advances.
    /// </summary>
    private void CancelExtract()
    {
        Logger.Debug("CancelExtract");
        _deps.Analytics?.LogEvent("extract_failed", new Dictionary<string, object>
        {
            ["work_id"] = _downloadWorkQueue[_downloadWorkIndex].DownloadWork.WorkNumber
        });
        _downloadWorkList[_downloadWorkIndex].DownloadTaskStatus = DownloadStatusEnum.HasError;
        _downloadWorkQueue[_downloadWorkIndex].DownloadTaskStatus = DownloadStatusEnum.HasError;
        // Cleared so the next work's DownloadAsync is not refused.
        _isDownloading = false;
        SetState(PipelineStage.Failed, _downloadWorkList[_downloadWorkIndex]);
        Shift();
    }

    /// <summary>
    /// Hands DownloadAsync to TaskObserver.WaitAndReportAsync; the error callback disposes any
    /// downloader and fails the work through CancelTask.
    /// </summary>
    private void Download(int downloadFileIndex)
    {
        TaskObserver.WaitAndReportAsync(DownloadAsync(downloadFileIndex), error =>
        {
            Logger.Error(error, "ダウンロードの開始に失敗しました");
            DisposeDownloader();
            CancelTask();
        });
    }

    /// <summary>
    /// Sets up and runs the download of one file of the current work. Each early exit goes through
    /// CancelTask, which fails the whole work; otherwise DownloadFileCompleted decides what follows
    /// once the downloader reports.
    /// </summary>
    private async Task DownloadAsync(int downloadFileIndex)
    {
        if (!_isDownloading)
        {
            _isDownloading = true;
            var currentDownloadFileTask = _downloadWorkQueue[_downloadWorkIndex].DownloadWork
                .DownloadFileTasks[downloadFileIndex];
            // Trial works skip the download service below.
            var trial = _downloadWorkQueue[_downloadWorkIndex].Trial;

            var downloadService = _deps.GetDownloadService();
            var location = new Uri(currentDownloadFileTask.DownloadFile.Url.StartsWith("https://")
                ? currentDownloadFileTask.DownloadFile.Url
                : "https:" + currentDownloadFileTask.DownloadFile.Url);
            // For trial works this request is used as is, with an empty cookie and the URL above.
            var result = new DownloadRequest { Cookie = "", Location = location };
            // The URL from the work data is checked before any request is made.
            if (!DownloadDestinationGuard.IsAllowed(location))
            {
                Logger.Warn($"Blocked download to {location.Host}");
                CancelTask();
                return;
            }

            string downloadFilePath;
            try
            {
                // GetPathUnder throws ArgumentException for names it rejects; the work is then
                // failed instead of writing outside the cache.
                downloadFilePath = DownloadFileNameValidator.GetPathUnder(_deps.GetCacheDirectory(), currentDownloadFileTask.DownloadFile.FileName);
            }
            catch (ArgumentException)
            {
                Logger.Warn("不正なファイル名のダウンロードを拒否しました");
                CancelTask();
                return;
            }

            // 開始前に保存先を再取得する
            if (!trial)
            {
                result = await downloadService.Execute(new Uri(location.ToString().Split('?')[0]));
                if (result is null)
                {
                    Logger.Debug("Error: downloadService.Execute");
                    CancelTask();
                    return;
                }

                // The location returned by the service is checked again, since it can differ from
                // the one requested.
                if (!DownloadDestinationGuard.IsAllowed(result.Location))
                {
                    Logger.Warn($"Blocked download to {result.Location.Host}");
                    CancelTask();
                    return;
                }
            }

            try
            {
                // The cookie from the service, or the empty one for trials, goes to the new
                // downloader.
                _downloader = _deps.CreateDownloader(result.Cookie);
                // Subscribed before the download starts, so no Started or progress event is
                // missed. The predicate singles out progress events for sampling at
                // ProgressSampleInterval, and all handling then runs on the UI scheduler.
                // Assigning to the SerialDisposable disposes the previous file's subscription.
                _downloaderSubscription.Disposable = ObservableSampling.SampleLatest(DownloaderEvents(_downloader),
                        args => args is FileDownloadProgressEventArgs, _deps.ProgressSampleInterval, _deps.ProgressScheduler)
                    .ObserveOn(_deps.UiScheduler)
                    .Subscribe(OnDownloaderEvent);

                currentDownloadFileTask.DownloadFileStatus = DownloadStatusEnum.InProgress;
                _downloadWorkList[_downloadWorkIndex].DownloadWork.DownloadFileTasks[downloadFileIndex]
                    .DownloadFileStatus = DownloadStatusEnum.InProgress;

                // The cache subfolder for the file may not exist yet.
                Directory.CreateDirectory(Path.GetDirectoryName(downloadFilePath)!);

                // Completion, cancel and errors are raised as DownloadFileCompleted, which decides
                // the next step.
                await _downloader.DownloadFileTaskAsync(result.Location.ToString(), downloadFilePath);
            }
            catch (Exception e)
            {
                // A throw from creating the downloader, the directory or the download task fails
                // the whole work.
                Logger.Error(e.Message);
                DisposeDownloader();
                CancelTask();
            }
        }
        else
        {
            Logger.Debug("ShiftWork failed: already client exist");
        }
    }

    /// <summary>
    /// Detaches the event subscription before disposing the downloader, then clears the field so
    /// Pause and Resume become no-ops.
    /// </summary>
    private void DisposeDownloader()
    {
        _downloaderSubscription.Disposable = null;
        _downloader?.Dispose();
        _downloader = null;
    }

    /// <summary>
    /// <see cref="IFileDownloader"/> のダウンロード関連イベントを、
    /// 購読先で共通に扱える 1 本のストリームにしたもの。
    /// Started は即時・Progress はこの下流でサンプリングする。
    /// Completed は Cancelled / Error も同じイベントで来るので、
    /// 購読側は AsyncCompletedEventArgs の中身を見て分ける。
    /// </summary>
    private static IObservable<object> DownloaderEvents(IFileDownloader downloader) => Observable.Merge(
        Observable.FromEventPattern<FileDownloadStartedEventArgs>(
                handler => downloader.DownloadStarted += handler,
                handler => downloader.DownloadStarted -= handler,
                ImmediateEventScheduler)
            .Select(pattern => pattern.EventArgs).Cast<object>(),
        Observable.FromEventPattern<FileDownloadProgressEventArgs>(
                handler => downloader.DownloadProgressChanged += handler,
                handler => downloader.DownloadProgressChanged -= handler,
                ImmediateEventScheduler)
            .Select(pattern => pattern.EventArgs).Cast<object>(),
        Observable.FromEventPattern<AsyncCompletedEventArgs>(
                handler => downloader.DownloadFileCompleted += handler,
                handler => downloader.DownloadFileCompleted -= handler,
                ImmediateEventScheduler)
            .Select(pattern => pattern.EventArgs).Cast<object>());

    /// <summary>
    /// Dispatches on the type of the event args; any other object is ignored.
    /// </summary>
    private void OnDownloaderEvent(object args)
    {
        switch (args)
        {
            case FileDownloadStartedEventArgs started: DownloadStarted(started); break;
            case FileDownloadProgressEventArgs progress: DownloadProgressChanged(progress); break;
            case AsyncCompletedEventArgs completed: DownloadFileCompleted(completed); break;
        }
    }

    /// <summary>
    /// Ignored when no downloader exists. Otherwise it pauses the downloader and marks the work and
    /// the current file Paused. DownloadProgressChanged skips events while the work is Paused, and
    /// a zero-speed record is added so the speed history shows the pause.
    /// </summary>
    public void Pause()
    {
        if (_downloader is null)
        {
            Logger.Debug("Pause ignored: no active download");
            return;
        }

        _downloader.Pause();
        _deps.Analytics?.LogEvent("download_paused", new Dictionary<string, object>
        {
            ["work_id"] = _downloadWorkQueue[_downloadWorkIndex].DownloadWork.WorkNumber
        });
        _downloadWorkList[_downloadWorkIndex].DownloadTaskStatus = DownloadStatusEnum.Paused;
        _downloadWorkQueue[_downloadWorkIndex].DownloadTaskStatus = DownloadStatusEnum.Paused;
        _downloadWorkList[_downloadWorkIndex].DownloadWork.DownloadFileTasks[_downloadFileIndex].DownloadFileStatus =
            DownloadStatusEnum.Paused;
        _downloadWorkQueue[_downloadWorkIndex].DownloadWork.DownloadFileTasks[_downloadFileIndex].DownloadFileStatus =
            DownloadStatusEnum.Paused;
        AddEmptyProgress();
        Notify(DownloadPipelineNotice.SpinnerStopped.Instance);
        SynchronizeDownloadQueueStatus();
        SetState(PipelineStage.Paused, _downloadWorkList[_downloadWorkIndex]);
    }

    /// <summary>
    /// Mirror of Pause: resumes the downloader, puts the work and file back to InProgress and adds
    /// another zero-speed record at the same percent, so the paused span lies between two flat
    /// points.
    /// </summary>
    public void Resume()
    {
        if (_downloader is null)
        {
            Logger.Debug("Resume ignored: no active download");
            return;
        }

        _downloader.Resume();
        _deps.Analytics?.LogEvent("download_resumed", new Dictionary<string, object>
        {
            ["work_id"] = _downloadWorkQueue[_downloadWorkIndex].DownloadWork.WorkNumber
        });
        _downloadWorkList[_downloadWorkIndex].DownloadTaskStatus = DownloadStatusEnum.InProgress;
        _downloadWorkQueue[_downloadWorkIndex].DownloadTaskStatus = DownloadStatusEnum.InProgress;
        _downloadWorkList[_downloadWorkIndex].DownloadWork.DownloadFileTasks[_downloadFileIndex].DownloadFileStatus =
            DownloadStatusEnum.InProgress;
        _downloadWorkQueue[_downloadWorkIndex].DownloadWork.DownloadFileTasks[_downloadFileIndex].DownloadFileStatus =
            DownloadStatusEnum.InProgress;
        AddEmptyProgress();
        SynchronizeDownloadQueueStatus();
        SetState(PipelineStage.Downloading, _downloadWorkList[_downloadWorkIndex]);
    }

    /// <summary>
    /// Appends a record with zero speeds that repeats the last recorded size and percent, or 0 and
    /// 0 when there is none. It also sends that percent as text with the Pause kind, using two
    /// decimals: 42.5 gives "42.50" in a culture with a period separator.
    /// </summary>
    private void AddEmptyProgress()
    {
        var timeRecords = _downloadWorkQueue[_downloadWorkIndex].DownloadWork.DownloadFileTasks[_downloadFileIndex]
            .DownloadProgress.DownloadProgressTimeRecords;

        // Index from end: the last record, if any.
        var recordFromPreviousTimeRecord = timeRecords.Count > 0 ? timeRecords[^1] : null;
        var percentFromPreviousTimeRecord = recordFromPreviousTimeRecord?.Percent ?? 0.0d;
        Notify(new DownloadPipelineNotice.DownloadText(CurrentFileText(), DownloadProgressKind.Pause,
            $"{percentFromPreviousTimeRecord:F2}"));
        _downloadWorkList[_downloadWorkIndex].DownloadWork.DownloadFileTasks[_downloadFileIndex]
            .DownloadProgress.DownloadProgressTimeRecords.Add(new DownloadProgressTimeRecord
            {
                DiskSpeed = 0,
                DownloadedFileSize = recordFromPreviousTimeRecord?.DownloadedFileSize ?? 0L,
                NetworkSpeed = 0.0d,
                Percent = percentFromPreviousTimeRecord,
                DateTime = LocalNow()
            });
    }

    /// <summary>
    /// Builds the one-line label for the current file, numbered from 1. Example: the second of
    /// three files gives "2 / 3 - {work name} - {file name}".
    /// </summary>
    private string CurrentFileText()
    {
        var work = _downloadWorkQueue[_downloadWorkIndex];
        var task = work.DownloadWork.DownloadFileTasks[_downloadFileIndex];
        return $"{_downloadFileIndex + 1} / {work.DownloadWork.DownloadFileTasks.Length} - {work.DownloadWork.WorkName} - {task.DownloadFile.FileName}";
    }

    /// <summary>
    /// Logs and reports the start, and stores the downloader's total byte count as the file's
    /// progress FileSize.
    /// </summary>
    private void DownloadStarted(FileDownloadStartedEventArgs args)
    {
        Logger.Debug("Download Started: " + args.FileName + " - " +
                     FormatBytes.Execute(args.TotalBytesToReceive));
        _deps.Analytics?.LogEvent("download_started", new Dictionary<string, object>
        {
            ["file_name"] = args.FileName,
            ["file_size"] = args.TotalBytesToReceive,
            ["work_id"] = _downloadWorkQueue[_downloadWorkIndex].DownloadWork.WorkNumber
        });
        _downloadWorkList[_downloadWorkIndex].DownloadWork.DownloadFileTasks[_downloadFileIndex].DownloadProgress
            .FileSize = args.TotalBytesToReceive;
    }

    /// <summary>
    /// Records one sampled progress event of the current file and publishes a report; any exception
    /// inside is only logged.
    /// </summary>
    private void DownloadProgressChanged(FileDownloadProgressEventArgs args)
    {
        try
        {
            var task = _downloadWorkList[_downloadWorkIndex];

            // 一時停止中は記録しない
            if (task.DownloadTaskStatus == DownloadStatusEnum.Paused)
            {
                return;
            }

            // Logs on the 1st, 51st, 101st event and so on (count 0, 50, 100 before the
            // increment). The waiting figure is the number of entries after the cursor: 5 entries
            // with the cursor at 1 log 3, cleared ones included.
            if (_progressEventCount % ProgressLogInterval == 0)
            {
                Logger.Debug("{0}% ({1}byte 中 {2}byte) ダウンロードが終了しました。待ち:{3}",
                    args.ProgressPercentage, args.TotalBytesToReceive, args.ReceivedBytesSize, _downloadWorkQueue.Count - _downloadWorkIndex - 1);
            }

            _progressEventCount++;

            var progress = task.DownloadWork.DownloadFileTasks[_downloadFileIndex].DownloadProgress;
            // Refreshed from each event, overwriting the value set by DownloadStarted.
            progress.FileSize = args.TotalBytesToReceive;
            progress.AverageNetworkSpeed = args.AverageBytesPerSecondSpeed;
            progress.DownloadProgressTimeRecords.Add(new DownloadProgressTimeRecord
            {
                DiskSpeed = 0,
                DownloadedFileSize = args.ReceivedBytesSize,
                NetworkSpeed = args.BytesPerSecondSpeed,
                Percent = args.ProgressPercentage,
                DateTime = LocalNow()
            });
            // Each time a new record pushes the count past 800, the oldest record is dropped.
            if (progress.DownloadProgressTimeRecords.Count > MaxProgressTimeRecords)
                progress.DownloadProgressTimeRecords.RemoveAt(0);

            // The percent text uses two decimals, so 12.3456 becomes "12.35".
            var report = new DownloadProgressReport(task, CurrentFileText(), $"{args.ProgressPercentage:F2}", args);
            Publish(_progress, report);
            SynchronizeDownloadQueueStatus();
        }
        catch (Exception e)
        {
            Logger.Error(e.Message);
        }
    }

    /// <summary>
    /// Single outcome handler for the current file. Cancel and error fail the work and advance the
    /// queue; success moves to the next file or, after the last one, to extraction. Any exception
    /// here fails the work through FailCurrentDownload.
    /// </summary>
    private void DownloadFileCompleted(AsyncCompletedEventArgs args)
    {
        try
        {
            // The spinner stops on every outcome, before the branch is chosen.
            Notify(DownloadPipelineNotice.SpinnerStopped.Instance);
            // Cancelled is checked before Error. A cancel ends the work as Canceled, which
            // ShiftWork's AllTasksFinished check does not treat as an error.
            if (args.Cancelled)
            {
                Logger.Debug("downloadClient_DownloadFileCompleted: Cancelled");
                _deps.Analytics?.LogEvent("download_canceled", new Dictionary<string, object>
                {
                    ["work_id"] = _downloadWorkQueue[_downloadWorkIndex].DownloadWork.WorkNumber
                });
                _downloadWorkList[_downloadWorkIndex].DownloadWork.DownloadFileTasks[_downloadFileIndex]
                    .DownloadFileStatus = DownloadStatusEnum.Canceled;
                _downloadWorkQueue[_downloadWorkIndex].DownloadWork.DownloadFileTasks[_downloadFileIndex]
                    .DownloadFileStatus = DownloadStatusEnum.Canceled;
                _downloadWorkList[_downloadWorkIndex].DownloadTaskStatus = DownloadStatusEnum.Canceled;
                _downloadWorkQueue[_downloadWorkIndex].DownloadTaskStatus = DownloadStatusEnum.Canceled;
                Logger.Debug("キャンセルされました。");
                DisposeDownloader();
                _isDownloading = false;
                SetState(PipelineStage.Cancelled, _downloadWorkList[_downloadWorkIndex]);
                Shift();
            }
            else if (args.Error is not null)
            {
                // A download error marks the file and the work HasError; that entry then
                // suppresses AllTasksFinished until it is cleared or retried.
                Logger.Debug("downloadClient_DownloadFileCompleted: Error");
                _deps.Analytics?.LogEvent("download_failed", new Dictionary<string, object>
                {
                    ["work_id"] = _downloadWorkQueue[_downloadWorkIndex].DownloadWork.WorkNumber,
                    ["error_message"] = args.Error.Message
                });
                _downloadWorkList[_downloadWorkIndex].DownloadWork.DownloadFileTasks[_downloadFileIndex]
                    .DownloadFileStatus = DownloadStatusEnum.HasError;
                _downloadWorkQueue[_downloadWorkIndex].DownloadWork.DownloadFileTasks[_downloadFileIndex]
                    .DownloadFileStatus = DownloadStatusEnum.HasError;
                _downloadWorkList[_downloadWorkIndex].DownloadTaskStatus = DownloadStatusEnum.HasError;
                _downloadWorkQueue[_downloadWorkIndex].DownloadTaskStatus = DownloadStatusEnum.HasError;
                Logger.Error(args.Error.Message);
                DisposeDownloader();
                _isDownloading = false;
                SetState(PipelineStage.Failed, _downloadWorkList[_downloadWorkIndex]);
                Shift();
            }
            else
            {
                Logger.Debug("downloadClient_DownloadFileCompleted");
                _downloadWorkList[_downloadWorkIndex].DownloadWork.DownloadFileTasks[_downloadFileIndex]
                    .DownloadFileStatus = DownloadStatusEnum.Completed;
                _downloadWorkQueue[_downloadWorkIndex].DownloadWork.DownloadFileTasks[_downloadFileIndex]
                    .DownloadFileStatus = DownloadStatusEnum.Completed;
                // The speed history is replaced by one 100 percent record. Its size comes from
                // parsing the file's FileSize text as a whole number: "1048576" gives 1048576,
                // while "1.5" fails to parse and gives 0.
                _downloadWorkList[_downloadWorkIndex].DownloadWork.DownloadFileTasks[_downloadFileIndex]
                        .DownloadProgress.DownloadProgressTimeRecords =
                    new List<DownloadProgressTimeRecord>
                    {
                        new()
                        {
                            DiskSpeed = 0,
                            DownloadedFileSize = long.TryParse(
                                _downloadWorkList[_downloadWorkIndex].DownloadWork
                                    .DownloadFileTasks[_downloadFileIndex].DownloadFile.FileSize, out var fileSize)
                                ? fileSize
                                : 0L,
                            NetworkSpeed = 0.0d,
                            Percent = 100.0d,
                            DateTime = LocalNow()
                        }
                    };

                // Analytics fire only for the last file of the work: with 3 files this happens
                // when the file index is 2.
                if (_downloadWorkQueue[_downloadWorkIndex].DownloadWork.DownloadFileTasks.Length == _downloadFileIndex + 1)
                {
                    _deps.Analytics?.LogEvent("download_completed", new Dictionary<string, object>
                    {
                        ["work_id"] = _downloadWorkQueue[_downloadWorkIndex].DownloadWork.WorkNumber,
                        ["work_type"] = _downloadWorkQueue[_downloadWorkIndex].DownloadWork.WorkType
                    });
                }

                // More files remain: with 2 files, index 0 moves to 1 and that file is downloaded
                // with a new downloader.
                if (_downloadWorkQueue[_downloadWorkIndex].DownloadWork.DownloadFileTasks.Length > _downloadFileIndex + 1)
                {
                    // 次のDownloadFileTask
                    Logger.Debug("Go To Next DownloadFileTask");
                    _downloadFileIndex++;
                    SynchronizeDownloadQueueStatus();
                    // Must be cleared before Download; otherwise DownloadAsync sees a download in
                    // progress and returns at once, leaving the queue stalled with _busy still
                    // set.
                    _isDownloading = false;
                    DisposeDownloader();

                    Download(_downloadFileIndex);
                }
                else
                {
                    // _isDownloading stays set here; ExtractAndMoveAsync clears it once extraction
                    // begins.
                    DisposeDownloader();
                    // 解凍へ
                    Extract();
                }
            }
        }
        catch (Exception e)
        {
            Logger.Error(e, "ダウンロードの完了の処理に失敗しました");
            FailCurrentDownload();
        }
    }

    /// <summary>現在の作品を失敗にして次の作品へ進む（回復不能な例外はここへ集める）。</summary>
    private void FailCurrentDownload()
    {
        // Errors while recording the failure are logged, and Shift still runs so the queue keeps
        // moving.
        try
        {
            // Guard for a cursor already past the end.
            if (_downloadWorkIndex >= 0 && _downloadWorkIndex < _downloadWorkList.Count)
            {
                _downloadWorkList[_downloadWorkIndex].DownloadTaskStatus = DownloadStatusEnum.HasError;
                _downloadWorkQueue[_downloadWorkIndex].DownloadTaskStatus = DownloadStatusEnum.HasError;
                SetState(PipelineStage.Failed, _downloadWorkList[_downloadWorkIndex]);
            }

            DisposeDownloader();
            _isDownloading = false;
        }
        catch (Exception failError)
        {
            Logger.Error(failError, "ダウンロードの失敗の記録に失敗しました");
        }

        Shift();
    }

    /// <summary>
    /// Returns the folder inside the library that a work should be moved to, or null when the
    /// resolved path fails the library check. Resolve receives Directory.Exists and the (WorkId,
    /// DownloadPath) pairs of each recorded download.
    /// </summary>
    public string? GetDestinationPath(string workType, string makerName, string workName, string workId)
    {
        var libraryDirectory = _deps.GetLibraryDirectory();
        var parentDirectory = WorkDestinationPath.GetParentPath(libraryDirectory, workType, makerName);

        // ダウンロード済みの作品の履歴を渡して保存先を決める
        var knownDownloadedWorks = _deps.RecordStore.GetAll()
            .Select(record => (record.WorkId, record.DownloadPath))
            .ToList();
        var destinationPath = WorkDestinationPath.Resolve(parentDirectory, workName, workId, Directory.Exists,
            knownDownloadedWorks);

        if (!WorkDestinationPath.IsValidDestination(libraryDirectory, parentDirectory, destinationPath))
        {
            // Only the library directory and the work type are logged.
            Logger.Error($"保存先がライブラリの外になるため拒否しました: {libraryDirectory} (種別: {workType})");
            return null;
        }

        return destinationPath;
    }

    /// <summary>
    /// 解凍結果が解凍先の中に収まっているか、ジャンクション・シンボリックリンクが無いかを確かめる。
    /// Zip Slip とジャンクション経由の書き込みへの備え。
    /// </summary>
    private static bool IsExtractedDirectorySafe(string extractDirectory)
    {
        try
        {
            // Entries that resolve outside the directory are checked first. Either finding logs at
            // most 10 paths and rejects the result.
            var escaped = ExtractPathValidator.FindEscapedEntries(extractDirectory);
            if (escaped.Count > 0)
            {
                Logger.Error($"展開先の外を指すエントリがあるため解凍を中止します: {extractDirectory} ({escaped.Count} 件) {string.Join(", ", escaped.Take(10))}");
                return false;
            }

            var reparsePoints = ExtractPathValidator.FindReparsePoints(extractDirectory);
            if (reparsePoints.Count > 0)
            {
                Logger.Error($"展開結果にジャンクション・シンボリックリンクがあるため解凍を中止します: {extractDirectory} ({reparsePoints.Count} 件) {string.Join(", ", reparsePoints.Take(10))}");
                return false;
            }

            return true;
        }
        catch (Exception e)
        {
            // An exception during the scan counts as a rejection, not a pass.
            Logger.Error(e, "展開結果の検査に失敗したため解凍を中止します: " + extractDirectory);
            return false;
        }
    }

    private void Extract()
    {
        // The error callback only logs.
        TaskObserver.WaitAndReportAsync(ExtractAsync(), error => Logger.Error(error, "解凍の後処理に失敗しました"));
    }

    /// <summary>
    /// Extracts and moves the current work, then finishes it. Failure goes to CancelExtract;
    /// success marks the work Completed, sets extract progress to 100, publishes WorkExtracted,
    /// WorkCompleted and Done, and advances the queue. The cursor still points at this work after
    /// the await because _busy blocks ShiftWork until Shift.
    /// </summary>
    internal async Task ExtractAsync()
    {
        var downloadWork = _downloadWorkList[_downloadWorkIndex];

        bool succeeded;
        try
        {
            // Exceptions from extraction or moving are treated as a plain failure.
            succeeded = await ExtractAndMoveAsync(downloadWork);
        }
        catch (Exception e)
        {
            Logger.Error(e, "解凍・移動に失敗しました");
            succeeded = false;
        }

        if (!succeeded)
        {
            CancelExtract();
            return;
        }

        // WorkExtracted is sent before the status becomes Completed, and WorkCompleted after it.
        Notify(new DownloadPipelineNotice.WorkExtracted(downloadWork));
        _downloadWorkList[_downloadWorkIndex].DownloadTaskStatus = DownloadStatusEnum.Completed;
        SynchronizeDownloadQueueStatus();
        Notify(new DownloadPipelineNotice.WorkCompleted(downloadWork));
        _downloadWorkList[_downloadWorkIndex].ExtractProgress = 100;
        _deps.Analytics?.LogEvent("extract_completed", new Dictionary<string, object>
        {
            ["work_id"] = downloadWork.DownloadWork.WorkNumber
        });
        SetState(PipelineStage.Done, downloadWork);
        Shift();
    }

    /// <summary>
    /// 解凍して保存先へ移動する。失敗したら false（解凍に失敗したものは削除する）。
    /// </summary>
    private async Task<bool> ExtractAndMoveAsync(DownloadWorkTask downloadWork)
    {
        Logger.Debug("Go To Extract");
        var workId = downloadWork.DownloadWork.WorkNumber;
        // The archive is opened through the first file task's name only; the later file tasks are
        // only deleted after the move.
        var fileName = downloadWork.DownloadWork.DownloadFileTasks[0].DownloadFile.FileName;

        // From here HasActiveDownloadTask and CheckTaskAlreadyAdded count the work as Extracting.
        downloadWork.DownloadTaskStatus = DownloadStatusEnum.Extracting;
        SetState(PipelineStage.Extracting, downloadWork);

        // Lowercased for analytics only: "Game.ZIP" gives ".zip".
        var extensionType = Path.GetExtension(fileName).ToLower();
        _deps.Analytics?.LogEvent("extract_started", new Dictionary<string, object>
        {
            ["work_id"] = workId,
            ["file_type"] = extensionType
        });
        Notify(DownloadPipelineNotice.DownloadTextCleared.Instance);
        SynchronizeDownloadQueueStatus();
        // The download side is finished; clearing this lets the next work's DownloadAsync run
        // after Shift.
        _isDownloading = false;

        var cacheDirectory = _deps.GetCacheDirectory();
        string downloadPath;
        try
        {
            // Same name check as before the download; a rejected name fails without touching the
            // disk.
            downloadPath = DownloadFileNameValidator.GetPathUnder(cacheDirectory, fileName);
        }
        catch (ArgumentException)
        {
            Logger.Warn("不正なファイル名のため解凍を中止します");
            return false;
        }

        // Locale Emulator is used only for games, and only when the current culture name is not
        // exactly ja-JP; "en-US" and "ja" both turn it on.
        var useLocaleEmulator = downloadWork.DownloadWork.WorkType == "Game" && CultureInfo.CurrentCulture.Name != "ja-JP";
        // Any name not ending in .zip, in any letter case, goes to the RAR extractor.
        var extractor = fileName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase) ? _deps.ZipExtractor : _deps.RarExtractor;
        var first = await extractor.Extract(workId, downloadPath, useLocaleEmulator);

        // The folder the extracted files are expected in, cache/tmp/{workId}; it is the folder
        // that is checked, cleaned up and, on failure, deleted.
        var downloadDirectory = Path.Combine(cacheDirectory, "tmp", workId);

        // 解凍ツールが起動できなかった
        if (!first.Succeeded && !first.ToolStarted)
        {
            // Nothing was extracted when the tool never started, so there is no folder to delete.
            Logger.Error("解凍ツールを起動できないため解凍を中止します: " + workId);
            return false;
        }

        // 解凍ツールが失敗した
        if (!first.Succeeded)
        {
            // The tool ran but failed; its partial output is removed.
            Logger.Error($"解凍ツールが失敗したため解凍を中止します: {workId} (終了コード {first.ExitCode})");
            Logger.Debug("解凍に失敗した作品: " + downloadWork.DownloadWork.WorkName);
            await DeleteExtractedDirectoryAsync(downloadDirectory);
            return false;
        }

        // Locale Emulator は起動直後に戻るので、解凍中のプロセスが終わるのを待つ（上限あり）
        if (useLocaleEmulator)
        {
            // Name of the extractor process to wait for: 7za for .zip, unrar otherwise.
            var processName = fileName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase) ? "7za" : "unrar";
            var waitStarted = _deps.TimeProvider.GetTimestamp();
            // The first check comes after one interval. Example with a 2 s interval and a 5 s
            // timeout: checks at about 2 s and 4 s keep waiting while the process runs, and the
            // check at about 6 s gives up; once the process is gone the loop ends at the next
            // check.
            await Task.Delay(_deps.ExtractProcessPollInterval, _deps.TimeProvider);
            while (_deps.IsProcessRunning(processName))
            {
                if (_deps.TimeProvider.GetElapsedTime(waitStarted) >= _deps.ExtractProcessTimeout)
                {
                    Logger.Error($"解凍ツール({processName})が {_deps.ExtractProcessTimeout} 以内に終わらないため解凍を中止します");
                    return false;
                }

                await Task.Delay(_deps.ExtractProcessPollInterval, _deps.TimeProvider);
            }

            // Extract returned before the work finished, so the result is confirmed by
            // VerifyExtracted against the archive and the tmp folder.
            var second = await extractor.VerifyExtracted(downloadPath, downloadDirectory);
            if (!second.Succeeded)
            {
                Logger.Error($"Locale Emulator 経由の解凍を確かめられないため解凍を中止します: {workId} (終了コード {second.ExitCode})");
                Logger.Debug("解凍に失敗した作品: " + downloadWork.DownloadWork.WorkName);
                await DeleteExtractedDirectoryAsync(downloadDirectory);
                return false;
            }

            // Progress is set to 100 directly once verification passes.
            downloadWork.ExtractProgress = 100;
            SynchronizeDownloadQueueStatus();
        }

        var directoryFiles = Directory.GetFiles(downloadDirectory);
        var directoryDirectories = Directory.GetDirectories(downloadDirectory);
        var extractDirectory = downloadDirectory;
        // A single top-level folder with no loose files is unwrapped: for
        // tmp/{id}/Folder/game.exe, Folder becomes the source of the move instead of tmp/{id}.
        if (directoryDirectories.Length == 1 && directoryFiles.Length == 0)
            extractDirectory = directoryDirectories[0];

        // 解凍先の外を指すエントリ（Zip Slip）とジャンクション・シンボリックリンクを移動前に検査する
        if (!await Task.Run(() => IsExtractedDirectorySafe(downloadDirectory)))
        {
            // The check covers the whole tmp folder, not just the unwrapped one; a rejected result
            // is deleted.
            await DeleteExtractedDirectoryAsync(downloadDirectory);
            return false;
        }

        // 保存先を決める
        var destinationDirectory = GetDestinationPath(downloadWork.DownloadWork.WorkType,
            downloadWork.DownloadWork.SaveMakerName, downloadWork.DownloadWork.SaveWorkName, workId);
        // null means the resolved destination failed the library check inside GetDestinationPath.
        if (destinationDirectory is null)
        {
            // 保存先を確かめられないときはライブラリ直下へ移さず、解凍先も消す
            try
            {
                // Deleted with Directory.Delete directly; a failure here is logged and the work
                // still fails.
                await Task.Run(() => Directory.Delete(downloadDirectory, recursive: true));
            }
            catch (Exception e)
            {
                Logger.Error(e, "展開結果の削除に失敗しました: " + downloadDirectory);
            }
            return false;
        }

        // 保存先がライブラリの作品フォルダとして正しいか
        var parent = Path.GetDirectoryName(destinationDirectory);
        // Checked again, this time with the destination's parent as computed by
        // Path.GetDirectoryName.
        if (!WorkDestinationPath.IsValidDestination(_deps.GetLibraryDirectory(), parent, destinationDirectory))
        {
            Logger.Error("保存先がライブラリの作品フォルダとして不正なため解凍を中止します: " + destinationDirectory);
            return false;
        }

        SetState(PipelineStage.Moving, downloadWork);

        // 保存先へ移動する（保存先にジャンクションがあれば止める）
        try
        {
            var libraryDirectory = _deps.GetLibraryDirectory();
            // DestinationReparsePointException is caught first so its reason can be stored on the
            // work as ErrorReason; any other exception only logs.
            await Task.Run(() => DirectoryService.MoveDirectory(extractDirectory, destinationDirectory, libraryDirectory));
        }
        catch (DestinationReparsePointException dde)
        {
            Logger.Error("Directory Move Failed: destination has a reparse point");
            Logger.Error(dde.Message);
            downloadWork.ErrorReason = DownloadErrorReason.DestinationReparsePoint;
            return false;
        }
        catch (Exception e)
        {
            Logger.Error("Directory Move Failed");
            Logger.Error(e.Message);
            // Cloud-backed files get an extra log line naming the likely cause.
            if (CloudFileErrors.IsCloudFileError(e))
                Logger.Error("OneDrive などのクラウドのファイルを取得できませんでした(オフライン・同期アプリの停止など)");
            return false;
        }

        try
        {
            // Cleanup runs after a successful move; its failures are logged but do not fail the
            // work, since the files are already in the library.
            await Task.Run(() =>
            {
                // ダウンロードしたファイルを削除する（不正なファイル名は削除しない）
                foreach (var item in downloadWork.DownloadWork.DownloadFileTasks)
                {
                    var fileName = item.DownloadFile.FileName;
                    if (!DownloadFileNameValidator.IsValid(fileName))
                    {
                        Logger.Warn("不正なファイル名のため削除しません");
                        continue;
                    }

                    // Rebuilds each downloaded file's path under the cache directory, only for
                    // names that passed IsValid.
                    File.Delete(DownloadFileNameValidator.GetPathUnder(cacheDirectory, fileName));
                }

                // 解凍済みの物を削除する
                DirectoryService.DeleteDirectory(downloadDirectory);
            });
        }
        catch (Exception e)
        {
            Logger.Error("File Delete Failed");
            Logger.Error(e.Message);
        }

        try
        {
            // exeが存在するか読み込む
            var hasExe = await Task.Run(() => DirectoryService.SearchDirectory(destinationDirectory));

            // Records the work with its destination and whether SearchDirectory found an
            // executable; a failure here fails the work even though the files have already been
            // moved.
            _deps.RecordStore.SetDownloadInfo(downloadWork.DownloadWork, destinationDirectory, hasExe, _deps.TimeProvider);
        }
        catch (Exception e)
        {
            Logger.Error("Search Exe Failed");
            Logger.Error(e.Message);
            return false;
        }

        return true;
    }

    /// <summary>
    /// 展開済みの一時フォルダを消す。消せないときはログへ残す。
    /// </summary>
    private static async Task DeleteExtractedDirectoryAsync(string downloadDirectory)
    {
        // A missing folder is not an error. Deletion runs through Task.Run, and failures are only
        // logged.
        try
        {
            if (Directory.Exists(downloadDirectory))
                await Task.Run(() => DirectoryService.DeleteDirectory(downloadDirectory));
        }
        catch (Exception e)
        {
            Logger.Error(e, "展開結果の削除に失敗しました: " + downloadDirectory);
        }
    }

    /// <summary>
    /// Ends the current work: frees the busy flag, resets the file cursor, moves the work cursor by
    /// one and lets ShiftWork pick the next entry. Example: after work 2 finishes the cursor goes
    /// to 3, and if entry 3 was cleared, ShiftWork's loop skips to 4.
    /// </summary>
    private void Shift()
    {
        _busy = false;
        _downloadFileIndex = 0;
        _downloadWorkIndex++;
        SynchronizeDownloadQueueStatus();

        ShiftWork();
    }

    /// <summary>
    /// Runs on the UI scheduler for each extractor progress event and writes the percentage to the
    /// work at the cursor. Exceptions, such as an out-of-range cursor, are only logged.
    /// </summary>
    private void SetExtractProgress(ExtractEventArgs args)
    {
        try
        {
            _downloadWorkList[_downloadWorkIndex].ExtractProgress = args.progress;
            SynchronizeDownloadQueueStatus();
        }
        catch (Exception e)
        {
            Logger.Error(e.Message);
        }
    }

    /// <summary>
    /// Runs once, because _state's disposed flag makes later calls return. Event sources are
    /// detached first, then the subjects complete so subscribers see OnCompleted, and only then are
    /// they disposed, after which Publish drops any value.
    /// </summary>
    public void Dispose()
    {
        if (_state.IsDisposed) return;

        _extractProgressSubscription.Dispose();
        DisposeDownloader();
        _progress.OnCompleted();
        _notices.OnCompleted();
        _state.OnCompleted();
        _progress.Dispose();
        _notices.Dispose();
        _state.Dispose();
    }
}
