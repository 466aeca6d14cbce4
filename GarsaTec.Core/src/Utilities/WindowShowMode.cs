/*
 * Show a window activated or not; the zero value is Activate.
 */
namespace GarsaTec.Utilities;

public enum WindowShowMode
{
    Activate,
    ShowWithoutActivation
}
