/*
 * Exposes a bottom-bar command that sends an OpenUpdateWindowRequestedMessage through the injected
 * messenger, leaving the actual window opening to whatever recipient handles it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using GarsaTec.ViewModels.Messages;

namespace GarsaTec.ViewModels
{
    public partial class BottomBarViewModel : ObservableObject
    {
        public BottomBarViewModel(IMessenger messenger)
        {
            _messenger = messenger;
        }
        /// <summary>
        /// The toolkit's source generator turns this method into an OpenUpdateWindowCommand
        /// property for binding.
        /// </summary>
        [RelayCommand]
        private void OpenUpdateWindow()
        {
            _messenger.Send(new OpenUpdateWindowRequestedMessage());
        }
        private readonly IMessenger _messenger;
    }
}
