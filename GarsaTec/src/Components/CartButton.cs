/*
 * A 24 by 24 double icon button with the cart image and tooltip.
 */
using GarsaTec.Properties;

namespace GarsaTec.Components;

public class CartButton : DoubleIconButton {
    public CartButton() : base(24, 24,
        0, 0,
        "../Assets/Navigation/icon_cart.png", Properties.Resources.OpenCart) { }
}
