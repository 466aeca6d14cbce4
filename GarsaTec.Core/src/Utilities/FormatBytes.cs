/*
 * Turns a byte count into a readable size, dividing by 1024 per step from B up to TB.
 */
namespace GarsaTec.Utilities;

public static class FormatBytes
{
    private static readonly string[] Units = ["B", "KB", "MB", "GB", "TB"];

    /// <summary>
    ///     バイト数を読みやすい大きさの文字列にする（例: 1.5 MB）
    /// </summary>
    public static string Execute(long bytes)
    {
        double size = bytes;
        var unit = 0;
        // e.g. 1572864 divides once to 1.5 and prints "1.5 MB". Sizes beyond TB stay in TB, and
        // negative values never divide.
        while (size >= 1024 && unit < Units.Length - 1)
        {
            size /= 1024;
            unit++;
        }

        return $"{size:0.##} {Units[unit]}";
    }
}
