// ストアとサインインのサーバーの代役(ローカル実行とテスト用): データファイルの形と、メモリに持つ状態。
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StoreServer;

/// <summary>data.json の中身(名前は snake_case)</summary>
public sealed class StoreData
{
    public List<Customer> Customers { get; set; } = [];
    public List<Maker> Makers { get; set; } = [];
    public List<JsonObject> WorkTypes { get; set; } = [];
    public List<Work> Works { get; set; } = [];

    /// <summary>更新情報。platform → arch → 更新の中身</summary>
    public JsonObject Update { get; set; } = [];

    private static readonly JsonSerializerOptions Options = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
        ReadCommentHandling = JsonCommentHandling.Skip,
    };

    /// <summary>同梱の data.json を読む</summary>
    public static StoreData Load()
    {
        using var stream = typeof(StoreData).Assembly.GetManifestResourceStream("StoreServer.data.json")!;
        return JsonSerializer.Deserialize<StoreData>(stream, Options)!;
    }
}

public sealed class Customer
{
    public string CustomerId { get; set; } = "";
    public string LoginId { get; set; } = "";

    /// <summary>購入済みの作品番号(購入一覧の並び順)</summary>
    public List<string> Purchases { get; set; } = [];

    /// <summary>作品番号 → 評価(1〜5)</summary>
    public Dictionary<string, int> Reviews { get; set; } = [];
}

public sealed class Maker
{
    public string MakerId { get; set; } = "";
    public string MakerName { get; set; } = "";
    public string MakerNameKana { get; set; } = "";

    /// <summary>Cien の記事。そのまま返す</summary>
    public List<JsonObject> Ciens { get; set; } = [];
}

public sealed class Work
{
    public string Workno { get; set; } = "";
    public string WorkName { get; set; } = "";
    public string WorkNameKana { get; set; } = "";
    public string MakerId { get; set; } = "";
    public string WorkType { get; set; } = "";
    public string SiteId { get; set; } = "";
    public int AgeCategory { get; set; }
    public string FileType { get; set; } = "";
    public string IntroS { get; set; } = "";
    public List<string> OsTypes { get; set; } = [];
    public string RegistDate { get; set; } = "";
    public string SalesDate { get; set; } = "";
    public string UpdateDate { get; set; } = "";

    /// <summary>書庫を分けるファイル数(1 は zip 1 つ、2 は .zip と .z01 の分割書庫)</summary>
    public int Parts { get; set; } = 1;

    /// <summary>体験版があるか</summary>
    public bool Trial { get; set; }

    public List<Revision> Revisions { get; set; } = [];

    /// <summary>チャンネルの ID。無ければチャンネルなし</summary>
    public int? PlayId { get; set; }

    public List<Talk> Talks { get; set; } = [];
    public List<Matome> Matomes { get; set; } = [];
}

public sealed class Revision
{
    /// <summary>yyyy年MM月dd日</summary>
    public string ReleaseDate { get; set; } = "";
    public List<string> ContentUpdateType { get; set; } = [];
}

public sealed class Talk
{
    public int Id { get; set; }
    public string Title { get; set; } = "";
    public string LastResDate { get; set; } = "";
    public int ResCount { get; set; }
    public List<string> Tags { get; set; } = [];
}

public sealed class Matome
{
    public int Id { get; set; }
    public string Title { get; set; } = "";
    public string UpdatedAt { get; set; } = "";
}

/// <summary>
/// 代役がメモリに持つ状態(データ、セッション、発行した id_token、ダウンロードの許可)
/// </summary>
public sealed class StoreState(StoreData data)
{
    private readonly ConcurrentDictionary<string, string> _sessions = new();
    private readonly ConcurrentDictionary<string, (string CustomerId, string State)> _idTokens = new();
    private readonly ConcurrentDictionary<string, string> _downloadTokens = new();
    private readonly ConcurrentDictionary<string, bool> _failingFiles = new();
    private readonly ConcurrentDictionary<string, TimeSpan> _fileDelays = new();
    private readonly ConcurrentDictionary<string, IReadOnlyList<(string Name, byte[] Bytes)>> _archives = new();

