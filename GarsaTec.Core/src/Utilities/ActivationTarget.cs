/*
 * Which window to activate; an unset value reads as MainWindow, the zero value.
 */
namespace GarsaTec.Utilities;

public enum ActivationTarget
{
    MainWindow,
    LoginWindow,
    None
}
