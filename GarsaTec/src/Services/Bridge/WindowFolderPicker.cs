/*
 * Implements IFolderPicker by showing the system folder picker, owned by a given WinUI window, and
 * returning the chosen folder's path.
 */
using Microsoft.UI.Xaml;
using GarsaTec.Bridges.Dispatch.Hosts;
using Windows.Storage.Pickers;
using WinRT.Interop;

namespace GarsaTec.Services.Bridge;

public sealed class WindowFolderPicker : IFolderPicker
{
    private readonly Window _window;

    public WindowFolderPicker(Window window)
    {
        _window = window;
    }

    public async Task<string?> PickFolderAsync()
    {
        var picker = new FolderPicker
        {
            FileTypeFilter = { "*" },
        };
        var hwnd = WindowNative.GetWindowHandle(_window);
        // A desktop app must tie the picker to a window handle before showing it.
        InitializeWithWindow.Initialize(picker, hwnd);

        var folder = await picker.PickSingleFolderAsync();
        // Null when the user cancels the picker.
        return folder?.Path;
    }
}
