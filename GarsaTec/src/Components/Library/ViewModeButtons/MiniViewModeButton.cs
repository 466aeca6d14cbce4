/*
 * Mini view-mode button, passing ViewModeEnum.Mini and the TextListStyle resource.
 */
using GarsaTec.Constants;
using GarsaTec.Properties;

namespace GarsaTec.Components.Library.ViewModeButtons;

public class MiniViewModeButton() : ViewModeButton(ViewModeEnum.Mini, Properties.Resources.TextListStyle);
