/*
 * Wraps a view mode enum as its integer value in a settable property.
 */
using GarsaTec.Constants;

namespace GarsaTec.Models;

public class ViewMode(ViewModeEnum viewMode)
{
    public int viewMode { get; set; } = (int)viewMode;
}
