/*
 * Immutable records describing download progress: per-file byte counts and speeds, the pipeline
 * stage with its current task, and a report that pairs display text with the raw progress.
 */
using GarsaTec.Models.Messages;

namespace GarsaTec.Services.Download;

/// <summary>
/// Downloaderのダウンロード進捗を表します。
/// </summary>
public sealed record FileDownloadProgressEventArgs(
    double ProgressPercentage,
    long TotalBytesToReceive,
    long ReceivedBytesSize,
    double BytesPerSecondSpeed,
    double AverageBytesPerSecondSpeed);

/// <summary>
/// ダウンロードパイプラインの現在ステータスを表します。
/// </summary>
public sealed record PipelineState(PipelineStage Stage, DownloadWorkTask? Work)
{
    /// <summary>
    /// This shared starting value is the Waiting stage with no work task.
    /// </summary>
    public static readonly PipelineState Idle = new(PipelineStage.Waiting, null);
}

/// <summary>
/// ダウンロード進捗の報告を表します。
/// </summary>
public sealed record DownloadProgressReport(
    DownloadWorkTask Work,
    string Text,
    string Percent,
    FileDownloadProgressEventArgs Progress);