    public StoreData Data { get; } = data;

    /// <summary>サインインの代役が誰としてログインさせるか。既定は先頭の顧客</summary>
    public string SignInCustomerId { get; set; } = data.Customers.First().CustomerId;

    /// <summary>顧客のセッションを発行して SID を返す</summary>
    public string IssueSession(string customerId)
    {
        var sid = RandomHex();
        _sessions[sid] = customerId;
        return sid;
    }

    /// <summary>ファイル名(例: RJ01000001.zip)のファイル URL を失敗させる/戻す</summary>
    public void SetFileFailing(string fileName, bool failing = true)
    {
        if (failing)
            _failingFiles[fileName] = true;
        else
            _failingFiles.TryRemove(fileName, out _);
    }

    internal bool IsFileFailing(string fileName) => _failingFiles.ContainsKey(fileName);

    /// <summary>ファイルを半分送ったところで <paramref name="delay"/> だけ止める(一時停止の確かめ用)。null で戻す</summary>
    public void SetFileDelay(string fileName, TimeSpan? delay)
    {
        if (delay is { } d)
            _fileDelays[fileName] = d;
        else
            _fileDelays.TryRemove(fileName, out _);
    }

    internal TimeSpan? FileDelayOf(string fileName) => _fileDelays.TryGetValue(fileName, out var d) ? d : null;

    /// <summary>ファイル URL の転送先の基底(例: https://files.example/download/)。null で downloadDomain</summary>
    public string? ServeOrigin { get; set; }

    /// <summary>製品版の書庫のファイルを差し替える。null で組み立てた書庫に戻す</summary>
    public void SetArchive(string workno, IReadOnlyList<(string Name, byte[] Bytes)>? files)
    {
        if (files == null)
            _archives.TryRemove(workno, out _);
        else
            _archives[workno] = files;
    }

    internal Customer? CustomerOfSession(string? sid) =>
        sid != null && _sessions.TryGetValue(sid, out var customerId) ? FindCustomer(customerId) : null;

    internal bool DropSession(string sid) => _sessions.TryRemove(sid, out _);

    internal void RememberIdToken(string idToken, string customerId, string state) => _idTokens[idToken] = (customerId, state);

    /// <summary>発行した id_token を一度だけ引き換える</summary>
    internal (string CustomerId, string State)? TakeIdToken(string idToken) =>
        _idTokens.TryRemove(idToken, out var issued) ? issued : null;

    internal string IssueDownloadToken(string workno)
    {
        var token = RandomHex();
        _downloadTokens[token] = workno;
        return token;
    }

    internal bool AllowsDownload(string? token, string workno) =>
        token != null && _downloadTokens.TryGetValue(token, out var allowed) && allowed == workno;

    internal Customer? FindCustomer(string customerId) => Data.Customers.Find(c => c.CustomerId == customerId);

    internal Work? FindWork(string? workno) => Data.Works.Find(w => w.Workno == workno);

    internal Maker? FindMaker(string makerId) => Data.Makers.Find(m => m.MakerId == makerId);

    /// <summary>製品版の書庫のファイル(並びは展開する順: 先頭が .zip)</summary>
    internal IReadOnlyList<(string Name, byte[] Bytes)> ArchiveOf(Work work) =>
        _archives.GetOrAdd(work.Workno, _ => Archives.Build(work.Workno, work.Workno, Readme(work, ""), work.Parts));

    /// <summary>体験版の書庫(1 ファイル)</summary>
    internal (string Name, byte[] Bytes) TrialArchiveOf(Work work) =>
        _archives.GetOrAdd(work.Workno + "_trial",
            name => Archives.Build(name, work.Workno, Readme(work, "(体験版)"), 1))[0];

    private string Readme(Work work, string suffix) =>
        $"{work.WorkName}{suffix}\r\n{FindMaker(work.MakerId)?.MakerName}\r\n{work.Workno}\r\n";

    internal static string RandomHex() => Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));
}
