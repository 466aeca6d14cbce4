using System.IO.Compression;
using System.Reactive.Concurrency;
using System.Text.Json;
using CommunityToolkit.Mvvm.Messaging;
using GarsaTec.Bridges;
using GarsaTec.Bridges.Dispatch;
using GarsaTec.Bridges.Dispatch.Handlers;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Constants;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Models.Messages;
using GarsaTec.Services.Api;
using GarsaTec.Services.Db;
using GarsaTec.Services.Download;
using GarsaTec.Services.Extract;
using GarsaTec.Services.Processes;
using GarsaTec.Services.WebView;
using GarsaTec.ViewModels;
using GarsaTec.ViewModels.Messages;
using Microsoft.Extensions.DependencyInjection;
using StoreServer;
using static GarsaTec.Services.Download.DownloadPipelineNotice;

namespace GarsaTec.Core.Tests;

/// <summary>
/// startDownload → confirm → pipeline (stand-in server, 7za) → library and record, and the download
/// window's commands, joined as App.CreateDownloadPipeline and DownloadWindow() join them.
/// </summary>
public class DownloadTests : IAsyncLifetime
{
    private const string Work = "RJ01000002"; // ボイス、.zip と .z01 の分割書庫
    private const string Page = "http://nest.example/index.html"; // 生成 HTML のオリジン(両方の窓)

    /// <summary>
    /// Both windows' outbound channels post here. Writers and readers lock the list because posts
    /// can arrive while a test method reads it.
    /// </summary>
    private readonly List<JsonElement> _posted = [];
    private readonly List<DownloadPipelineNotice> _notices = [];
    private readonly FakeDialogs _dialogs = new();
    private readonly FakeHost _libraryWindow = new();
    private readonly string _cache = TestEnvironment.NewFolder("cache");
    private readonly string _library = TestEnvironment.NewFolder("library");
    private StoreServerHost _host = null!;
    private ServiceProvider _api = null!;
    private DownloadPipeline _pipeline = null!;
    private AppQueue _queue = null!;
    private BridgeDispatcher _window = null!;
    /// <summary>
    /// Counts FileDownloader instances made through CreateDownloader. The off-host test expects it
    /// to stay 0, which shows no fetch was even started.
    /// </summary>
    private int _downloaders;

    public async Task InitializeAsync()
    {
        _host = await StoreServerFixture.GetAsync();
        (_api, _) = await StoreServerFixture.SignedInAsync();
        // Scheduler.Immediate runs the UI-side work inline on the calling thread, so no dispatcher
        // loop is needed in tests.
        _pipeline = new DownloadPipeline(new DownloadPipelineDependencies
        {
            UiScheduler = Scheduler.Immediate,
            CreateDownloader = cookie => { _downloaders++; return new FileDownloader(cookie); },
            GetDownloadService = _api.GetRequiredService<IDownloadService>,
            ZipExtractor = new UnzipService(new ProcessRunner()),
            RarExtractor = new UnrarService(new ProcessRunner()),
            RecordStore = ProductAdditionalInfoService.GetInstance(),
            GetCacheDirectory = () => _cache,
            GetLibraryDirectory = () => _library,
            TimeProvider = TimeProvider.System,
        });
        // Notices can be raised from pipeline work, so additions are locked just as the reads in
        // Notices() are.
        _pipeline.Notices.Subscribe(notice => { lock (_notices) _notices.Add(notice); });
        _queue = new AppQueue(_pipeline);

        var outbound = BridgeOutbound.ForWindow("DownloadWindow", () => Page, Post);
        var messenger = new WeakReferenceMessenger();
        // These two registrations turn the view model's messages into the downloadQueue and
        // syncAdditional bridge messages. The window test expects exactly these, in that order,
        // after "loaded".
        messenger.Register<ShowDownloadQueueRequestedMessage>(this, (_, m) => outbound.Post(DownloadsBridge.GetBridgeMessage(m.Tasks)));
        messenger.Register<ShowDownloadAdditionalInfoRequestedMessage>(this, (_, m) => outbound.Post(SyncAdditionalBridge.GetBridgeMessage(m.AdditionalInfo)));
        var viewModel = new DownloadWindowViewModel(messenger, new DownloadWindowDependencies
        {
            Notices = _pipeline.Notices,
            GetTasks = () => _pipeline.Tasks,
            GetProductRecords = ProductAdditionalInfoService.GetInstance().GetAll,
        });
        _window = BridgeDispatcher.ForWindow("DownloadWindow", outbound)
            .RegisterAll(DownloadWindowHandlers.Create(_queue))
            .Register("loaded", _ => viewModel.OnPageLoaded());
    }

