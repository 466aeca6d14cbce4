/*
 * Scales a rectangle by a factor into integer pixels, rounding each field independently; X 10.4 at
 * 1.5 gives 15.6, so 16.
 */
using Windows.Foundation;
using Windows.Graphics;

namespace GarsaTec.Utilities;

public abstract class SizeUtil
{
    public static RectInt32 GetRect(Rect bounds, double scale)
        => new(
            (int)Math.Round(bounds.X * scale),
            (int)Math.Round(bounds.Y * scale),
            (int)Math.Round(bounds.Width * scale),
            (int)Math.Round(bounds.Height * scale)
            );
}
