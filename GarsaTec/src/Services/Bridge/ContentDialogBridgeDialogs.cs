/*
 * Shows bridge-requested messages as WinUI content dialogs. BridgeText values are mapped to
 * localized resource strings, and an optional detail can follow them. Messages appear either as a
 * confirm dialog with OK and Cancel or as an info dialog with only OK. The XamlRoot comes from the
 * delegate passed to the constructor, which is read each time a dialog is shown so the current
 * root is used. Overwrite confirmation is built by the shared DisplayDialogComponent instead of
 * here.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation.Metadata;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Components;
using GarsaTec.Properties;
using GarsaTec.Utilities.Style;

namespace GarsaTec.Services.Bridge;

/// <summary>
/// ブリッジからの依頼でコンテントダイアログを出す。
/// </summary>
/// <param name="getXamlRoot">ダイアログを出すXamlRootを返す関数</param>
public sealed class ContentDialogBridgeDialogs(Func<XamlRoot> getXamlRoot) : IBridgeDialogs
{
    /// <summary>
    /// Returns true only when the primary OK button is chosen; Cancel, closing the dialog, or any
    /// other result gives false.
    /// </summary>
    public async Task<bool> ConfirmAsync(BridgeText text, string? detail = null)
    {
        var dialog = new ContentDialog
        {
            Title = Resources.Confirm,
            Content = Compose(text, detail),
            PrimaryButtonText = Resources.OK,
            CloseButtonText = Resources.Cancel,
            Style = DialogStyle.GetDialogStyle(),
            Resources = DialogStyle.GetResource()
        };
        SetXamlRoot(dialog);
        return await dialog.ShowAsync() == ContentDialogResult.Primary;
    }

    public async Task ShowInfoAsync(BridgeText text, string? detail = null)
    {
        // Composes the localized text and detail first, then delegates to the string overload, so
        // both info paths share one dialog layout.
        await ShowInfoAsync(Compose(text, detail));
    }

    public async Task ShowInfoAsync(string message)
    {
        var dialog = new ContentDialog
        {
            Title = Resources.Info,
            Content = message,
            PrimaryButtonText = Resources.OK,
            Style = DialogStyle.GetDialogStyle(),
            Resources = DialogStyle.GetResource()
        };
        SetXamlRoot(dialog);
        await dialog.ShowAsync();
    }

    public async Task<bool> ConfirmOverwriteAsync(string destinationDirectory)
    {
        // The directory is put on its own line under the overwrite message; this path passes
        // getXamlRoot directly and skips the API-contract check in SetXamlRoot.
        var result = await DisplayDialogComponent.DisplaySimpleDialog(
            getXamlRoot(),
            Resources.FileOverwriteTitle,
            Resources.FileOverwriteMessage + "\n" + destinationDirectory);
        return result == ContentDialogResult.Primary;
    }

    /// <summary>
    /// API契約が揃っていればダイアログのXamlRootを指す。
    /// </summary>
    /// <param name="dialog">ダイアログ</param>
    private void SetXamlRoot(ContentDialog dialog)
    {
        // When the contract is absent, the dialog is shown with no XamlRoot assigned.
        if (ApiInformation.IsApiContractPresent(
                "Windows.Foundation.UniversalApiContract", 8))
        {
            dialog.XamlRoot = getXamlRoot();
        }
    }

    private static string Compose(BridgeText text, string? detail)
    {
        var body = GetText(text);
        // A non-null detail is separated from the body by a blank line. An empty detail still adds
        // both line breaks: body "X" with detail "" gives "X\n\n".
        return detail != null ? body + "\n\n" + detail : body;
    }

    /// <summary>
    /// Any BridgeText value without an arm throws ArgumentOutOfRangeException, so each new enum
    /// member needs a mapping here.
    /// </summary>
    private static string GetText(BridgeText text) => text switch
    {
        BridgeText.AlreadyDownloaded => Resources.AlreadyDownloaded,
        BridgeText.AlreadyInDownloadList => Resources.AlreadyInDownloadList,
        BridgeText.AnErrorHasOccurred => Resources.AnErrorHasOccurred,
        BridgeText.AskDeleteCacheFolder => Resources.AskDeleteCacheFolder,
        BridgeText.AskDeleteFile => Resources.AskDeleteFile,
        BridgeText.AskIssuesCaused => Resources.AskIssuesCaused,
        BridgeText.AskClearAllCache => Resources.AskClearAllCache,
        BridgeText.CanceledNormalSetup => Resources.CanceledNormalSetup,
        BridgeText.ClearAllCache => Resources.ClearAllCache,
        BridgeText.ConfirmShouldUnlink => Resources.ConfirmShouldUnlink,
        BridgeText.CouldNotFindExecutableFile => Resources.CouldNotFindExecutableFile,
        BridgeText.DeleteCacheFolder => Resources.DeleteCacheFolder,
        BridgeText.DeleteFile => Resources.DeleteFile,
        BridgeText.DownloadInProgress => Resources.DownloadInProgress,
        BridgeText.Error => Resources.Error,
        BridgeText.FileNotExist => Resources.FileNotExist,
        BridgeText.InvalidCacheFolder => Resources.InvalidCacheFolder,
        BridgeText.NoCache => Resources.NoCache,
        BridgeText.NoCacheFolder => Resources.NoCacheFolder,
        BridgeText.Unlinked => Resources.Unlinked,
        _ => throw new ArgumentOutOfRangeException(nameof(text), text, null)
    };
}
