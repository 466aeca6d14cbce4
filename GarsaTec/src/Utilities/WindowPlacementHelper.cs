/*
 * Checks whether a saved window placement can be restored: its header strip must share at least 40
 * px of width with some display's work area and lie within that area vertically. IsRestorable
 * turns the header height into pixels and gathers every display's work area for IsHeaderGrabbable.
 */
using Microsoft.UI.Windowing;
using System.Collections.Generic;
using GarsaTec.Models;
using Windows.Graphics;

namespace GarsaTec.Utilities;

public static class WindowPlacementHelper
{
    private const int SentinelThreshold = -30000;
    private const int MinGrabWidthPx = 40;

    public static bool IsHeaderGrabbable(WindowSize saved, int headerHeightPx, IReadOnlyList<RectInt32> workAreas)
    {
        // Coordinates at or below -30000 on either axis are rejected before any work area is
        // checked.
        if (saved.X <= SentinelThreshold || saved.Y <= SentinelThreshold)
        {
            return false;
        }

        // Maximized windows skip the height check.
        if (saved.WindowState != OverlappedPresenterState.Maximized && saved.Height < headerHeightPx)
        {
            return false;
        }

        if (workAreas is null || workAreas.Count == 0)
        {
            return false;
        }

        int left = (int)Math.Round(saved.X);
        int right = (int)Math.Round(saved.X + saved.Width);
        int top = (int)Math.Round(saved.Y);
        int bottom = top + headerHeightPx;

        foreach (RectInt32 workArea in workAreas)
        {
            int areaLeft = workArea.X;
            int areaRight = workArea.X + workArea.Width;
            int areaTop = workArea.Y;
            int areaBottom = workArea.Y + workArea.Height;

            // Example: saved X 1900 and width 800 against an area spanning 0 to 1920 overlap by
            // only 20 px, under 40, so that area fails.
            bool widthOk = Math.Min(right, areaRight) - Math.Max(left, areaLeft) >= MinGrabWidthPx;
            bool verticalOk = top >= areaTop && bottom <= areaBottom;

            if (widthOk && verticalOk)
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsRestorable(WindowSize saved, double dpiScale, double headerHeightDip)
    {
        // Ceiling rounds up: 33 DIP at scale 1.25 is 41.25, so the header counts as 42 px.
        int headerHeightPx = (int)Math.Ceiling(headerHeightDip * dpiScale);
        IReadOnlyList<DisplayArea> displayAreas = DisplayArea.FindAll();
        List<RectInt32> workAreas = new(displayAreas.Count);
        for (int i = 0; i < displayAreas.Count; i++)
        {
            workAreas.Add(displayAreas[i].WorkArea);
        }

        return IsHeaderGrabbable(saved, headerHeightPx, workAreas);
    }
}