    public Task DisposeAsync()
    {
        // Resets every host setting the tests below may change (delay, failure, archive override,
        // serve origin), so a later test on the same host starts from its defaults.
        _pipeline.Dispose();
        _host.State.SetFileDelay(Work + ".zip", null);
        _host.State.SetFileFailing(Work + ".z01", false);
        _host.State.SetArchive(Work, null);
        _host.State.ServeOrigin = null;
        Directory.Delete(_library, recursive: true); // 記録の保存先が消え、次のテストでは未ダウンロードに戻る
        return Task.CompletedTask;
    }

    [Fact]
    public async Task StartDownload_confirms_then_the_work_is_downloaded_extracted_and_recorded()
    {
        await Send(LibraryDispatcher(), "startDownload", await MessageAsync());
        // The fake library host records the confirm instead of showing it. Exactly one is
        // expected, with the category name "Voice" resolved from the work's type.
        var (download, category) = Assert.Single(_libraryWindow.Confirms);
        Assert.Equal("Voice", category);

        _queue.Add(DownloadWorkTask.ConvertMessage(download, category)); // 確認ダイアログの「次へ」
        // The flow is done only when AllTasksFinished appears. This covers both the extraction and
        // the record update.
        await Until(() => Notices().Contains(nameof(AllTasksFinished)));

        var destination = Path.Combine(_library, "Voice", "サークル ガルサ", "夜更けの囁き");
        var record = ProductAdditionalInfoService.GetInstance().GetReloaded(Work)!;
        Assert.True(record.Downloaded == true && record.HasExe == true);
        Assert.Equal(destination, record.DownloadPath);
        Assert.True(File.Exists(Path.Combine(destination, "readme.txt")));
        // GetFiles looks only at the cache's top level. The downloaded .zip and .z01 parts must be
        // gone from there after extraction.
        Assert.Empty(Directory.GetFiles(_cache));
        Assert.Equal($"{Work}=Completed", LastQueue());
        // Notices() drops QueueChanged, so this sequence stays fixed however many queue updates
        // happen.
        Assert.Equal(
            string.Join(",", nameof(SpinnerStopped), nameof(SpinnerStopped), nameof(DownloadTextCleared),
                nameof(WorkExtracted), nameof(WorkCompleted), nameof(AllTasksFinished)),
            Notices());
    }

