/*
 * Where a launch failed; an unset value reads as None, the zero value.
 */
namespace GarsaTec.Utilities;

public enum LaunchFailurePoint
{
    None,
    Start,
    AfterWindow
}
