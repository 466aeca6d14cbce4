/*
 * Implements the download-queue interface by forwarding each call to the running application
 * object, so callers never need a reference to the app. The app is looked up through the current
 * Application on every access, and that object must be a GarsaTec.App.
 */
using Microsoft.UI.Xaml;
using GarsaTec.Bridges.Dispatch.Hosts;

namespace GarsaTec.Services.Bridge;

/// <summary>
/// ダウンロード列の操作をアプリ本体へ委ねる。
/// </summary>
public sealed class AppDownloadQueue : IDownloadQueue
{
    /// <summary>
    /// The cast is evaluated on each access and not cached; it throws InvalidCastException if the
    /// current application is some other type.
    /// </summary>
    private static GarsaTec.App App => (GarsaTec.App)Microsoft.UI.Xaml.Application.Current;

    public bool HasActiveDownloadTask() => App.HasActiveDownloadTask();
    public bool CheckTaskAlreadyAdded(string workId) => App.CheckTaskAlreadyAdded(workId);
    public Task<string> GetCategoryName(string workType) => App.GetCategoryName(workType);
    public string GetDestinationPath(
        string workType, string makerName, string workName, string workId)
        => App.GetDestinationPath(workType, makerName, workName, workId);
    public void Pause() => App.Pause();
    public void Resume() => App.Resume();

    public void RetryTask(string workId) => App.RetryTask(workId);
    public void ClearTask(string workId) => App.ClearTask(workId);
    public void ClearAllDownloadedTask() => App.ClearAllDownloadedTask();
    /// <summary>
    /// This is the only member whose target name differs: it forwards to the app's
    /// SetMainWindowWorkDetail.
    /// </summary>
    public void OpenWorkInMainWindow(string workId, bool trial)
        => App.SetMainWindowWorkDetail(workId, trial);
}
