/*
 * Holds a compile-time switch, off here, and an empty suffix for an important notice.
 */
namespace GarsaTec.Constants;

public static class ImportantNotice
{
    public const bool IsEnabled = false;
    public static string Suffix => "";
}
