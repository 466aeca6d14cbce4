/*
 * Two progress kinds; an unset value reads as Downloading, the zero value.
 */
namespace GarsaTec.Services.Download;

public enum DownloadProgressKind
{
    Downloading,
    Pause
}
