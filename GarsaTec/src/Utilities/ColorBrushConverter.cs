/*
 * Parses color text, either hex such as "#6C7C8C" or a name such as "White", with
 * XamlBindingHelper into a Color, optionally wrapped in a SolidColorBrush.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Markup;
using Windows.UI;

namespace GarsaTec.Utilities;

public static class ColorBrushConverter
{
    public static SolidColorBrush FromColorString(string colorString)
        => new((Color)XamlBindingHelper.ConvertValue(typeof(Color), colorString));

    public static Color GetColorFromCode(string colorString)
        => (Color)XamlBindingHelper.ConvertValue(typeof(Color), colorString);
}
