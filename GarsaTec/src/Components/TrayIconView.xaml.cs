/*
 * A tray icon view whose context menu has two items: one shows the main window through
 * App.ShowMainWindow and one exits the application. Each menu item is bound to a RelayCommand that
 * is created on first access and cached in its backing field.
 */
using H.NotifyIcon;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml.Media;
using GarsaTec.Properties;

namespace GarsaTec.Components;

/// <summary>
/// Custom view for tray icon.
/// </summary>
public partial class TrayIconView
{
    public TrayIconView()
    {
        InitializeComponent();
        
        ShowWindowMenu.Text = GarsaTec.Properties.Resources.DisplayWindow;
        // Reading OpenCommand here creates the command. Because of ??=, any later read returns the
        // same instance.
        ShowWindowMenu.Command = OpenCommand;
        ExitApplicationMenu.Text = GarsaTec.Properties.Resources.CloseApplication;
        ExitApplicationMenu.Command = CloseCommand;
    }
    
    /// <summary>
    /// Show the main window
    /// </summary>
    private RelayCommand OpenCommand => _openCommand ??= new RelayCommand(
        () =>
        {
            ((App)Microsoft.UI.Xaml.Application.Current).ShowMainWindow();
        });
    /// <summary>
    /// This backing field stays null until OpenCommand is first read.
    /// </summary>
    private RelayCommand? _openCommand;
    
    // Quit the app
    private RelayCommand CloseCommand => _closeCommand ??= new RelayCommand(
        () =>
        {
            // Exits the whole application, not just the window.
            Microsoft.UI.Xaml.Application.Current.Exit();
        });
    /// <summary>
    /// Lazily holds CloseCommand, in the same way as _openCommand.
    /// </summary>
    private RelayCommand? _closeCommand;
}
