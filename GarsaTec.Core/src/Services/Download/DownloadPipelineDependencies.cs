using System.Diagnostics;
using System.Reactive.Concurrency;
using GarsaTec.Services.Analytics;
using GarsaTec.Services.Api;

namespace GarsaTec.Services.Download;

/// <summary>
/// ダウンロードパイプラインが必要とするサービス群を束ねた依存オブジェクト。
/// </summary>
public sealed class DownloadPipelineDependencies
{
    /// <summary>UI スレッドのスケジューラ。</summary>
    public required IScheduler UiScheduler { get; init; }

    /// <summary>認証クッキーを受け取ってダウンローダーを作る関数。</summary>
    public required Func<string, IFileDownloader> CreateDownloader { get; init; }

    /// <summary>転送先を取得するサービスを返す関数。</summary>
    public required Func<IDownloadService> GetDownloadService { get; init; }

    /// <summary>zip の解凍。</summary>
    public required IArchiveExtractor ZipExtractor { get; init; }

    /// <summary>zip 以外の解凍。</summary>
    public required IArchiveExtractor RarExtractor { get; init; }

    /// <summary>ダウンロード済み作品の記録。</summary>
    public required IDownloadRecordStore RecordStore { get; init; }

    /// <summary>キャッシュフォルダを返す関数。</summary>
    public required Func<string> GetCacheDirectory { get; init; }

    /// <summary>ライブラリフォルダを返す関数。</summary>
    public required Func<string> GetLibraryDirectory { get; init; }

    /// <summary>時刻と待機の元。</summary>
    public required TimeProvider TimeProvider { get; init; }

    /// <summary>解析送信。null なら送らない。</summary>
    public IFirebaseAnalyticsService? Analytics { get; init; }

    /// <summary>ダウンロードの進捗を UI へ流す間隔。</summary>
    public TimeSpan ProgressSampleInterval { get; init; } = TimeSpan.FromMilliseconds(500);

    /// <summary>進捗の間引きに使うスケジューラ。</summary>
    public IScheduler ProgressScheduler { get; init; } = Scheduler.Default;

    /// <summary>解凍ツールの終了を確かめる間隔。</summary>
    public TimeSpan ExtractProcessPollInterval { get; init; } = TimeSpan.FromSeconds(1);

    /// <summary>解凍ツールの終了を待つ上限。</summary>
    public TimeSpan ExtractProcessTimeout { get; init; } = TimeSpan.FromHours(1);

    /// <summary>指定の名前のプロセスが動いているか。</summary>
    public Func<string, bool> IsProcessRunning { get; init; } =
        processName => Process.GetProcessesByName(processName).Length > 0;
}
