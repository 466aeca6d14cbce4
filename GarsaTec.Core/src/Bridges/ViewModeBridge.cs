/*
 * Wraps the view mode enum in a ViewMode object and sends it as "viewMode".
 */
using GarsaTec.Constants;
using GarsaTec.Models;

namespace GarsaTec.Bridges;

public static class ViewModeBridge
{
    public static string SetViewMode(ViewModeEnum viewMode)
    {
        var viewModeObj = new ViewMode(viewMode);
        return BridgeMessage<ViewMode>.serialize("viewMode", viewModeObj);
    }
}
