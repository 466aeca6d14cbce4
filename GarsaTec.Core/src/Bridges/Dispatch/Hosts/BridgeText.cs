/*
 * Keys that handlers pass to IBridgeDialogs with an optional detail; UnlinkHandler, for instance,
 * confirms with ConfirmShouldUnlink and then reports with Unlinked.
 */
namespace GarsaTec.Bridges.Dispatch.Hosts;

// Application texts a handler shows in its dialogs.
public enum BridgeText
{
    AlreadyDownloaded,
    AlreadyInDownloadList,
    AnErrorHasOccurred,
    AskDeleteCacheFolder,
    AskDeleteFile,
    AskIssuesCaused,
    AskClearAllCache,
    CanceledNormalSetup,
    ClearAllCache,
    ConfirmShouldUnlink,
    CouldNotFindExecutableFile,
    DeleteCacheFolder,
    DeleteFile,
    DownloadInProgress,
    Error,
    FileNotExist,
    InvalidCacheFolder,
    NoCache,
    NoCacheFolder,
    Unlinked,
}
