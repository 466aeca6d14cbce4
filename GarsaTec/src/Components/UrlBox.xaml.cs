/*
 * Shows a text box whose contents callers replace through SetUriString.
 */
using Microsoft.UI.Xaml.Controls;

namespace GarsaTec.Components;

public partial class UrlBox : UserControl
{
    public UrlBox()
    {
        InitializeComponent();
    }
    
    public void SetUriString(string text)
    {
        UrlTextBox.Text = text;
    }
}
