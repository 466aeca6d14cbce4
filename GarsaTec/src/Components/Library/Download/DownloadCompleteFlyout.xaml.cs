/*
 * Flyout shown when a download finishes: it sets its localized texts, lets callers set the title,
 * re-raises the open-library click as its own event and hides itself when the close button is
 * clicked.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using GarsaTec.Properties;

namespace GarsaTec.Components.Library.Download;

public partial class DownloadCompleteFlyout : Flyout
{
    public event EventHandler<RoutedEventArgs> OpenLibraryButtonClicked;

    public DownloadCompleteFlyout()
    {
        InitializeComponent();
        SetLanguageText();
        // Passes the original sender and args through, so subscribers never touch the inner
        // button.
        OpenLibraryButton.Click += (sender, args) => OpenLibraryButtonClicked?.Invoke(sender, args);
        CloseButton.Click += (sender, args) => Hide();
    }

    private void SetLanguageText()
    {
        Completed.Text = Resources.DownloadComplete;
        OpenLibraryButton.Content = Resources.OpenLibrary;
        CloseButton.Content = Resources.Close;
    }

    public void SetTitle(string title)
    {
        Title.Text = title;
    }
}
