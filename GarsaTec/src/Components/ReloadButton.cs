/*
 * An IconButton set up with the reload icon asset, the localized Reload text and the numbers 30,
 * 30, 0, 0.
 */
using GarsaTec.Properties;
namespace GarsaTec.Components;

public class ReloadButton : IconButton
{
    public ReloadButton() : base(30, 30, 0, 0, 
        "../Assets/Navigation/icon_reload.png", 
        GarsaTec.Properties.Resources.Reload)
    {
    }
}