    [Fact]
    public async Task Download_window_commands_change_the_queue()
    {
        await Send(_window, "loaded", new { });
        Assert.Equal(["downloadQueue", "syncAdditional"], _posted.Select(m => m.GetProperty("command").GetString()));

        _host.State.SetFileDelay(Work + ".zip", TimeSpan.FromSeconds(2));
        await EnqueueAsync(await MessageAsync());
        await Until(() => _pipeline.Tasks[0].DownloadWork.DownloadFileTasks[0].DownloadProgress.DownloadProgressTimeRecords.Count > 0);
        await Send(_window, "pause", new { });
        Assert.Equal($"{Work}=Paused", LastQueue());
        // 2.5 s exceeds the 2 s server delay, so the rest of the file has arrived while the task
        // must still read Paused.
        await Task.Delay(TimeSpan.FromSeconds(2.5)); // 残りが届いても止まったまま
        Assert.Equal($"{Work}=Paused", LastQueue());
        await Send(_window, "resume", new { });
        await Until(() => LastQueue() == $"{Work}=Completed");
        await Send(_window, "clearAll", new { });
        Assert.Equal($"{Work}=Cleared", LastQueue());

        // Second round: the .z01 part fails. The earlier Cleared entry stays in the posted queue
        // beside the new HasError entry.
        _host.State.SetFileFailing(Work + ".z01");
        await EnqueueAsync(await MessageAsync());
        await Until(() => LastQueue() == $"{Work}=Cleared,{Work}=HasError");
        _host.State.SetFileFailing(Work + ".z01", false);
        await Send(_window, "retry", new { WorkId = Work });
        // After the failure is lifted and retry is sent, the posted queue holds three entries for
        // the same work, and the last one reaches Completed.
        await Until(() => LastQueue() == $"{Work}=Cleared,{Work}=Cleared,{Work}=Completed");
        await Send(_window, "clear", new { WorkId = Work });
        Assert.Equal($"{Work}=Cleared,{Work}=Cleared,{Work}=Cleared", LastQueue());
    }

    [Theory]
    [InlineData(true, false, null)]                                  // ファイル名がキャッシュフォルダの外を指す
    [InlineData(false, false, BridgeText.AlreadyInDownloadList)]     // 同じ作品がキューにある
    [InlineData(false, true, BridgeText.AlreadyInDownloadList)]      // 同じ作品がキューで一時停止中
    public async Task StartDownload_stops_before_the_confirm_dialog(bool escapingName, bool paused, BridgeText? info)
    {
        var message = await MessageAsync();
        // The escaping-name case needs nothing queued; the other two cases first put the same work
        // in the queue so the duplicate check trips.
        if (escapingName)
            message.DownloadFiles[0].FileName = "../" + Work + ".zip";
        else
        {
            // The delay keeps the first task active (or lets it be paused mid-transfer) when the
            // second startDownload arrives.
            _host.State.SetFileDelay(Work + ".zip", TimeSpan.FromSeconds(2));
            await EnqueueAsync(message);
            if (paused)
            {
                await Until(() => _pipeline.Tasks[0].DownloadWork.DownloadFileTasks[0].DownloadProgress.DownloadProgressTimeRecords.Count > 0);
                await Send(_window, "pause", new { });
            }
        }

        await Send(LibraryDispatcher(), "startDownload", message);

        // Neither case reaches the confirm. Only the duplicate cases show a dialog
        // (AlreadyInDownloadList); the escaping name stops silently.
        Assert.Empty(_libraryWindow.Confirms);
        Assert.Equal(info is { } text ? [text] : [], _dialogs.Shown);
    }

    [Theory]
    [InlineData(false)] // ファイル名がキャッシュフォルダの外を指す
    [InlineData(true)]  // 書庫にリンクのエントリ(Zip Slip)
    public async Task A_work_that_would_write_outside_its_folder_ends_as_an_error(bool zipSlip)
    {
        // Replaces the built two-part archive with a single .zip holding the link entry, so
        // extraction meets the link.
        if (zipSlip)
            _host.State.SetArchive(Work, [(Work + ".zip", ZipWithLink())]);
        var message = await MessageAsync();
        if (!zipSlip)
            message.DownloadFiles[0].FileName = "../" + Work + ".zip";

        await EnqueueAsync(message);
        await Until(() => LastQueue() == $"{Work}=HasError");

        // Whichever way the work escapes, nothing may land in the library or one level above the
        // cache, and no per-work temp folder may remain under cache/tmp.
        Assert.Empty(Directory.EnumerateFileSystemEntries(_library));
        Assert.False(Directory.Exists(Path.Combine(_cache, "tmp", Work)));
        Assert.False(File.Exists(Path.Combine(_cache, "..", Work + ".zip")));
    }

