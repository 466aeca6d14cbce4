/*
 * Sends each library-page command through a BridgeDispatcher registered with LibraryWindowHandlers
 * and records every message the outbound bridge posts. Commands that only touch stored records run
 * on the dispatcher built in the constructor. Commands backed by the server first call
 * UseStoreServerAsync, which rebuilds the dispatcher over the signed-in container or an
 * unknown-session one. The fake dialogs, folder picker, download queue and host record what the
 * handlers asked of them, and the tests assert on those records together with the posted JSON. The
 * outbound callback can hold ordinary posts on a ManualResetEventSlim, which lets the timeout test
 * keep a handler from finishing.
 */
using System.Collections.Concurrent;
using System.Reactive.Concurrency;
using System.Text.Json;
using GarsaTec.Bridges.Dispatch;
using GarsaTec.Bridges.Dispatch.Handlers;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.LiteDB;
using GarsaTec.Models.Messages;
using GarsaTec.Services.Db;
using GarsaTec.Services.Http;
using GarsaTec.Services.Kvs;
using GarsaTec.Services.WebView;

namespace GarsaTec.Core.Tests;

/// <summary>
/// The library page's commands, each sent through the main window's dispatcher with
/// <see cref="LibraryWindowHandlers"/>; only the window's own parts are fakes. The API-backed
/// commands talk to the stand-in store server (<see cref="StoreServerFixture"/>).
/// </summary>
public class LibraryCommandsTests
{
    /// <summary>
    /// The page origin the dispatcher accepts for MainWindow; the rejection test passes a different
    /// origin to get RejectedSource.
    /// </summary>
    private const string PageSource = "http://nest.example/index.html#/library";

    /// <summary>
    /// Every posted message in arrival order. Posted reads the newest one per command, and some
    /// tests assert the whole sequence.
    /// </summary>
    private readonly ConcurrentQueue<JsonElement> _posted = new();
    private readonly FakeDialogs _dialogs = new();
    private readonly FakeFolderPicker _picker = new();
    private readonly FakeDownloadQueue _queue = new();
    private readonly FakeHost _host = new();
    /// <summary>
    /// Starts signalled, so posts pass through. Replies that carry a requestId are never blocked,
    /// so failure answers still arrive while the event is reset.
    /// </summary>
    private readonly ManualResetEventSlim _answers = new(true); // Reset で応答(失敗の返信以外)を止める
    private readonly BridgeOutbound _outbound;
    private BridgeDispatcher _dispatcher;
    /// <summary>
    /// Record and Stored both go through this service, so each test uses its own work id to keep
    /// its records apart.
    /// </summary>
    private readonly ProductAdditionalInfoService _records = ProductAdditionalInfoService.GetInstance();
    /// <summary>
    /// Counts calls to the unauthorized callback handed to LibraryWindowHandlers.Create.
    /// </summary>
    private int _unauthorized;

    public LibraryCommandsTests()
    {
        _outbound = BridgeOutbound.ForWindow("MainWindow", () => PageSource, json =>
        {
            // Clone detaches the element from its JsonDocument, so the queued value stays readable
            // after parsing ends.
            var message = JsonDocument.Parse(json).RootElement.Clone();
            // Only messages without a requestId, that is ordinary pushes rather than failure
            // replies, wait on the event.
            if (!message.TryGetProperty("requestId", out _))
                _answers.Wait();
            _posted.Enqueue(message);
        });
        // This dispatcher is built without an API container; tests that need the server replace it
        // through UseStoreServerAsync.
        _dispatcher = BridgeDispatcher.ForWindow("MainWindow", _outbound).RegisterAll(
            LibraryWindowHandlers.Create(_outbound, _dialogs, _picker, _queue, _host, () => _unauthorized++));
    }

    /// <summary>The same handler set against the stand-in, signed in (or with an unknown session id).</summary>
    private async Task UseStoreServerAsync(bool signedIn = true, IScheduler? timeoutScheduler = null)
    {
        var (services, _) = await StoreServerFixture.SignedInAsync();
        // Either the fixture's signed-in container or a fresh one whose session id the server
        // rejects.
        var api = signedIn ? services : ApiClients.Build(ApiClients.DefaultPrimaryHandler, () => "unknown-session");
        // Given a scheduler, the dispatcher is built directly, with the same MainWindow source
        // check and that scheduler. Response timeouts then run on virtual time the test advances.
        _dispatcher = (timeoutScheduler is null
                ? BridgeDispatcher.ForWindow("MainWindow", _outbound)
                : new BridgeDispatcher("MainWindow", source => WebMessageSourceGuard.IsTrusted(source!, "MainWindow"), _outbound, timeoutScheduler))
            .RegisterAll(LibraryWindowHandlers.Create(_outbound, _dialogs, _picker, _queue, _host, () => _unauthorized++, api));
    }

