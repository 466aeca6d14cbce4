// Stand-in for the Downloader package (bezzad), which no registry here serves.
// Written from the core's calls (FileDownloader, UpdateInstallerDownloader), not from the real library.

namespace Downloader;

/// <summary>
/// ダウンロード開始の通知
/// </summary>
public class DownloadStartedEventArgs(string fileName, long totalBytesToReceive) : EventArgs
{
    /// <summary>
    /// 保存するファイルの名前
    /// </summary>
    public string FileName { get; } = fileName;

    /// <summary>
    /// 全体のバイト数。不明なら 0
    /// </summary>
    public long TotalBytesToReceive { get; } = totalBytesToReceive;
}

/// <summary>
/// ダウンロード進捗の通知
/// </summary>
public class DownloadProgressChangedEventArgs(
    double progressPercentage,
    long totalBytesToReceive,
    long receivedBytesSize,
    double bytesPerSecondSpeed,
    double averageBytesPerSecondSpeed) : EventArgs
{
    /// <summary>
    /// 進捗 (0-100)。全体が不明なら 0
    /// </summary>
    public double ProgressPercentage { get; } = progressPercentage;

    /// <summary>
    /// 全体のバイト数。不明なら 0
    /// </summary>
    public long TotalBytesToReceive { get; } = totalBytesToReceive;

    /// <summary>
    /// 受け取ったバイト数
    /// </summary>
    public long ReceivedBytesSize { get; } = receivedBytesSize;

    /// <summary>
    /// 直近の速度 (バイト/秒)
    /// </summary>
    public double BytesPerSecondSpeed { get; } = bytesPerSecondSpeed;

    /// <summary>
    /// 開始からの平均速度 (バイト/秒、一時停止中を除く)
    /// </summary>
    public double AverageBytesPerSecondSpeed { get; } = averageBytesPerSecondSpeed;
}
