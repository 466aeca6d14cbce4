// Stand-in for the Downloader package (bezzad), which no registry here serves.
// Written from the core's calls (FileDownloader, UpdateInstallerDownloader), not from the real library.

namespace Downloader;

/// <summary>
/// ダウンロードの設定
/// </summary>
public class DownloadConfiguration
{
    /// <summary>
    /// 分割数。この代替は 1 本のストリームで落とすため受け取るだけで使わない
    /// </summary>
    public int ChunkCount { get; set; } = 1;

    /// <summary>
    /// 並列ダウンロード。この代替は受け取るだけで使わない
    /// </summary>
    public bool ParallelDownload { get; set; }

    /// <summary>
    /// ダウンロードごとに HTTP ハンドラを返す関数。返したハンドラは呼び出し側が破棄する。null は既定の SocketsHttpHandler
    /// </summary>
    public Func<HttpMessageHandler>? CustomHttpMessageHandlerFactory { get; set; }
}
