/*
 * Stores a window's saved size, position and presenter state as doubles, and converts them to the
 * integer Windows graphics structs that window APIs take.
 */
using Microsoft.UI.Windowing;
using Windows.Graphics;

namespace GarsaTec.Models;

public class WindowSize
{
    public double Width { get; set; }
    public double Height { get; set; }
    public double X { get; set; }
    public double Y { get; set; }

    public OverlappedPresenterState WindowState { get; set; }

    /// <summary>
    /// The casts truncate toward zero, so a width of 800.9 becomes 800.
    /// </summary>
    public SizeInt32 GetSize()
    {
        return new SizeInt32((int)Width, (int)Height);
    }

    public PointInt32 GetPoint()
    {
        return new PointInt32((int)X, (int)Y);
    }
}
