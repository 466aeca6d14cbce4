/*
 * A user control whose button shows the diagonal northwest-southeast resize cursor while the
 * pointer is over it.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using NLog;
using GarsaTec.ViewModels;

namespace GarsaTec.Components;

public partial class HandleResizeButton : UserControl
{
    public HandleResizeButton()
    {
        InitializeComponent();
        // HandleButton exists only after InitializeComponent has loaded the XAML, so the cursor is
        // set afterwards.
        HandleButton.ChangeCursor(InputSystemCursor.Create(InputSystemCursorShape.SizeNorthwestSoutheast));
    }
}
