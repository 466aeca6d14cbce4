/*
 * A WinUI user control that hosts a button showing a user name, exposes a bindable Command, and
 * reports its window bounds through SizeUtil. SetUserName sizes the button and canvas to the text,
 * the canvas clip follows those size changes, and hovering slides the image within the clipped
 * canvas.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Windows.Input;
using GarsaTec.Utilities;
using Windows.Foundation;

namespace GarsaTec.Components;

/// <summary>
///     アカウントボタン
/// </summary>
public partial class AccountButton : UserControl
{
    /// <summary>
    ///     コマンドのプロパティ
    /// </summary>
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(AccountButton),
            new PropertyMetadata(null));

    /// <summary>
    ///     アカウントボタン
    /// </summary>
    public AccountButton()
    {
        InitializeComponent();
        ButtonItself.Padding = new Thickness(0);
        ButtonItself.Margin = new Thickness(0);
        ButtonItself.Width = 100;
        ButtonItself.Height = 24;
        ButtonItself.BorderThickness = new Thickness(0);
    }

    /// <summary>
    ///     <see cref="ICommand" />
    /// </summary>
    public ICommand? Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public Windows.Graphics.RectInt32 GetButtonRect(double scaleAdjustment)
    {
        // Passing null maps from this control to the window's root, so the bounds are in root
        // coordinates before scaling.
        var transform = TransformToVisual(null);
        var rect = new Rect(0, 0, ActualWidth, ActualHeight);
        var transformedRect = transform.TransformBounds(rect);
        return SizeUtil.GetRect(transformedRect, scaleAdjustment);
    }

    public void SetUserName(string userName, double scale)
    {
        UserNameTextBlock.Text = userName;
        // The name's width is measured with a System.Drawing font built from the text block's
        // family and size, then divided by scale; 150 measured at scale 1.5 gives 100.
        using var font = new System.Drawing.Font(UserNameTextBlock.FontFamily.Source, (float)UserNameTextBlock.FontSize);
        var width = GetStringWidth.GetWidth(userName, font);
        ButtonItself.Width = width / scale;
        AccountButtonCanvas.Width = width / scale;
    }


    private void ButtonItself_OnPointerEntered(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
    {
        // Moves the image up by the button's 24-unit height, and the canvas clip hides whatever
        // moves outside it.
        Canvas.SetTop(AccountButtonImage, -24);
    }

    private void ButtonItself_OnPointerExited(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
    {
        Canvas.SetTop(AccountButtonImage, 0);
    }

    private void AccountButtonCanvas_Loaded(object sender, RoutedEventArgs e)
    {
        AccountButtonCanvas.Clip.Rect = new Rect(0, 0, AccountButtonCanvas.ActualWidth,
            AccountButtonCanvas.ActualHeight);
    }

    private void AccountButtonCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Refreshing the clip here keeps it matching widths set later by SetUserName, since the
        // Loaded handler only covers the first layout.
        AccountButtonCanvas.Clip.Rect = new Rect(0, 0, AccountButtonCanvas.ActualWidth,
            AccountButtonCanvas.ActualHeight);
    }
}
