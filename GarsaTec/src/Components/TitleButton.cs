/*
 * A fixed-size window title bar button that can be resized to fit its text, collapsed to zero
 * width, or made to report its on-screen bounds. The IsActive dependency property swaps the
 * foreground between an active blue and an inactive grey. GetButtonRect maps the button's area to
 * root coordinates and hands it to SizeUtil.GetRect with a scale factor to get an integer
 * rectangle.
 */
using H.NotifyIcon;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using GarsaTec.Utilities;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.Graphics;
using GarsaTec.Properties;
using Windows.Win32;
using Windows.Win32.UI.Accessibility;
using System.Drawing;
using Microsoft.UI.Xaml.Automation.Peers;
// ReSharper disable UnusedMember.Local

namespace GarsaTec.Components;

/// <summary>
/// The window title button.
/// </summary>
public class TitleButton : Button
{
    public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
        "IsActive", typeof(bool), typeof(TitleButton), new PropertyMetadata(default(bool), OnIsActiveChanged));

    public TitleButton()
    {
        this.Padding = new Thickness(0);
        this.Margin = new Thickness(6, 0, 6, 0);
        this.Width = 60;
        this.Height = 40;
        this.FontSize = 18;
        this.BorderThickness = new Thickness(0);
        this.UseSystemFocusVisuals = false;
        this.HorizontalContentAlignment = HorizontalAlignment.Stretch;
        this.HorizontalAlignment = HorizontalAlignment.Center;
        this.VerticalAlignment = VerticalAlignment.Center;
    }

    public void CalculateButtonWidth()
    {
        // A System.Drawing font is built from the XAML font family name and size so GetStringWidth
        // can measure the text. The using statement disposes it after the width is set, and null
        // content is measured as an empty string.
        using var font = new Font(FontFamily.Source, (float)FontSize);
        this.Width = GetStringWidth.GetWidth(this.Content.ToString() ?? "", font);
        // The 6-unit side margins are restored here because HideButton sets them to zero.
        this.Margin = new Thickness(6, 0, 6, 0);
    }

    public void HideButton()
    {
        // Setting the width and margin to zero hides the button but keeps it in the layout and in
        // Visibility.Visible.
        this.Width = 0;
        this.Margin = new Thickness(0, 0, 0, 0);
    }

    public bool IsActive
    {
        get => (bool)GetValue(IsActiveProperty);
        set => SetValue(IsActiveProperty, value);
    }

    private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var titleButton = (TitleButton)d;

        // 在此处更新按钮的字体颜色
        titleButton.Foreground = ColorBrushConverter.FromColorString((bool)e.NewValue ? "#2C9AF9" : "#6C7C8C");
    }
    
    /// <summary>
    /// Returns the bounds of the button.
    /// </summary>
    public RectInt32 GetButtonRect(double scaleAdjustment)
    {
        // TransformToVisual(null) maps the button's local rectangle (0, 0, ActualWidth,
        // ActualHeight) into the coordinates of the window's root content.
        var buttonBounds = this.TransformToVisual(null)!.TransformBounds(new Windows.Foundation.Rect(
            0,
            0,
            this.ActualWidth,
            this.ActualHeight));
        
        return SizeUtil.GetRect(buttonBounds, scaleAdjustment);
    }
}
