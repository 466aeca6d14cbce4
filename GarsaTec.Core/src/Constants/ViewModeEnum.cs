/*
 * View modes; default(ViewModeEnum) is List, the first and zero-valued member.
 */
namespace GarsaTec.Constants;

public enum ViewModeEnum
{
    List,
    Mini,
    Grid
}
