/*
 * Wraps user32 calls that restore or show a window and bring it to the foreground, and finds
 * another running copy of this same executable. Restore and Show both check WindowPresenter.Mode
 * first. In the no-activation mode they change only visibility and leave focus where it is;
 * otherwise they also call SetForegroundWindow.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using GarsaTec.Utilities;

namespace GarsaTec.Services.App;

public class WakeUpWindow
{
    /// <summary>
    ///     ウィンドウがアクティブになり、現在のサイズと位置で表示されます。
    /// </summary>
    private const int SW_SHOW = 5;

    /// <summary>
    ///     ウィンドウがアクティブになります。
    ///     ウィンドウが最小化または最大化された場合、システムはウィンドウを元のサイズと位置に戻し
    ///     ます。
    /// </summary>
    private const int SW_RESTORE = 9;

    /// <summary>
    ///     ウィンドウは非アクティブステートで表示されます。直近の表示サイズと位置で表示されます。
    ///     現在のアクティブウィンドウは、キーボードフォーカスを保持します。
    /// </summary>
    private const int SW_SHOWNOACTIVATE = 4;

    /// <summary>
    ///     ウィンドウが現在の状態で表示されます。有効なウィンドウは、アクティブ状態を保持します。
    /// </summary>
    private const int SW_SHOWNA = 8;

    /// <summary>
    ///     ウィンドウをフォアグラウンドに持ってきます
    /// </summary>
    /// <param name="hWnd">ウィンドウハンドル</param>
    [DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(IntPtr hWnd);

    /// <summary>
    ///     指定のウィンドウのウィンドウステートを設定する
    /// </summary>
    /// <param name="hWnd">ウィンドウハンドル</param>
    /// <param name="nCmdShow">ウィンドウの表示状態を設定するための値</param>
    /// <returns>関数が成功すると零以外の値が返ります。</returns>
    [DllImport("user32.dll")]
    private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

    /// <summary>
    ///     ウィンドウが最小化されているかを判定する
    /// </summary>
    /// <param name="hWnd">ウィンドウハンドル</param>
    /// <returns>最小化されている場合は零以外の値、最小化されていない場合は０を返します</returns>
    [DllImport("user32.dll")]
    private static extern bool IsIconic(IntPtr hWnd);

    /// <summary>
    ///     ウィンドウが最小化されているかを判定する
    /// </summary>
    /// <param name="hWnd">ウィンドウハンドル</param>
    /// <returns>最小化されている場合はtrue、最小化されていない場合はfalse</returns>
    public static bool CheckIconic(IntPtr hWnd) => IsIconic(hWnd);

    /// <summary>
    ///     元のサイズに戻してアクティブウィンドウにする
    /// </summary>
    /// <param name="hWnd">対象のウィンドウハンドル</param>
    public static void Restore(IntPtr hWnd)
    {
        // In ShowWithoutActivation mode the window is made visible without taking keyboard focus,
        // and the foreground call is skipped.
        if (WindowPresenter.Mode == WindowShowMode.ShowWithoutActivation)
        {
            ShowWindowAsync(hWnd, SW_SHOWNOACTIVATE);

            return;
        }
        // ShowWindowAsync posts the request to the window's own thread and returns at once;
        // neither its result nor SetForegroundWindow's is checked.
        ShowWindowAsync(hWnd, SW_RESTORE);
        SetForegroundWindow(hWnd);
    }

    /// <summary>
    ///     最小化を解除してアクティブウィンドウにする
    /// </summary>
    /// <param name="hWnd">ウィンドウハンドル</param>
    public static void Show(IntPtr hWnd)
    {
        // Unlike Restore, this keeps a minimized or maximized window in its current state.
        if (WindowPresenter.Mode == WindowShowMode.ShowWithoutActivation)
        {
            ShowWindowAsync(hWnd, SW_SHOWNA);

            return;
        }
        ShowWindowAsync(hWnd, SW_SHOW);
        SetForegroundWindow(hWnd);
    }

    /// <summary>
    /// Returns the first other process with the same process name whose main module path matches
    /// the current one, ignoring case, or null when there is none.
    /// </summary>
    public static Process? GetPreviousProcess()
    {
        Process curProcess = Process.GetCurrentProcess();
        // The current process is excluded by Id, and the full path is compared because a name
        // match alone could catch an unrelated program with the same executable name.
        return Process.GetProcessesByName(curProcess.ProcessName)
            .Where(checkProcess => checkProcess.Id != curProcess.Id)
            .FirstOrDefault(checkProcess =>
            {
                try
                {
                    // If both MainModule values are null, string.Compare treats the two nulls as
                    // equal and that process counts as a match.
                    return string.Compare(
                        checkProcess.MainModule?.FileName,
                        curProcess.MainModule?.FileName,
                        StringComparison.OrdinalIgnoreCase) == 0;
                }
                catch (Win32Exception)
                {
                    // 別のユーザー・権限のプロセスは読めないので、前のインスタンスとみなさない
                    return false;
                }
            });
    }
}
