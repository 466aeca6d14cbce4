/*
 * Adapts the Downloader library's DownloadService to the IFileDownloader interface for installer
 * downloads. The constructor sets up a single chunk with no parallel download and supplies a
 * shared HTTP handler through a factory. It relays the library's start, progress and completion
 * events as this class's own events, with this object as the sender. Download, pause, resume,
 * cancel and dispose calls are forwarded straight to the wrapped service.
 */
using Downloader;
using System.Net.Http;
using GarsaTec.Services.Download;

namespace GarsaTec.Services.Update;

/// <summary>
/// インストーラ専用のダウンロード実装
/// </summary>
public sealed class UpdateInstallerDownloader : IFileDownloader
{
    private readonly DownloadService _downloader;

    public UpdateInstallerDownloader(Lazy<SocketsHttpHandler> handler)
    {
        // The Lazy is resolved only when the library invokes the factory, and every invocation
        // returns the same handler instance.
        _downloader = new DownloadService(new DownloadConfiguration
        {
            ChunkCount = 1,
            ParallelDownload = false,
            CustomHttpMessageHandlerFactory = () => handler.Value,
        },
        loggerFactory: null!);

        _downloader.DownloadStarted += (_, args) =>
            DownloadStarted?.Invoke(this, new FileDownloadStartedEventArgs(args.FileName, args.TotalBytesToReceive));

        // Progress values are copied field by field into the interface's own event args type, so
        // subscribers never see the library's types.
        _downloader.DownloadProgressChanged += (_, args) =>
            DownloadProgressChanged?.Invoke(this, new FileDownloadProgressEventArgs(
                args.ProgressPercentage,
                args.TotalBytesToReceive,
                args.ReceivedBytesSize,
                args.BytesPerSecondSpeed,
                args.AverageBytesPerSecondSpeed));

        _downloader.DownloadFileCompleted += (_, args) => DownloadFileCompleted?.Invoke(this, args);
    }

    public event EventHandler<FileDownloadStartedEventArgs>? DownloadStarted;
    public event EventHandler<FileDownloadProgressEventArgs>? DownloadProgressChanged;
    public event EventHandler<System.ComponentModel.AsyncCompletedEventArgs>? DownloadFileCompleted;

    public Task DownloadFileTaskAsync(string url, string filePath) =>
        _downloader.DownloadFileTaskAsync(url, filePath);

    public void Pause() => _downloader.Pause();
    public void Resume() => _downloader.Resume();
    public void CancelAsync() => _downloader.CancelTaskAsync();
    public void Dispose() => _downloader.Dispose();
}
