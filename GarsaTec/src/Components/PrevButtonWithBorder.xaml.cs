/*
 * Draws a 30 by 30 previous-page button whose look is picked by moving ButtonImage up inside
 * ButtonCanvas, which is clipped to its own size. Top offset 0 is the normal look, -30 is hover or
 * click, and -60 is disabled. The Command dependency property drives enabled state: each time
 * Command is replaced, the handler moves the CanExecuteChanged subscription to the new command and
 * re-reads CanExecute. The button starts disabled and stays so until a command is set whose
 * CanExecute returns true.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.Foundation;
using System.Windows.Input;
using GarsaTec.Properties;
using Microsoft.UI.Xaml.Data;
// ReSharper disable UnusedMember.Local

namespace GarsaTec.Components;

/// <summary>
/// Previous page button with border effect.
/// </summary>
public partial class PrevButtonWithBorder : UserControl
{
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(
            "Command",
            typeof(ICommand),
            typeof(PrevButtonWithBorder),
            new PropertyMetadata(null, OnCommandChanged)
        );
    
    public ICommand? Command
    {
        get => (ICommand?)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }
    
    /// <summary>
    /// One state step, equal to the control height. Image offsets are 0, -1 or -2 times this value.
    /// </summary>
    private readonly double _moveY;

    public PrevButtonWithBorder()
    {
        InitializeComponent();
        const int userControlHeight = 30; // 用户控件高度
        const int userControlWidth = 30; // 用户控件宽度
        _moveY = userControlHeight;
        
        PrevButtonWithBorderUserControl.Height = userControlHeight;
        PrevButtonWithBorderUserControl.Width = userControlWidth;
        ButtonCanvas.Width = userControlWidth; // 将画布的宽度与控件设置的宽度一致
        // An offset of -60 selects the disabled look, matching the IsEnabled = false set just
        // below.
        Canvas.SetTop(ButtonImage, -_moveY*2); // 最初时按钮的禁用状态，先把图片下移
        Canvas.SetLeft(ButtonImage, 0);
        ButtonItself.IsEnabled = false; // 最初时按钮处于禁用状态

        AutomationProperties.SetName(ButtonItself, GarsaTec.Properties.Resources.PrevPage);
    }
    
    // 按钮被点击
    protected virtual void ButtonItself_OnClick(object sender, RoutedEventArgs e)
    {
        Canvas.SetTop(ButtonImage, -_moveY);
        
        // The click look is set before the command runs. A CanExecuteChanged raised during
        // execution can still override it through SetEnabled or SetDisabled.
        CommandSource.Execute(Command, null);
    }

    private void ButtonItself_OnPointerCaptureLost(object sender, PointerRoutedEventArgs e)
    {
        // Once capture is lost after a press, the image returns to the normal offset.
        Canvas.SetTop(ButtonImage, 0);
    }
    
    /// <summary>
    /// 将按钮设置为禁用状态
    /// </summary>
    private void SetDisabled()
    {
        ButtonItself.IsEnabled = false;
        Canvas.SetTop(ButtonImage, -_moveY*2);
    }

    /// <summary>
    /// 将按钮设置为可用状态
    /// </summary>
    private void SetEnabled()
    {
        ButtonItself.IsEnabled = true;
        Canvas.SetTop(ButtonImage, 0);
    }
    
    private void ButtonCanvas_OnLoaded(object sender, RoutedEventArgs e)
    {
        // The clip has to follow the canvas size. Without it, the image regions above and below
        // the current state would show outside the button.
        ButtonCanvas.Clip.Rect = new Rect(0,0,ButtonCanvas.ActualWidth,ButtonCanvas.ActualHeight);
    }

    private void ButtonCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        ButtonCanvas.Clip.Rect = new Rect(0,0,ButtonCanvas.ActualWidth,ButtonCanvas.ActualHeight);
    }

    private void ButtonItself_OnPointerEntered(object sender, PointerRoutedEventArgs e)
    {
        Canvas.SetTop(ButtonImage, -_moveY);
    }

    private void ButtonItself_OnPointerExited(object sender, PointerRoutedEventArgs e)
    {
        Canvas.SetTop(ButtonImage, 0);
    }
    
    private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var btn = (PrevButtonWithBorder)d;

        // CommandSource.Resubscribe is given the change args and the handler, so it can move the
        // CanExecuteChanged subscription from the old command to the new one.
        CommandSource.Resubscribe(e, btn.Command_CanExecuteChanged);
        btn.RefreshCanExecute();
    }

    private void Command_CanExecuteChanged(object? sender, EventArgs e)
    {
        RefreshCanExecute();
    }
    
    private void RefreshCanExecute()
    {
        var cmd = Command;
        // A null Command leaves the current look as it is, which after construction is the
        // disabled state.
        if (cmd == null)
            
            return;
        if (cmd.CanExecute(null))
            SetEnabled();
        else
            SetDisabled();
    }
}