    /// <summary>
    /// Every request carries RequestId "7", so a failure reply can be matched by that id.
    /// </summary>
    private Task<BridgeDispatchResult> Send(string command, object? data, string source = PageSource)
        => _dispatcher.DispatchAsync(source,
            () => JsonSerializer.Serialize(new { Command = command, Data = data, RequestId = "7" }));

    /// <summary>
    /// Enumerable.Last throws if no message with that command was posted, so a missing post fails
    /// the test there.
    /// </summary>
    private JsonElement Posted(string command)
        => _posted.Last(message => message.GetProperty("command").GetString() == command).GetProperty("data");

    /// <summary>
    /// WorkName is derived from the id, for example RJ01100001 becomes "Work RJ01100001", which
    /// lets assertions check it.
    /// </summary>
    private void Record(string workId, string? downloadPath = null, string? exe = null)
        => _records.UpsertRecord(new ProductAdditionalInfo { WorkId = workId, WorkName = "Work " + workId, DownloadPath = downloadPath, ExeFilePath = exe });

    private ProductAdditionalInfo Stored(string workId) => _records.Collection.FindOne(x => x.WorkId == workId);

    /// <summary>
    /// Creates a fresh folder holding an empty game.exe, so a handler that looks for an executable
    /// finds one. ChangeFileLink asserts has_exe on it.
    /// </summary>
    private static string GameFolder()
    {
        var folder = TestEnvironment.NewFolder("game");
        File.WriteAllText(Path.Combine(folder, "game.exe"), "");
        return folder;
    }

    [Fact]
    public async Task AdditionalInfo_posts_the_record_of_the_work()
    {
        Record("RJ01100001");

        await Send("additionalInfo", new { WorkId = "RJ01100001" });

        // The posted record uses snake_case keys such as work_name.
        Assert.Equal("Work RJ01100001", Posted("additionalInfo").GetProperty("work_name").GetString());
    }

    [Fact]
    public async Task SyncAdditional_posts_the_stored_records()
    {
        Record("RJ01100002");

        await Send("syncAdditional", new { });

        Assert.Equal("Work RJ01100002", Posted("syncAdditional").GetProperty("RJ01100002").GetProperty("work_name").GetString());
    }

    [Fact]
    public async Task SetRunAsAdmin_stores_the_flag()
    {
        Record("RJ01100003");

        await Send("setRunAsAdmin", new { WorkId = "RJ01100003", RunAsAdmin = true });

        Assert.True(Stored("RJ01100003").RunAsAdmin);
        // Besides storing the flag, the handler pushes the refreshed records as a syncAdditional
        // message.
        Assert.True(Posted("syncAdditional").GetProperty("RJ01100003").GetProperty("run_as_admin").GetBoolean());
    }

    [Fact]
    public async Task UnlinkExe_forgets_the_linked_exe()
    {
        Record("RJ01100004", exe: "game.exe");

        await Send("unlinkExe", new { WorkId = "RJ01100004" });

        Assert.Null(Stored("RJ01100004").ExeFilePath);
        Assert.Equal([BridgeText.CanceledNormalSetup], _dialogs.Shown);
    }

    [Fact]
    public async Task Unlink_forgets_the_download_path_once_confirmed()
    {
        Record("RJ01100005", downloadPath: GameFolder());

        await Send("unlink", new { WorkId = "RJ01100005" });

        Assert.Null(Stored("RJ01100005").DownloadPath);
        // The expected order shows the confirmation dialog was shown before the unlink notice,
        // with the path cleared in between.
        Assert.Equal([BridgeText.ConfirmShouldUnlink, BridgeText.Unlinked], _dialogs.Shown);
    }

