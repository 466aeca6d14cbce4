/*
 * Main or Login at startup; an unset value reads as Main.
 */
namespace GarsaTec.Utilities;

public enum StartupWindow
{
    Main,
    Login
}
