/*
 * A 30 by 30 icon button with the home image and the StoreTop resource as its tooltip.
 */
using GarsaTec.Properties;

namespace GarsaTec.Components;

public class HomeButton : IconButton
{
    public HomeButton() : base(30, 30, 0, 0, "../Assets/Navigation/icon_home.png", Properties.Resources.StoreTop)
    {
    }
}
