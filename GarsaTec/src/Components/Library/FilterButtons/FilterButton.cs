/*
 * Toggle-style filter button whose look depends on an active flag and on its position within a
 * group of adjacent buttons. The position, fixed at construction, sets the corner radius and which
 * border sides are drawn. The IsActive dependency property drives the colors through its change
 * callback. Each button also carries a filter field value that callers read and write, defaulting
 * to Null. The left and right variants only pick a position.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using GarsaTec.Constants;
using GarsaTec.Utilities;

namespace GarsaTec.Components.Library.FilterButtons;

public class FilterButton : Button
{
    /// <summary>
    /// Defaults to false; its callback copies the new value into _active and repaints, so bindings
    /// and direct sets both recolor the button.
    /// </summary>
    public static readonly DependencyProperty IsActiveProperty =
        DependencyProperty.Register(
            "IsActive",
            typeof(bool),
            typeof(FilterButton),
            new PropertyMetadata(false, OnIsActiveChanged)
        );

    /// <summary>
    /// Mirror of IsActive read by SetButtonColor; only OnIsActiveChanged updates it.
    /// </summary>
    private bool _active;
    private readonly ViewModeButtonPositionEnum _position;
    private FilterButtonEnum.FilterButtonFieldEnum _field =
        FilterButtonEnum.FilterButtonFieldEnum.Null;

    /// <summary>
    /// Protected, so buttons are made through subclasses that supply a position.
    /// </summary>
    protected FilterButton(ViewModeButtonPositionEnum position)
    {
        Height = 30;
        Width = 100;
        FontSize = 13;
        Padding = new Thickness(0);
        _position = position;
        // Paints the inactive colors at once, because the property callback does not fire for the
        // default false value.
        SetButtonColor();
        SetRadius();
    }

    public FilterButtonEnum.FilterButtonFieldEnum GetField()
    {
        return _field;
    }

    public void SetField(FilterButtonEnum.FilterButtonFieldEnum field)
    {
        _field = field;
    }

    public bool IsActive
    {
        get => (bool)GetValue(IsActiveProperty);
        set => SetValue(IsActiveProperty, value);
    }

    private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var button = (FilterButton)d;
        button._active = (bool)e.NewValue;
        button.SetButtonColor();
    }

    /// <summary>
    /// Adjacent buttons draw no border on their shared inner side, and only the outer corners are
    /// rounded; an unmatched position keeps the default radius and border.
    /// </summary>
    private void SetRadius()
    {
        switch (_position)
        {
            case ViewModeButtonPositionEnum.Left:
                CornerRadius = new CornerRadius(2, 0, 0, 2);
                BorderThickness = new Thickness(1, 1, 0, 1);
                break;
            case ViewModeButtonPositionEnum.Center:
                CornerRadius = new CornerRadius(0, 0, 0, 0);
                BorderThickness = new Thickness(0, 1, 0, 1);
                break;
            case ViewModeButtonPositionEnum.Right:
                CornerRadius = new CornerRadius(0, 2, 2, 0);
                BorderThickness = new Thickness(0, 1, 1, 1);
                break;
        }
    }

    /// <summary>
    /// Sets both the direct brushes and the resource keys used for the pointer-over and pressed
    /// states, so hovering or pressing does not revert to the default look.
    /// </summary>
    private void SetButtonColor()
    {
        if (_active)
        {
            Foreground = ColorBrushConverter.FromColorString("White");
            Background = ColorBrushConverter.FromColorString("#2C8EFA");
            BorderBrush = ColorBrushConverter.FromColorString("#2C8EFA");
            Resources["ButtonForeground"] = ColorBrushConverter.FromColorString("White");
            Resources["ButtonForegroundPointerOver"] = ColorBrushConverter.FromColorString(
                "White"
            );
            Resources["ButtonForegroundPressed"] = ColorBrushConverter.FromColorString("White");
            Resources["ButtonBackground"] = ColorBrushConverter.FromColorString("#2C8EFA");
            Resources["ButtonBackgroundPointerOver"] = ColorBrushConverter.FromColorString(
                "#2C8EFA"
            );
            Resources["ButtonBackgroundPressed"] = ColorBrushConverter.FromColorString("#2C8EFA");
            Resources["ButtonBorderBrush"] = ColorBrushConverter.FromColorString("#2C8EFA");
            Resources["ButtonBorderBrushPointerOver"] = ColorBrushConverter.FromColorString(
                "#2C8EFA"
            );
            Resources["ButtonBorderBrushPressed"] = ColorBrushConverter.FromColorString("#2C8EFA");
        }
        else
        {
            // When inactive, only the background changes on hover and press; in the active branch
            // every state uses the same colors.
            Foreground = ColorBrushConverter.FromColorString("#6C7C8C");
            Background = ColorBrushConverter.FromColorString("#E8EEF8");
            BorderBrush = ColorBrushConverter.FromColorString("#D0D8E8");
            Resources["ButtonForeground"] = ColorBrushConverter.FromColorString("#6C7C8C");
            Resources["ButtonForegroundPointerOver"] = ColorBrushConverter.FromColorString(
                "#6C7C8C"
            );
            Resources["ButtonForegroundPressed"] = ColorBrushConverter.FromColorString("#6C7C8C");
            Resources["ButtonBackground"] = ColorBrushConverter.FromColorString("#E8EEF8");
            Resources["ButtonBackgroundPointerOver"] = ColorBrushConverter.FromColorString(
                "#D0D8E8"
            );
            Resources["ButtonBackgroundPressed"] = ColorBrushConverter.FromColorString("#D0D8E8");
            Resources["ButtonBorderBrush"] = ColorBrushConverter.FromColorString("#D0D8E8");
            Resources["ButtonBorderBrushPointerOver"] = ColorBrushConverter.FromColorString(
                "#D0D8E8"
            );
            Resources["ButtonBorderBrushPressed"] = ColorBrushConverter.FromColorString("#D0D8E8");
        }

        // Re-entering the Normal visual state applies the new resources without waiting for a
        // pointer event.
        VisualStateManager.GoToState(this, "Normal", true);
    }

}

public class LeftFilterButton : FilterButton
{
    public LeftFilterButton()
        : base(ViewModeButtonPositionEnum.Left) { }
}

public class RightFilterButton : FilterButton
{
    public RightFilterButton()
        : base(ViewModeButtonPositionEnum.Right) { }
}
