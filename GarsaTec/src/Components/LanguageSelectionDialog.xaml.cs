/*
 * A dialog where the user picks one of five languages and confirms with OK, which stays disabled
 * until a language button is clicked. Clicking a button disables it and enables the one picked
 * before, so at most one is disabled at a time. On OK the chosen code's enum name is saved through
 * LanguageService.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using GarsaTec.Constants;
using GarsaTec.Services.Kvs;
using GarsaTec.ViewModels;

namespace GarsaTec.Components;

public sealed partial class LanguageSelectionDialog : ContentDialog
{
    private readonly LanguageService _languageService;
    private LanguageButton _selectedLanguageButton;
    private LanguageButton[] _buttons;

    public LanguageSelectionDialog()
    {
        InitializeComponent();
        // 言語を選ぶまで確定できない(選ぶと ButtonBase_OnClick で有効にする)
        PrimaryButtonText = Properties.Resources.OK;
        IsPrimaryButtonEnabled = false;
        _languageService = new LanguageService();
        ButtonJp.LanguageCode = LanguageEnum.LanguageEvnelinEnum.ja_JP;
        ButtonEn.LanguageCode = LanguageEnum.LanguageEvnelinEnum.en_US;
        ButtonZhCn.LanguageCode = LanguageEnum.LanguageEvnelinEnum.zh_CN;
        ButtonZhTw.LanguageCode = LanguageEnum.LanguageEvnelinEnum.zh_TW;
        ButtonKr.LanguageCode = LanguageEnum.LanguageEvnelinEnum.ko_KR;
        // Each label comes from its button's language code, so the codes must be assigned before
        // this loop.
        _buttons = [ButtonJp, ButtonEn, ButtonZhCn, ButtonZhTw,ButtonKr];
        foreach (var button in _buttons)
        {
            button.Content = LanguageEnum.GetDisplayName(button.LanguageCode);
        }
    }

    private void ContentDialog_PrimaryButtonClick(Microsoft.UI.Xaml.Controls.ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        // Saves the enum name as text, for example ja_JP; if nothing were selected, the
        // null-conditional would pass null.
        _languageService.Set(_selectedLanguageButton?.LanguageCode.ToString());
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        var btn = sender as LanguageButton;
        IsPrimaryButtonEnabled = true;
        // Picking the language already selected changes nothing else.
        if (_selectedLanguageButton?.LanguageCode == btn.LanguageCode)
            return;

        if (_selectedLanguageButton != null)
        {
            _selectedLanguageButton?.UnSelected();
        }
        
        btn.Selected();
        _selectedLanguageButton = btn;
        
    }
}
