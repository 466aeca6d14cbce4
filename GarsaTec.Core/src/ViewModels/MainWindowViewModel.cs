/*
 * Keeps a back/forward history of web view navigations, and tags each entry with its tab.
 * RecordNavigation classifies each loaded URL. It then rewrites the current entry, ignores a
 * repeat, or drops forward entries and appends. The other public methods only send
 * NavigateRequestedMessage requests and never edit the list directly. IsMovingHistory marks a
 * back/forward request, so the next RecordNavigation leaves the list unchanged, and UpdateCanGo
 * copies the position into the title bar's buttons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using GarsaTec.Models;
using GarsaTec.ViewModels.Messages;

namespace GarsaTec.ViewModels;

public partial class MainWindowViewModel(
	CommunityToolkit.Mvvm.Messaging.IMessenger messenger,
	MainWindowSites sites) :
	ObservableObject
{
	readonly List<MainWebViewHistory> _histories = [];
	/// <summary>
	/// While true, the next OpenLibraryMode skips searching old library entries and loads its
	/// default URL.
	/// </summary>
	bool _resetTrialHistory = true;

	/// <summary>
	/// Position of the current entry in _histories; -1 until the first RecordNavigation adds one.
	/// </summary>
	public int Index { get; private set; } = -1;

	public TitleBarViewModel TitleBar { get; } = new(messenger);
	public LibraryFilterBarViewModel LibraryFilterBar { get; } = new(messenger);

	[ObservableProperty]
	public partial MainWebViewHistory.Tab ActiveTab { get; set; }
	public IReadOnlyList<MainWebViewHistory> Histories => _histories;
	public bool IsMovingHistory { get; private set; } = false;

	public bool HasPrevious
		=> Index > 0;
	public bool HasNext
		=> Index < _histories.Count - 1;

	partial void OnActiveTabChanged(MainWebViewHistory.Tab value)
	{
		TitleBar.ActiveTab = value;
	}

	public MainWebViewHistory.Tab? GetTabFromUrl(string url)
	{
		var webUrl = url ?? string.Empty;

		// An exact match of this login-completion URL counts as Viewer. It is tested first because
		// the Store prefix test below would also match it, and the first matching check wins.
		const string loginFinish = "home/login/finish/=/_query/https%25253A%25252F%25252Fplay.evnelin.com";
		if (webUrl == Path.Combine(sites.WebDomain, loginFinish))
			return MainWebViewHistory.Tab.Viewer;
		if (webUrl.StartsWith(sites.WebDomain))
			return MainWebViewHistory.Tab.Store;
		if (webUrl.StartsWith(sites.ChannelDomain))
			return MainWebViewHistory.Tab.Channel;
		if (webUrl.StartsWith(sites.ViewerDomain))
			return MainWebViewHistory.Tab.Viewer;
		if (webUrl.StartsWith(sites.LibraryBaseUrl + "library"))
			return MainWebViewHistory.Tab.Library;
		if (webUrl.StartsWith(sites.LibraryBaseUrl + "preferences"))
			return MainWebViewHistory.Tab.Preferences;
		return null;
	}

	public void RecordNavigation(string url)
	{
		var tab = GetTabFromUrl(url) ?? ActiveTab;

		// Viewer URLs that extend the current entry's URL, other than by an encoded slash,
		// overwrite that entry instead of adding one: with current "V/x", "V/x?p=2" replaces it
		// while "V/x%2Fy" is appended.
		if (url != null &&
			Index != -1 &&
			url.StartsWith(sites.ViewerDomain) &&
			url.StartsWith(_histories[Index].WebViewUri) &&
			!url.StartsWith($"{_histories[Index].WebViewUri}%2F"))
		{
			_histories[Index].WebViewUri = url;
			UpdateCanGo();
			return;
		}
		if (tab == MainWebViewHistory.Tab.Library &&
			!url.Contains("pageIndex"))
		{
			url += "&pageIndex=1";
		}

		if (!IsMovingHistory && Index != -1)
		{
			var hasForwardHistory = Index != _histories.Count - 1;
			if (_histories[Index].WebViewUri == url)
			{
				IsMovingHistory = false;
				return;
			}
			// A new visit drops forward entries: with [A,B,C] at index 1, visiting D gives [A,B,D]
			// at index 2.
			if (hasForwardHistory)
				_histories.RemoveRange(Index + 1, _histories.Count - Index - 1);

			_histories.Add(new() { WebViewTab = tab, WebViewUri = url });
			Index++;
		}
		if (Index == -1)
		{
			_histories.Add(new() { WebViewTab = tab, WebViewUri = url });
			Index++;
		}
		IsMovingHistory = false;
		UpdateCanGo();
	}

	private void UpdateCanGo()
	{
		TitleBar.CanGoBack = Index != 0;
		TitleBar.CanGoForward = Index != _histories.Count - 1;
	}

	public void GoBack()
	{
		if (!HasPrevious) return;
		GoToHistory(Index - 1);
	}
	public void GoForward()
	{
		if (!HasNext) return;
		GoToHistory(Index + 1);
	}
	private void GoToHistory(int historyIndex)
	{
		var history = _histories[historyIndex];
		// Set before the request so the navigation it causes is not added as a new entry.
		IsMovingHistory = true;
		RequestNavigate(history.WebViewTab, history.WebViewUri);
		Index = historyIndex;
	}

	public void OpenTab(MainWebViewHistory.Tab tab, string defaultUrl)
	{
		var goToIndex = -1;
		// Re-selecting the active tab, or choosing a tab with no history, loads defaultUrl.
		// Otherwise the tab's newest entry is requested without IsMovingHistory, so it is recorded
		// as a fresh entry.
		if (tab != ActiveTab)
			goToIndex = SearchLatestHistoryIndex(h => h.WebViewTab == tab);

		if (goToIndex != -1)
		{
			var history = _histories[goToIndex];
			RequestNavigate(history.WebViewTab, history.WebViewUri);
		}
		else
		{
			_resetTrialHistory = true;
			RequestNavigate(tab, defaultUrl);
		}
	}
	public void OpenLibraryMode(bool purchased, string defaultUrl)
	{
		var goToIndex = -1;
		if (!_resetTrialHistory)
		{
			// %22 is a URL-encoded double quote, so the query matches mode="purchased" or
			// mode="trial".
			var modeQuery = $"mode=%22" + (purchased ? "purchased" : "trial") + "%22";
			goToIndex = SearchLatestHistoryIndex(h =>
				h.WebViewTab == MainWebViewHistory.Tab.Library &&
				h.WebViewUri.Contains(modeQuery));
		}
		_resetTrialHistory = false;
		if (goToIndex != -1)
			GoToHistory(goToIndex);
		else
			RequestNavigate(MainWebViewHistory.Tab.Library, defaultUrl);
	}

	int SearchLatestHistoryIndex(Predicate<MainWebViewHistory> predicate)
	{
		for (var i = _histories.Count - 1; i >= 0; i--)
		{
			if (predicate(_histories[i]))
				return i;
		}
		return -1;
	}

	private void RequestNavigate(MainWebViewHistory.Tab tab, string url)
		=> messenger.Send(new NavigateRequestedMessage(tab, url));
}
