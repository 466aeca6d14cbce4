/*
 * Wraps the inner SearchTextBlock and re-raises its text changes and key presses as OnTextChanged
 * and OnTextKeyDown, passing on the inner control's sender and args. SetText and the change
 * handler share one SearchTextChangeFilter, which decides whether a given text change is passed on
 * to subscribers.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using System.ComponentModel;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml.Input;
using Windows.System;
using GarsaTec.Utilities;
using Microsoft.UI.Xaml.Media;
using GarsaTec.Properties;
// ReSharper disable UnusedMember.Local

namespace GarsaTec.Components;

/// <summary>
/// Custom text box.
/// </summary>
[Description("A search text box")]
public partial class SearchTextBox : UserControl
{
    [Description("Placeholder text displayed in the textbox")]
    [Category("Data")]
    public string PlaceHolderText
    {
        // This only forwards to the inner control's PlaceholderText. It is a plain property, not a
        // dependency property.
        get => SearchTextBlock.PlaceholderText;
        set => SearchTextBlock.PlaceholderText = value;
    }
    
    private readonly SearchTextChangeFilter _changeFilter = new();

    public SearchTextBox()
    {
        InitializeComponent();
    }

    public event EventHandler<TextChangedEventArgs>? OnTextChanged;
    public event EventHandler<KeyRoutedEventArgs>? OnTextKeyDown;

    /// <summary>
    /// Sets text without triggering OnTextChanged.
    /// </summary>
    public void SetText(string text)
    {
        // The text is registered with the filter before it is assigned, so the filter already
        // knows it when the change handler calls ShouldNotify.
        _changeFilter.SetByProgram(text);
        SearchTextBlock.Text = text;
    }

    protected virtual void SearchTextBlock_OnTextChanged(object sender, TextChangedEventArgs e)
    {
        if (!_changeFilter.ShouldNotify(SearchTextBlock.Text))
            return;

        OnTextChanged?.Invoke(sender, e);
    }

    protected virtual void SearchTextBlock_OnKeyDown(object sender, KeyRoutedEventArgs e)
    {
        OnTextKeyDown?.Invoke(sender, e);
    }
}
