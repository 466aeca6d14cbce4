/*
 * Turns the back and home commands into messenger requests. CanGoBack is set from outside, gates
 * the back command, and refreshes the command's enabled state whenever it changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using GarsaTec.ViewModels.Messages;

namespace GarsaTec.ViewModels;

public partial class LoginNavigationViewModel : ObservableObject
{
    private IMessenger _messenger;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(GoBackCommand))]
    public partial bool CanGoBack { get; set; }

    public LoginNavigationViewModel(IMessenger messenger)
    {
        _messenger = messenger;
    }

    /// <summary>
    /// While CanGoBack is false the command cannot execute, so no back request is sent.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanGoBack))]
    private void GoBack() => _messenger.Send(new GoBackRequestedMessage());

    [RelayCommand]
    private void GoHome() => _messenger.Send(new GoHomeRequestedMessage());
}