    [Fact]
    public async Task A_file_the_download_service_sends_off_the_allowed_hosts_is_not_fetched()
    {
        // File URLs are redirected to a .invalid host, a reserved domain that never resolves, and
        // one that is outside the allowed hosts.
        _host.State.ServeOrigin = "https://files.invalid/download/";

        await EnqueueAsync(await MessageAsync());
        await Until(() => LastQueue() == $"{Work}=HasError");

        Assert.Equal(0, _downloaders);
    }

    /// <summary>ライブラリのページのディスパッチャ(startDownload を持つ)</summary>
    private BridgeDispatcher LibraryDispatcher()
    {
        // A fresh library dispatcher is built per call. It shares the Post sink, so its posts also
        // reach _posted; the last callback is a no-op.
        var outbound = BridgeOutbound.ForWindow("MainWindow", () => Page, Post);
        return BridgeDispatcher.ForWindow("MainWindow", outbound)
            .RegisterAll(LibraryWindowHandlers.Create(outbound, _dialogs, new FakeFolderPicker(), _queue, _libraryWindow, () => { }));
    }

    /// <summary>
    /// Builds the JSON the page would send, with Page as the origin, and requires the dispatcher to
    /// report Handled.
    /// </summary>
    private static async Task Send(BridgeDispatcher dispatcher, string command, object data)
        => Assert.Equal(BridgeDispatchResult.Handled, await dispatcher.DispatchAsync(Page,
            () => JsonSerializer.Serialize(new { Command = command, Data = data, RequestId = "1" })));

    /// <summary>ページが作品詳細から組む startDownload の中身</summary>
    private async Task<DownloadMessage> MessageAsync()
    {
        // Uses the signed-in API's product detail, as the page does. Each content file becomes a
        // DownloadFile with its index as Id, e.g. "0" for the .zip and "1" for the .z01.
        var detail = (await _api.GetRequiredService<IProductDetailService>().Execute(Work))![0];
        return new DownloadMessage
        {
            WorkNumber = Work,
            WorkName = detail.WorkName!,
            WorkType = detail.WorkType!,
            MakerName = detail.MakerName!,
            SaveMakerName = detail.MakerName!,
            SaveWorkName = detail.WorkName!,
            ContentsFileSize = detail.ContentsFileSize,
            Upgrade = false,
            ImageThumbnail = Image(detail.ImageThumbnail),
            ImageMain = Image(detail.ImageMain),
            DownloadFiles = detail.ContentsWithUrls!.Select((file, i) => new DownloadFile
            {
                Id = $"{i}", FileName = file.FileName!, FileSize = file.FileSize!, FileSizeUnit = file.FileSizeUnit!, Url = file.Url!,
            }).ToArray(),
        };
    }

    /// <summary>
    /// Only the URL is carried; a missing image yields an empty URL, and the size fields are always
    /// empty.
    /// </summary>
    private static MessageImage Image(ImageInfo? image) => new() { Id = "", Url = image?.Url ?? "", Height = "", Width = "" };

    /// <summary>確認ダイアログが登録するのと同じく、App の作品区分で登録する</summary>
    private async Task EnqueueAsync(DownloadMessage message)
        => _queue.Add(DownloadWorkTask.ConvertMessage(message, await _queue.GetCategoryName(message.WorkType)));

