/*
 * Decides how windows are first shown and shown again, using a mode read from E2EOverrides. In
 * ShowWithoutActivation mode a window gets the WS_EX_NOACTIVATE extended style and is shown
 * without activation; otherwise normal activation is used.
 */
using Microsoft.UI.Xaml;
using H.NotifyIcon;
using H.NotifyIcon.EfficiencyMode;
using System.Runtime.InteropServices;
using GarsaTec.Utilities;
using WinRT.Interop;

namespace GarsaTec.Services.App;

public static class WindowPresenter
{
    /// <summary>
    /// Set once at type initialization; later changes to the override value are not seen.
    /// </summary>
    public static WindowShowMode Mode { get; } = E2EOverrides.WindowShowMode;

    private const int GWL_EXSTYLE = -20;
    private const long WS_EX_NOACTIVATE = 0x08000000;

    public static void Open(Window window)
    {
        if (Mode == WindowShowMode.ShowWithoutActivation)
        {
            PreventActivation(window);
            window.AppWindow.Show(false);

            // Windows that implement IActivationSetup get their setup step here, since this path
            // never calls Activate.
            if (window is IActivationSetup activationSetup)
            {
                activationSetup.ApplyActivationSetup();
            }

            return;
        }

        window.Activate();
    }

    public static void ShowAgain(Window window)
    {
        if (Mode == WindowShowMode.ShowWithoutActivation)
        {
            PreventActivation(window);
            window.AppWindow.Show(false);
            // Efficiency mode is switched off only on this no-activation path.
            EfficiencyModeUtilities.SetEfficiencyMode(false);

            return;
        }

        window.Show(true);
    }

    private static void PreventActivation(Window window)
    {
        var hwnd = WindowNative.GetWindowHandle(window);
        var styles = GetWindowLongPtr(hwnd, GWL_EXSTYLE).ToInt64();
        // The flag is ORed into the existing extended style so other bits are kept; applying it
        // again has no further effect.
        SetWindowLongPtr(hwnd, GWL_EXSTYLE, new IntPtr(styles | WS_EX_NOACTIVATE));
    }

    [DllImport("user32.dll", EntryPoint = "GetWindowLongPtrW")]
    private static extern IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex);
    [DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW")]
    private static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);
}
