/*
 * Implements a view-mode button whose icon is one shared image shifted inside a canvas: the view
 * mode picks the horizontal offset, the active state the vertical one. The view mode is the
 * command parameter, and the button is active while its command cannot execute, which also
 * suppresses IconButton's hover and capture-loss handling.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using GarsaTec.Constants;

namespace GarsaTec.Components.Library.ViewModeButtons;

public class ViewModeButton : IconButton
{
    private static readonly int ButtonSize = 30;
    private static readonly int ShiftSize = 29;

    private bool _active = false;

    protected ViewModeButton(ViewModeEnum viewMode, string tooltipText) : base(ButtonSize, ButtonSize, 0, 0, "../Assets/Navigation/icon_display.png", tooltipText)
    {
        InitializeComponent();

        CommandParameter = viewMode;
        // Each index step shifts the image 29 left, e.g. index 2 gives -58, while index 0 stays at
        // 0.
        var viewModeIndex = (int)viewMode;

        // GridViewButtonだけ特殊
        if (viewMode != ViewModeEnum.Grid)
        {
            ButtonItself.Width = ShiftSize;
        }

        if (viewModeIndex > 0)
        {
            Canvas.SetLeft(ButtonImage, -1 * viewModeIndex * ShiftSize);
        }
    }

    protected override void OnCanExecuteChanged(bool canExecute)
    {
        Activate(!canExecute);
    }

    private void Activate(bool active)
    {
        _active = active;
        
        // Active moves the image up 3 × 30 = 90; inactive restores top 0.
        Canvas.SetTop(ButtonImage, -1 * ButtonSize * (active ? 3 : 0));
    }

    protected override void ButtonItself_OnPointerEntered(object sender, PointerRoutedEventArgs e)
    {
        if (!_active)
        {
            base.ButtonItself_OnPointerEntered(sender, e);
        }
    }

    protected override void ButtonItself_OnPointerExited(object sender, PointerRoutedEventArgs e)
    {
        if (!_active)
        {
            base.ButtonItself_OnPointerExited(sender, e);
        }
    }

    protected override void ButtonItself_OnPointerCaptureLost(object sender, PointerRoutedEventArgs e)
    {
        if (!_active)
        {
            base.ButtonItself_OnPointerCaptureLost(sender, e);
        }
    }

    protected override void ButtonItself_OnClick(object sender, RoutedEventArgs e)
    {
        // Runs the command directly rather than calling the base click handler.
        ExecuteCommand();
    }
}
