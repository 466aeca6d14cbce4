using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace GarsaTec.Services.Download;

// The part of the file downloader's API the download pipeline uses.
public interface IFileDownloader : IDisposable
{
    /// <summary>
    /// Only this event is annotated nullable, yet any field-like event is null until subscribed.
    /// </summary>
    event EventHandler<FileDownloadStartedEventArgs>? DownloadStarted;
    event EventHandler<FileDownloadProgressEventArgs> DownloadProgressChanged;
    event EventHandler<AsyncCompletedEventArgs> DownloadFileCompleted;
    Task DownloadFileTaskAsync(string url, string filePath);
    void Pause();
    void Resume();
    /// <summary>
    /// This returns before cancellation finishes. Under the AsyncCompletedEventArgs pattern, the
    /// outcome arrives through DownloadFileCompleted.
    /// </summary>
    void CancelAsync();
}
