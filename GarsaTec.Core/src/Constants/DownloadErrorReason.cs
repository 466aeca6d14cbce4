namespace GarsaTec.Constants;

// Why a download ended in an error rather than completed.
// DestinationReparsePoint: the destination folder is a junction or symlink.
public enum DownloadErrorReason
{
    /// <summary>
    /// None is the first member, so an unset field reads as no error.
    /// </summary>
    None,
    DestinationReparsePoint
}
