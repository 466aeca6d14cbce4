/*
 * A button that carries a language code; Selected disables it so the current choice cannot be
 * clicked again, and UnSelected enables it again.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using GarsaTec.Constants;

namespace GarsaTec.Components;

public sealed partial class LanguageButton : Button
{
    public LanguageEnum.LanguageEvnelinEnum LanguageCode;
    
    public LanguageButton()
    {
        InitializeComponent();
    }

    public void Selected()
    {
        IsEnabled = false;
    }

    public void UnSelected()
    {
        IsEnabled = true;
    }
}
