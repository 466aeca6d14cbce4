namespace GarsaTec.Constants;

// Lifecycle of an entry in the download queue.
public enum DownloadStatusEnum
{
    /// <summary>
    /// Waiting is the default value, so a freshly defaulted status reads as Waiting.
    /// </summary>
    Waiting,
    InProgress,
    Paused,
    Canceled,
    HasError,
    Extracting,
    Completed,
    Cleared
}
