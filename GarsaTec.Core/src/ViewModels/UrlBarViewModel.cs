/*
 * Turns URL bar actions into messages on the shared messenger; the RelayCommand attribute exposes
 * each private method as a command for the view. Each command sends exactly one message and does
 * nothing else, leaving the work to whichever recipient handles that message.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using GarsaTec.ViewModels.Messages;

namespace GarsaTec.ViewModels;

public partial class UrlBarViewModel : ObservableObject
{
    private IMessenger _messenger;

    public UrlBarViewModel(IMessenger messenger)
    {
        _messenger = messenger;
    }

    /// <summary>
    /// HOMEに移動
    /// </summary>
    [RelayCommand]
    private void GoHome()
    {
        _messenger.Send(new GoHomeRequestedMessage());
    }

    /// <summary>
    /// リロード
    /// </summary>
    [RelayCommand]
    private void Reload()
    {
        _messenger.Send(new ReloadRequestedMessage());
    }

    /// <summary>
    /// 「設定」を開くリクエスト
    /// </summary>
    [RelayCommand]
    private void OpenPreferences()
    {
        _messenger.Send(new OpenPreferencesRequestedMessage());
    }

    /// <summary>
    /// 「サイト内検索」を開くリクエスト
    /// </summary>
    [RelayCommand]
    private void Search(string keyword)
    {
        // The keyword is passed through unchanged, with no check for null or empty text.
        _messenger.Send(new SearchRequestedMessage(keyword));
    }
}
