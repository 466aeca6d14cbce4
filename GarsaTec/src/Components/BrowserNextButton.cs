/*
 * A 38 by 38 browser icon button with the next-arrow image and tooltip.
 */
using GarsaTec.Properties;

namespace GarsaTec.Components;

public class BrowserNextButton : BrowserIconButton {
    public BrowserNextButton() : base(38, 38,
        0, 0,
        "../Assets/Navigation/icon_next.png", Properties.Resources.NextPage) { }
}
