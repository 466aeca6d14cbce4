/*
 * A clickable image button that shows a window of its image clipped to the canvas size and shifts
 * the image upward to show different states. The image moves up one canvas height on hover and two
 * on click, and returns on pointer exit to a rest position that SetPressed and Release control. A
 * bindable Command is run on click with CommandParameter. Its CanExecuteChanged subscription
 * follows the current command, and each change is passed to the virtual OnCanExecuteChanged so
 * subclasses can show it.
 */
using System;
using System.Windows.Input;
using Windows.Foundation;
using Windows.Graphics;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Imaging;
using GarsaTec.Utilities;
using NLog;

namespace GarsaTec.Components;

public partial class IconButton : UserControl
{
    /// <summary>
    /// The step for each image shift equals the canvas height; with height 30, hover sets the image
    /// top to -30 and a click sets it to -60.
    /// </summary>
    public readonly double MoveY;
    /// <summary>
    /// Setting Command calls OnCommandChanged, which moves the CanExecuteChanged handler to the new
    /// command and re-evaluates it.
    /// </summary>
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
        nameof(Command), typeof(ICommand), typeof(IconButton),
        new PropertyMetadata(null, OnCommandChanged));

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }
    /// <summary>
    /// Passed to both CanExecute and Execute; it can be set only during initialization.
    /// </summary>
    public object CommandParameter { get; protected init; }
    private readonly string _imgPath;
    private ToolTip _toolTip;

    /// <summary>
    /// top and left place the image inside the canvas; source is resolved when the image loads; the
    /// tooltip text also becomes the automation name.
    /// </summary>
    public IconButton(double height, double width, double top, double left, string source, string tooltipText)
    {
        InitializeComponent();
        ButtonCanvas.Height = height;
        ButtonCanvas.Width = width;
        Microsoft.UI.Xaml.Controls.Canvas.SetTop(ButtonImage, top);
        Microsoft.UI.Xaml.Controls.Canvas.SetLeft(ButtonImage, left);
        MoveY = height;
        _imgPath = source;
        _toolTip = new ToolTip
        {
            Content = tooltipText
        };
        ToolTipService.SetToolTip(ButtonCanvas, _toolTip);
        AutomationProperties.SetName(ButtonItself, tooltipText);
    }

    private void ButtonCanvas_OnLoaded(object sender, RoutedEventArgs e)
    {
        // The clip matches the canvas's actual size, so only the part of the image inside the
        // canvas shows; SizeChanged repeats this when the size changes.
        ButtonCanvas.Clip.Rect = new Rect(0, 0, ButtonCanvas.ActualWidth, ButtonCanvas.ActualHeight);
    }
    
    private void ButtonCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        ButtonCanvas.Clip.Rect = new Rect(0, 0, ButtonCanvas.ActualWidth, ButtonCanvas.ActualHeight);
    }
    protected virtual void ButtonItself_OnPointerEntered(object sender, PointerRoutedEventArgs e)
    {
        Microsoft.UI.Xaml.Controls.Canvas.SetTop(ButtonImage, -MoveY);
    }
    protected virtual void ButtonItself_OnPointerMoved(object sender, PointerRoutedEventArgs e)
    {
    }

    protected virtual void ButtonItself_OnPointerExited(object sender, PointerRoutedEventArgs e)
    {
        // Goes back to the rest position: 0 normally, or the pressed offset after
        // SetPressed(true).
        Microsoft.UI.Xaml.Controls.Canvas.SetTop(ButtonImage, _defaultTop);
    }
    
    private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var commandSource = (IconButton)d;
        CommandSource.Resubscribe(e, commandSource.Command_CanExecuteChanged);
        // Re-evaluates at once, so subclasses get the new command's state without waiting for its
        // event.
        commandSource.RefreshCanExecute();
    }
    
    private void Command_CanExecuteChanged(object sender, EventArgs e)
    {
        RefreshCanExecute();
    }
    
    private void RefreshCanExecute()
    {
        var command = Command;
        // With no command, OnCanExecuteChanged is not called and a subclass keeps its last state.
        if (command == null)
            return;
        var canExecute = command.CanExecute(CommandParameter);
        OnCanExecuteChanged(canExecute);
    }
    
    /// <summary>
    /// Hook for subclasses; it does nothing here.
    /// </summary>
    protected virtual void OnCanExecuteChanged(bool canExecute)
    {
    }
    

    protected void ExecuteCommand()
    {
        CommandSource.Execute(Command, CommandParameter);
    }

    protected virtual void ButtonItself_OnClick(object sender, RoutedEventArgs e)
    {
        // Shows the pressed offset before the command runs.
        Microsoft.UI.Xaml.Controls.Canvas.SetTop(ButtonImage, -MoveY * 2);
        ExecuteCommand();
    }
    
    private double _defaultTop;
    
    protected void SetPressed(bool pressed)
    {
        // Only records the rest position; the image moves there at the next pointer exit.
        _defaultTop = pressed ? -MoveY * 2: 0;
    }

    public void Release()
    {
        // Clears the pressed state and moves the image back to 0 at once.
        _defaultTop = 0;
        Microsoft.UI.Xaml.Controls.Canvas.SetTop(ButtonImage, _defaultTop);
    }

    protected virtual void ButtonItself_OnPointerCaptureLost(object sender, PointerRoutedEventArgs e)
    {
        // Uses the hover offset rather than the rest position.
        Microsoft.UI.Xaml.Controls.Canvas.SetTop(ButtonImage,-MoveY);
    }

    private void ButtonImage_OnLoaded(object sender, RoutedEventArgs e)
    {
        // The source is set here because the image's BaseUri is needed to resolve relative paths
        // such as ../Assets/Navigation/icon_home.png.
        var image = sender as Microsoft.UI.Xaml.Controls.Image;
        var bitmapImage = new BitmapImage
        {
            UriSource = new Uri(image.BaseUri, _imgPath)
        };
        image.Source  = bitmapImage;
    }

    public RectInt32 GetButtonRect(double scaleAdjustment)
    {
        // Takes the control's bounds in window coordinates and passes them, with scaleAdjustment,
        // to SizeUtil.GetRect to get an integer rectangle.
        return SizeUtil.GetRect(TransformToVisual(null).TransformBounds(new Rect(0, 0, ActualWidth, ActualHeight)), scaleAdjustment);
    }

    public void SetTooltip(string tooltipText)
    {
        // The tooltip and the automation name are updated together, as in the constructor.
        _toolTip.Content = tooltipText;
        AutomationProperties.SetName(ButtonItself, tooltipText);
    }
}
