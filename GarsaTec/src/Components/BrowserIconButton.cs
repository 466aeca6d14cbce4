/*
 * Icon button that shows its state by sliding its image vertically. The image sits at top 0 when
 * enabled and idle, at -MoveY under the pointer, and at -2·MoveY when disabled or clicked. It
 * starts disabled and follows the CanExecute changes that the base class reports.
 */
using GarsaTec.Services;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml;
using Microsoft.UI;
using Microsoft.UI.Xaml.Media.Imaging;
using GarsaTec.ViewModels;

namespace GarsaTec.Components;

public class BrowserIconButton : IconButton {
    private bool _enabled;

    public BrowserIconButton(double height,
        double width,
        double top,
        double left,
        string source,
        string tooltipText) :
        base(height, width,
            top, left,
            source, tooltipText) {
        InitializeComponent();
        SetEnabled(false);
    }

    protected override void ButtonItself_OnClick(object sender, RoutedEventArgs e) {
        // The click moves the image to its lowest position before running the command, and it
        // stays there until a pointer event or a CanExecute change moves it again.
        Canvas.SetTop(ButtonImage, -MoveY * 2d);
        ExecuteCommand();
    }

    protected override void ButtonItself_OnPointerEntered(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e) {
        Canvas.SetTop(ButtonImage, _enabled ? -MoveY : -MoveY * 2d);
    }

    protected override void ButtonItself_OnPointerExited(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e) {
        Canvas.SetTop(ButtonImage, _enabled ? 0d : -MoveY * 2d);
    }

    protected override void ButtonItself_OnPointerCaptureLost(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e) {
        Canvas.SetTop(ButtonImage, _enabled ? -MoveY : -MoveY * 2d);
    }

    protected override void OnCanExecuteChanged(bool canExecute) {
        SetEnabled(canExecute);
    }

    private void SetEnabled(bool enabled) {
        // Moves the image at once and stores the flag that the pointer handlers read.
        Canvas.SetTop(ButtonImage, enabled ? 0d : -MoveY * 2d);
        _enabled = enabled;
    }
}
