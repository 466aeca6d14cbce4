/*
 * Forwards the typed text to the view model's search command when Enter is pressed, and lets
 * callers clear the search box.
 */
using Microsoft.UI.Xaml.Controls;
using Windows.System;
using Microsoft.UI.Xaml.Input;
using GarsaTec.ViewModels;

namespace GarsaTec.Components;

public partial class UrlBar : UserControl
{
    private UrlBarViewModel? _viewModel;
    
    public UrlBar()
    {
        InitializeComponent();
    }

    public UrlBarViewModel? ViewModel
    {
        get => _viewModel;
        set
        {
            _viewModel = value;
            // Re-evaluates compiled bindings so the markup reflects the newly assigned view model.
            Bindings.Update();
        }
    }

    private void SearchTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
    {
    }
    
    private void SearchTextBox_OnKeyDown(object sender, KeyRoutedEventArgs e)
    {
        if (e.Key != VirtualKey.Enter) return;
        // With no view model assigned, the key press is ignored.
        ViewModel?.SearchCommand.Execute((sender as TextBox)!.Text);
    }

    public void ClearSearchTextBox()
    {
        SearchTextBox.SearchTextBlock.Text = "";
    }
}