    [Fact]
    public async Task ChangeFileLink_links_the_picked_folder()
    {
        Record("RJ01100006");
        _picker.Picked = GameFolder();

        await Send("changeFileLink", new { WorkId = "RJ01100006" });

        var linked = Posted("syncAdditional").GetProperty("RJ01100006");
        Assert.Equal(_picker.Picked, linked.GetProperty("download_path").GetString());
        Assert.True(linked.GetProperty("has_exe").GetBoolean());
    }

    [Fact]
    public async Task TrialWorks_posts_the_stored_trial_works()
    {
        // Writes a raw document straight into the "work" collection: an _id with the _trial suffix
        // and Trial set to true.
        LiteDbService.GetInstance().LiteDatabase.GetCollection("work").Upsert(
            new LiteDB.BsonDocument { ["_id"] = "RJ01100007_trial", ["WorkName"] = "Trial", ["Trial"] = true });

        await Send("trialWorks", new { });

        Assert.Contains(Posted("trialWorks").EnumerateArray(),
            work => work.GetProperty("workId").GetString() == "RJ01100007_trial");
    }

    [Fact]
    public async Task LocalEmulatorProfiles_posts_the_profiles_of_the_installed_config()
    {
        // Depends on the LEConfig.xml the app installs, which is expected to hold exactly one
        // profile.
        await Send("localEmulatorProfiles", new { }); // アプリが Assets に同梱する LEConfig.xml

        var profile = Assert.Single(Posted("localEmulatorProfiles").EnumerateArray());
        Assert.Equal("Run in Japanese", profile.GetProperty("Name").GetString());
    }

    [Fact]
    public async Task Products_posts_the_purchased_works_with_the_loading_counts()
    {
        await UseStoreServerAsync();

        await Send("products", new { KeepPage = true });

        // Both loading counts equal the three purchased works listed below.
        Assert.Equal(3, Posted("totalLoading").GetInt32());
        Assert.Equal(3, Posted("currentLoading").GetInt32());
        var products = Posted("products");
        Assert.Equal(["RJ01000001", "RJ01000002", "VJ01000003"],
            products.GetProperty("products").EnumerateArray().Select(p => p.GetProperty("workno").GetString()));
        Assert.True(products.GetProperty("keepPage").GetBoolean());
        // The products command also stores work names locally, where Stored can read them.
        Assert.Equal("星降る迷宮", Stored("RJ01000001").WorkName);
        // Sync progress is shown and then hidden, once each, in that order.
        Assert.Equal(["ShowSyncProgress", "HideSyncProgress"], _host.Calls);
    }

    [Fact]
    public async Task ProductDetail_posts_the_detail_with_the_latest_revision_date()
    {
        await UseStoreServerAsync();

        await Send("productDetail", new { WorkId = "RJ01000001" });

        var detail = Posted("productDetail");
        Assert.Equal("星降る迷宮", detail.GetProperty("productDetail").GetProperty("work_name").GetString());
        // 価格改定(2024年03月15日)は最終更新日に含めない
        Assert.Equal(new DateTime(2024, 1, 20), detail.GetProperty("upgradeDate").GetDateTime());
    }

    [Fact]
    public async Task CheckLicenseKey_opens_the_download_page_of_a_bought_work()
    {
        await UseStoreServerAsync();

        await Send("checkLicenseKey", new { SiteId = "maniax", WorkId = "RJ01000001" });

        // Exactly one navigation is expected, ending at the download page of the bought work.
        Assert.EndsWith("/home/download/=/product_id/RJ01000001.html", Assert.Single(_host.Navigated));
    }

    [Fact]
    public async Task Language_applies_the_code_and_resends_the_work_types()
    {
        await UseStoreServerAsync();

        await Send("language", new { Code = "en_US" });

        // The host applies the language before refreshing the title bar regions.
        Assert.Equal(["ApplyLanguage en_US", "RefreshTitleBarRegions"], _host.Calls);
        // Only these two messages are posted: the language answer and the work types sent again
        // for the new language.
        Assert.Equal(["language", "workTypes"], _posted.Select(m => m.GetProperty("command").GetString()));
    }

    [Fact]
    public async Task WorkTypes_posts_the_work_types()
    {
        await UseStoreServerAsync();

        await Send("workTypes", new { });

        Assert.Contains(Posted("workTypes").EnumerateArray(), type => type.GetProperty("value").GetString() == "RPG");
    }