    /// <summary>作品フォルダに exe と、絶対パスを指すシンボリックリンクを入れた zip</summary>
    private static byte[] ZipWithLink()
    {
        using var stream = new MemoryStream();
        // ZipArchive writes its central directory only when disposed, so this block must close
        // before the bytes are read.
        using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
        {
            using (var exe = new StreamWriter(zip.CreateEntry(Work + "/start.exe").Open()))
                exe.Write("MZ");
            var link = zip.CreateEntry(Work + "/save");
            // The upper 16 bits hold the Unix mode: 0xA1FF is octal 120777, the symlink type bits
            // 0o120000 plus permissions 0777. The entry's data, "/etc", is the link target.
            link.ExternalAttributes = unchecked((int)0xA1FF0000); // lrwxrwxrwx
            using (var target = new StreamWriter(link.Open()))
                target.Write("/etc");
        }
        // ToArray still works after ZipArchive has closed the MemoryStream, which it does here
        // because leaveOpen was not set.
        return stream.ToArray();
    }

    private void Post(string json)
    {
        // Clone detaches the element from the parsed document, so it stays readable after this
        // call.
        lock (_posted) _posted.Add(JsonDocument.Parse(json).RootElement.Clone());
    }

    /// <summary>ダウンロード画面へ最後に送ったキュー(作品=状態)</summary>
    private string LastQueue()
    {
        // Reads only the most recent downloadQueue message and maps each task to
        // workNumber=status, e.g. "RJ01000002=Cleared,RJ01000002=HasError". It gives "" when none
        // was posted.
        lock (_posted)
            return string.Join(",", _posted.Where(m => m.GetProperty("command").GetString() == "downloadQueue")
                .TakeLast(1).SelectMany(m => m.GetProperty("data").EnumerateArray())
                .Select(t => $"{t.GetProperty("downloadWork").GetProperty("workNumber").GetString()}={(DownloadStatusEnum)t.GetProperty("downloadTaskStatus").GetInt32()}"));
    }

    private string Notices()
    {
        lock (_notices)
            return string.Join(",", _notices.Where(n => n is not QueueChanged).Select(n => n.GetType().Name));
    }

    private static async Task Until(Func<bool> condition)
    {
        // Polls up to 300 times at 100 ms, about 30 s. The final assert then turns a timeout into
        // a test failure.
        for (var i = 0; i < 300 && !condition(); i++)
            await Task.Delay(100);
        Assert.True(condition());
    }

    /// <summary>AppDownloadQueue → App → パイプライン(App のメソッドと同じ転送)</summary>
    private sealed class AppQueue(DownloadPipeline pipeline) : IDownloadQueue
    {
        /// <summary>
        /// Loaded from WorkTypesApi on the first GetCategoryName and kept for later calls. An
        /// unknown type code is returned unchanged as its own category.
        /// </summary>
        private Dictionary<string, string>? _workTypes;

        public bool HasActiveDownloadTask() => pipeline.HasActiveDownloadTask();
        public bool CheckTaskAlreadyAdded(string workId) => pipeline.CheckTaskAlreadyAdded(workId);

        public async Task<string> GetCategoryName(string workType)
        {
            _workTypes ??= await WorkTypesApi.GetWorkTypeDictionary();
            return _workTypes.GetValueOrDefault(workType, workType);
        }

        public string GetDestinationPath(string workType, string makerName, string workName, string workId)
            => pipeline.GetDestinationPath(workType, makerName, workName, workId)!;
        public void Pause() => pipeline.Pause();
        public void Resume() => pipeline.Resume();
        public void RetryTask(string workId) => pipeline.RetryTask(workId);
        public void ClearTask(string workId) => pipeline.ClearTask(workId);
        public void ClearAllDownloadedTask() => pipeline.ClearAllDownloadedTask();
        /// <summary>
        /// Opening a work in the main window is not needed by these tests, so this does nothing.
        /// </summary>
        public void OpenWorkInMainWindow(string workId, bool trial) { }

        /// <summary>App.AddDownloadTask(ダウンロード画面を開く所を除く)</summary>
        public void Add(DownloadWorkTask task)
        {
            // Removes any earlier task for the same work number before enqueuing, so re-adding a
            // work replaces it rather than duplicating it.
            pipeline.ClearDuplicatedTask(task.DownloadWork.WorkNumber);
            pipeline.Enqueue(task);
        }
    }
}
