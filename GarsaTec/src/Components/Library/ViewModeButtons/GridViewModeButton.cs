/*
 * Grid view-mode button, passing ViewModeEnum.Grid and the ImageGridStyle resource.
 */
using GarsaTec.Constants;
using GarsaTec.Properties;

namespace GarsaTec.Components.Library.ViewModeButtons;

public class GridViewModeButton() : ViewModeButton(ViewModeEnum.Grid, Properties.Resources.ImageGridStyle);