    [Fact]
    public async Task GetReview_posts_the_rates_of_the_reviewed_works()
    {
        await UseStoreServerAsync();

        await Send("getReview", new { });

        Assert.Equal(4, Posted("reviews").GetProperty("RJ01000001").GetInt32());
    }

    [Fact]
    public async Task PostReview_registers_the_rate_and_posts_the_reviews()
    {
        await UseStoreServerAsync();

        await Send("postReview", new { WorkId = "RJ01000002", Rate = 5 });

        var reviews = Posted("reviews");
        Assert.Equal(5, reviews.GetProperty("RJ01000002").GetInt32());
        // The new rate is added, and the rate already stored for RJ01000001 is still returned.
        Assert.Equal(4, reviews.GetProperty("RJ01000001").GetInt32());
    }

    [Fact]
    public async Task Channel_posts_the_matome_and_talk_feeds_of_the_work()
    {
        await UseStoreServerAsync();

        await Send("channel", new { WorkId = "RJ01000001" });

        var channel = Posted("channel");
        Assert.Equal("5001", channel.GetProperty("play_id").GetString());
        // Each feed URL is reduced to its path without the leading slash, so the kind of feed and
        // its id can be compared in order.
        Assert.Equal(["matome/7001", "talk/9001", "talk/9002"], channel.GetProperty("channel_feeds").EnumerateArray()
            .Select(feed => new Uri(feed.GetProperty("url").GetString()!).AbsolutePath.TrimStart('/')));
    }

    [Fact]
    public async Task Cien_posts_the_makers_cien_articles()
    {
        await UseStoreServerAsync();

        await Send("cien", new { MakerId = "RG01001" });

        var cien = Posted("cien");
        Assert.Equal("RG01001", cien.GetProperty("maker_id").GetString());
        Assert.Equal([501, 502], cien.GetProperty("ciens").EnumerateArray().Select(c => c.GetProperty("id").GetInt32()));
    }

    [Fact]
    public async Task StartGame_refuses_a_work_saved_on_a_network_share()
    {
        Record("RJ01100008", downloadPath: @"\\nas\games\RJ01100008");

        // A UNC path on a network share; the handler answers with the could-not-find-executable
        // dialog instead of starting anything.
        await Send("startGame", new { Path = @"\\nas\games\RJ01100008", WorkId = "RJ01100008", ProfileGuid = "" });

        Assert.Equal([BridgeText.CouldNotFindExecutableFile], _dialogs.Shown);
        Assert.Empty(_host.Started);
    }

    [Fact]
    public async Task OpenDirectory_refuses_a_local_folder_here()
    {
        var library = TestEnvironment.NewFolder("library");
        new LibraryDirectoryService().Set(library);

        // パスの規則は Windows の形だけを通す。通れば explorer.exe が無いここでは Failed になる
        Assert.Equal(BridgeDispatchResult.Handled,
            await Send("openDirectory", new { Path = Directory.CreateDirectory(Path.Combine(library, "work")).FullName }));
    }

    [Fact]
    public async Task ClearCacheDirectory_refuses_while_a_download_runs()
    {
        var cache = TestEnvironment.NewFolder("cache");
        File.WriteAllText(Path.Combine(cache, "part.zip"), "");
        new CacheDirectoryService().Set(cache);
        // Makes HasActiveDownloadTask return true, so the cache clear sees a download running.
        _queue.Active = true;

        await Send("clearCacheDirectory", new { });

        Assert.Equal([BridgeText.DownloadInProgress], _dialogs.Shown);
        // The file left in the cache shows that nothing was deleted.
        Assert.True(File.Exists(Path.Combine(cache, "part.zip")));
    }

    [Fact]
    public async Task DeleteFolder_refuses_the_parent_of_the_library()
    {
        // With the library at C:\NestTests\Library, the requested path is its parent. The handler
        // refuses it silently: no dialog is shown and the stored path is unchanged.
        new LibraryDirectoryService().Set(@"C:\NestTests\Library");
        Record("RJ01100009", downloadPath: @"C:\NestTests");

        await Send("deleteFolder", new { Path = @"C:\NestTests", WorkId = "RJ01100009", IsTrial = false });

        Assert.Empty(_dialogs.Shown);
        Assert.Equal(@"C:\NestTests", Stored("RJ01100009").DownloadPath);
    }

