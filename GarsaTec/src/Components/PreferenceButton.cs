/*
 * A 30 by 30 icon button with the config image and the ConfigNest resource as its tooltip.
 */
using GarsaTec.Properties;

namespace GarsaTec.Components;

public class PreferenceButton : IconButton
{
    public PreferenceButton() : base(30, 30, 0, 0, "../Assets/Navigation/icon_config.png", Properties.Resources.ConfigNest)
    {
    }
}
