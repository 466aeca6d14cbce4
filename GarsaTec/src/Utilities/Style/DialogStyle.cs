/*
 * Builds ContentDialog styling in code: a Style that sets foreground, background and a corner
 * radius of 10, and a ResourceDictionary that overrides the button theme resource keys for the
 * rest, pointer-over and pressed states.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace GarsaTec.Utilities.Style;

public static class DialogStyle
{
    /// <summary>
    /// Each call returns a new Style targeting ContentDialog, so changes to one dialog's style do
    /// not affect another's.
    /// </summary>
    public static Microsoft.UI.Xaml.Style GetDialogStyle()
    {
        Microsoft.UI.Xaml.Style style = new(typeof(ContentDialog));
        style.Setters.Add(new Setter(Control.ForegroundProperty, ColorBrushConverter.GetColorFromCode("#6C7C8C")));
        style.Setters.Add(new Setter(Control.BackgroundProperty, ColorBrushConverter.GetColorFromCode("#E8EEF8")));
        style.Setters.Add(new Setter(Control.CornerRadiusProperty, new CornerRadius(10)));

        return style;
    }
    
    /// <summary>
    /// The keys are the standard button theme resource names, so where this dictionary takes
    /// priority it recolors buttons: on hover or press the rest-state foreground and background
    /// colors swap, while the border color stays the same.
    /// </summary>
    public static ResourceDictionary GetResource()
    {
        return new ResourceDictionary
        {
            // Foreground
            ["ButtonForeground"] = ColorBrushConverter.GetColorFromCode("#6C7C8C"),           // secondaryColor
            ["ButtonForegroundPointerOver"] = ColorBrushConverter.GetColorFromCode("White"),  // contrastColor
            ["ButtonForegroundPressed"] = ColorBrushConverter.GetColorFromCode("White"),      // contrastColor

            // Background
            ["ButtonBackground"] = ColorBrushConverter.GetColorFromCode("White"),             // baseColor
            ["ButtonBackgroundPointerOver"] = ColorBrushConverter.GetColorFromCode("#6C7C8C"),// secondaryColor
            ["ButtonBackgroundPressed"] = ColorBrushConverter.GetColorFromCode("#6C7C8C"),   // secondaryColor

            // BorderBrush
            ["ButtonBorderBrush"] = ColorBrushConverter.GetColorFromCode("#6C7C8C"),         // secondaryColor
            ["ButtonBorderBrushPointerOver"] = ColorBrushConverter.GetColorFromCode("#6C7C8C"),
            ["ButtonBorderBrushPressed"] = ColorBrushConverter.GetColorFromCode("#6C7C8C"),
        };

    }

}
