/*
 * A 38 by 38 browser icon button with the previous-arrow image and tooltip.
 */
using GarsaTec.Properties;

namespace GarsaTec.Components;

public class BrowserPrevButton : BrowserIconButton {
    public BrowserPrevButton() : base(38, 38,
        0, 0,
        "../Assets/Navigation/icon_prev.png", Properties.Resources.PrevPage) { }
}
