/*
 * List view-mode button, passing ViewModeEnum.List and the BasicListStyle resource.
 */
using GarsaTec.Constants;
using GarsaTec.Properties;

namespace GarsaTec.Components.Library.ViewModeButtons;

public class ListViewModeButton() : ViewModeButton(ViewModeEnum.List, Properties.Resources.BasicListStyle);
