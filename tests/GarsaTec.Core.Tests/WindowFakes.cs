/*
 * Fakes for the window's dialog, folder-picker and host interfaces. They give fixed answers and
 * record each request in public lists for the tests to assert on. Confirmations and overwrites
 * always answer yes. The picker returns whatever the test has set. Exe selection takes the first
 * file.
 */
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.Messages;

namespace GarsaTec.Core.Tests;

// The library window's own WinUI parts (dialogs, folder picker, window host), recording what they are asked.

internal sealed class FakeDialogs : IBridgeDialogs
{
    public List<BridgeText> Shown { get; } = new();

    public Task<bool> ConfirmAsync(BridgeText text, string? detail = null)
    {
        // Confirm and info share one list, so a test sees every prompt in order; the confirm
        // answer is always yes.
        Shown.Add(text);
        return Task.FromResult(true);
    }

    public Task ShowInfoAsync(BridgeText text, string? detail = null)
    {
        Shown.Add(text);
        return Task.CompletedTask;
    }

    public Task<bool> ConfirmOverwriteAsync(string destinationDirectory) => Task.FromResult(true);
}

internal sealed class FakeFolderPicker : IFolderPicker
{
    /// <summary>
    /// Null unless a test sets it; returned unchanged.
    /// </summary>
    public string? Picked { get; set; }

    public Task<string?> PickFolderAsync() => Task.FromResult(Picked);
}

internal sealed class FakeHost : ILibraryWindowHost
{
    public List<string> Navigated { get; } = new();
    public List<string> Started { get; } = new();
    /// <summary>
    /// Holds the remaining host calls as text, with ApplyLanguage followed by its code.
    /// </summary>
    public List<string> Calls { get; } = new();

    public void ApplyLanguage(string languageCode) => Calls.Add("ApplyLanguage " + languageCode);
    public void RefreshTitleBarRegions() => Calls.Add("RefreshTitleBarRegions");
    public void ShowSyncProgress() => Calls.Add("ShowSyncProgress");
    public void HideSyncProgress() => Calls.Add("HideSyncProgress");
    public void Navigate(string url) => Navigated.Add(url);
    /// <summary>
    /// Only the exe path is kept; the other arguments are dropped.
    /// </summary>
    public void StartGame(string exePath, string gameDirectory, string workId, string localEmulatorGuid) => Started.Add(exePath);
    /// <summary>
    /// Always picks the first file, with false as the second value.
    /// </summary>
    public Task<GameExeSelection> SelectGameExeAsync(IReadOnlyList<string> exeFiles) => Task.FromResult(new GameExeSelection(exeFiles[0], false));
    public List<(DownloadMessage Download, string Category)> Confirms { get; } = new();

    public Task ShowDownloadConfirmAsync(DownloadMessage download, string categoryName)
    {
        Confirms.Add((download, categoryName));
        return Task.CompletedTask;
    }
}
