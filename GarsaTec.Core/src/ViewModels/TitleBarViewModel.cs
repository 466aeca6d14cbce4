/*
 * Exposes the title bar's tab highlighting and button commands. Every command only sends a message
 * through the shared messenger, while MainWindowViewModel sets ActiveTab, CanGoBack and
 * CanGoForward from outside.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using GarsaTec.Models;
using GarsaTec.ViewModels.Messages;

namespace GarsaTec.ViewModels;

public partial class TitleBarViewModel(IMessenger messenger) :
	ObservableObject
{
	/// <summary>
	/// Changing the tab also raises change notifications for the four Is*Active flags derived from
	/// it. Preferences has no flag, so all four are false on that tab.
	/// </summary>
	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(IsStoreActive))]
	[NotifyPropertyChangedFor(nameof(IsLibraryActive))]
	[NotifyPropertyChangedFor(nameof(IsChannelActive))]
	[NotifyPropertyChangedFor(nameof(IsViewerActive))]
	public partial MainWebViewHistory.Tab ActiveTab { get; set; }

	public bool IsStoreActive
		=> ActiveTab == MainWebViewHistory.Tab.Store;
	public bool IsLibraryActive
		=> ActiveTab == MainWebViewHistory.Tab.Library;
	public bool IsChannelActive
		=> ActiveTab == MainWebViewHistory.Tab.Channel;
	public bool IsViewerActive
		=> ActiveTab == MainWebViewHistory.Tab.Viewer;

	[ObservableProperty]
	[NotifyCanExecuteChangedFor(nameof(GoBackCommand))]
	public partial bool CanGoBack { get; set; } = false;

	/// <summary>
	/// Starts true, unlike CanGoBack, until MainWindowViewModel's first UpdateCanGo overwrites it.
	/// </summary>
	[ObservableProperty]
	[NotifyCanExecuteChangedFor(nameof(GoForwardCommand))]
	public partial bool CanGoForward { get; set; } = true;

	/// <summary>
	/// Disabled while CanGoBack is false; changing CanGoBack re-evaluates this command's
	/// CanExecute.
	/// </summary>
	[RelayCommand(CanExecute = nameof(CanGoBack))]
	private void GoBack()
	{
		messenger.Send(new GoBackRequestedMessage());
	}
	[RelayCommand(CanExecute = nameof(CanGoForward))]
	private void GoForward()
	{
		messenger.Send(new GoForwardRequestedMessage());
	}

	/// <summary>
	/// These commands carry only the chosen tab; any history lookup happens wherever the message is
	/// handled.
	/// </summary>
	[RelayCommand]
	private void OpenStoreTab()
	{
		messenger.Send(new OpenTabRequestedMessage(MainWebViewHistory.Tab.Store));
	}
	[RelayCommand]
	private void OpenLibraryTab()
	{
		messenger.Send(new OpenTabRequestedMessage(MainWebViewHistory.Tab.Library));
	}
	[RelayCommand]
	private void OpenChannelTab()
	{
		messenger.Send(new OpenTabRequestedMessage(MainWebViewHistory.Tab.Channel));
	}
	[RelayCommand]
	private void OpenViewerTab()
	{
		messenger.Send(new OpenTabRequestedMessage(MainWebViewHistory.Tab.Viewer));
	}
	[RelayCommand]
	private void OpenCart()
	{
		messenger.Send(new OpenCartRequestedMessage());
	}
	[RelayCommand]
	private void OpenPreferences()
	{
		messenger.Send(new OpenPreferencesRequestedMessage());
	}
}