    [Fact]
    public async Task Directory_refuses_a_cache_folder_inside_the_library()
    {
        new LibraryDirectoryService().Set(@"C:\NestTests\Library");
        new CacheDirectoryService().Set(@"D:\NestCache");
        // The picked cache folder lies inside the library folder; the handler must reject it, keep
        // the old cache path and post nothing.
        _picker.Picked = @"C:\NestTests\Library\cache";

        await Send("directory", new { Name = "cache" });

        Assert.Equal([BridgeText.InvalidCacheFolder], _dialogs.Shown);
        Assert.Equal(@"D:\NestCache", new CacheDirectoryService().Get());
        Assert.Empty(_posted);
    }

    [Fact]
    public async Task Dispatcher_rejects_an_untrusted_page_and_an_unknown_command()
    {
        // An origin other than PageSource is rejected before any handler runs.
        Assert.Equal(BridgeDispatchResult.RejectedSource,
            await Send("syncAdditional", new { }, "https://evil.example/"));
        // A command no handler is registered for gives UnknownCommand; neither case posts
        // anything.
        Assert.Equal(BridgeDispatchResult.UnknownCommand, await Send("formatDisk", new { }));
        Assert.Empty(_posted);
    }

    [Fact]
    public async Task A_command_with_a_response_rule_answers_a_failure_with_its_request_id()
    {
        // HistoricalScheduler only moves when AdvanceBy is called, so the dispatcher's timeout
        // fires exactly when the test decides.
        var scheduler = new HistoricalScheduler();
        await UseStoreServerAsync(timeoutScheduler: scheduler);

        // Null data makes productDetail fail, and a failure reply with requestId 7 is posted.
        Assert.Equal(BridgeDispatchResult.Failed, await Send("productDetail", null));
        _answers.Reset(); // 処理が終わらないうちに期限を過ぎさせる
        // Not awaited: the handler runs until its ordinary post blocks on the reset event.
        var cien = Send("cien", new { MakerId = "RG01001" });
        // Advancing by the full default timeout makes the dispatcher give up on cien while the
        // handler is still blocked; Set then releases it.
        scheduler.AdvanceBy(BridgeResponsePolicy.DefaultTimeout);
        _answers.Set();
        Assert.Equal(BridgeDispatchResult.TimedOut, await cien);

        var failures = _posted.Where(message => message.TryGetProperty("requestId", out _)).ToList();
        // Exactly two failure replies are expected, in this order, each echoing the request id.
        Assert.Equal([("productDetail", "7"), ("cien", "7")], failures.Select(failure =>
            (failure.GetProperty("command").GetString(), failure.GetProperty("requestId").GetString())));
        // Failure replies carry null data.
        Assert.All(failures, failure => Assert.Equal(JsonValueKind.Null, failure.GetProperty("data").ValueKind));
    }

    [Fact]
    public async Task An_unauthorized_purchases_answer_calls_the_unauthorized_callback()
    {
        await UseStoreServerAsync(signedIn: false);

        await Send("products", new { KeepPage = false });

        // One unauthorized answer triggers the callback exactly once, and products is still
        // posted, flagged with hasFetchError.
        Assert.Equal(1, _unauthorized);
        Assert.True(Posted("products").GetProperty("hasFetchError").GetBoolean());
    }

    [Fact]
    public async Task DeleteFolder_rejects_a_malformed_work_id()
    {
        // A work id containing a path segment is rejected before any dialog is shown or any
        // message is posted.
        await Send("deleteFolder", new { Path = "..", WorkId = "../RJ01100010", IsTrial = false });

        Assert.Empty(_dialogs.Shown);
        Assert.Empty(_posted);
    }

    /// <summary>
    /// Only Active can be set; every other member returns a fixed value or does nothing.
    /// </summary>
    private sealed class FakeDownloadQueue : IDownloadQueue
    {
        public bool Active { get; set; }

        public bool HasActiveDownloadTask() => Active;
        public bool CheckTaskAlreadyAdded(string workId) => false;
        public Task<string> GetCategoryName(string workType) => Task.FromResult("Game");
        public string GetDestinationPath(string workType, string makerName, string workName, string workId) => "";
        public void Pause() { }
        public void Resume() { }
        public void RetryTask(string workId) { }
        public void ClearTask(string workId) { }
        public void ClearAllDownloadedTask() { }
        public void OpenWorkInMainWindow(string workId, bool trial) { }
    }
}
