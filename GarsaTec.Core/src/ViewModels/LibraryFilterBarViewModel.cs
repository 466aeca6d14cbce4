/*
 * Holds the library screen's filter bar state (view mode, purchased or trial, selected categories,
 * search query, popup toggle) and reports each user change to other components as a messenger
 * message. Command handlers set their property first and then send a message carrying the new
 * value, so listeners and bindings agree. Filter messages always carry both the categories and the
 * query together. RestoreFromLibraryUrl rebuilds the same state from a library URL's query string
 * without sending any messages.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System.Text.Json;
using GarsaTec.CustomEventArgs;
using GarsaTec.Constants;
using GarsaTec.ViewModels.Messages;
using System.Web;

namespace GarsaTec.ViewModels;

public partial class LibraryFilterBarViewModel : ObservableObject
{
    private readonly IMessenger _messenger;

    /// <summary>
    /// Changing ViewMode re-evaluates SelectViewModeCommand, so the button for the mode already
    /// shown becomes disabled.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SelectViewModeCommand))]
    public partial ViewModeEnum ViewMode { get; set; }

    /// <summary>
    /// IsTrial is derived, so the attribute raises its change notification whenever IsPurchased
    /// changes.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsTrial))]
    public partial bool IsPurchased { get; set; }

    public bool IsTrial => !IsPurchased;

    [ObservableProperty] 
    public partial FilterButtonEnum.FilterButtonFieldEnum[] SelectedCategories { get; set; }
    [ObservableProperty]
    public partial string SearchQuery { get; set; }
    [ObservableProperty]
    public partial bool IsFilterPressed { get; set; }

    public LibraryFilterBarViewModel(IMessenger messenger)
    {
        // メッセンジャー
        _messenger = messenger;
        IsPurchased = true;
        // The starting state is a one-element array holding the enum's default value, not an empty
        // array; ResetCategories and RestoreFromLibraryUrl rebuild this same state.
        SelectedCategories = new FilterButtonEnum.FilterButtonFieldEnum[1];
        SearchQuery = "";
    }

    // ===== コマンドハンドラ =====
    [RelayCommand(CanExecute = nameof(CanSelectViewMode))]
    private void SelectViewMode(ViewModeEnum viewMode)
    {
        ViewMode = viewMode;
        _messenger.Send(new ViewModeSelectedMessage(viewMode));
    }

    /// <summary>
    /// The command can run only for a mode other than the current one, so reselecting the active
    /// mode sends no message.
    /// </summary>
    private bool CanSelectViewMode(ViewModeEnum viewMode) => viewMode != ViewMode;

    [RelayCommand]
    private void SelectPurchased() => SelectLibraryMode(true);

    [RelayCommand]
    private void SelectTrial() => SelectLibraryMode(false);

    private void SelectLibraryMode(bool purchased)
    {
        IsPurchased = purchased;
        _messenger.Send(new LibraryModeSelectedMessage(purchased));
    }

    [RelayCommand]
    private void SelectCategory(FilterButtonEnum.FilterButtonFieldEnum category)
    {
        // Selection is single-choice: the array is replaced by one holding just the picked
        // category.
        SelectedCategories = [category];

        SendFilterChanged();
    }

    public void ChangeSearchQuery(string query)
    {
        SearchQuery = query;
        
        SendFilterChanged();
    }

    private void SendFilterChanged()
    {
        // Both values are read when the message is built, so a category change also resends the
        // current query, and a query change resends the categories.
        _messenger.Send(new LibraryFilterChangedMessage(
            
            new FilterBarEventArgs()
            { 
                Categories = SelectedCategories,
                SearchQuery = SearchQuery,
            })
        );
    }

    [RelayCommand]
    private void ToggleFilterPopup()
    {  
        IsFilterPressed = !IsFilterPressed;
        _messenger.Send(new FilterPopupToggleRequestedMessage());
    }

    [RelayCommand]
    private void Refetch() => _messenger.Send(new LibraryRefetchRequestedMessage());

    [RelayCommand]
    private void GoLibraryHome() => _messenger.Send(new LibraryHomeRequestedMessage());

    public void ResetCategories()
    {
        // No filter-changed message is sent here, so listeners keep the previous categories until
        // the next SendFilterChanged.
        SelectedCategories = new FilterButtonEnum.FilterButtonFieldEnum[1];
    }

    public string? RestoreFromLibraryUrl(string url)
    {
        // Returns null, and leaves all state untouched, for URLs outside the library route or
        // without a query string.
        if (!url.Contains("#/library"))
        {
            return null;
        }

        int queryStart = url.IndexOf('?', StringComparison.Ordinal);
        if (queryStart == -1)
        {
            return null;
        }

        System.Collections.Specialized.NameValueCollection queryParams =
            HttpUtility.ParseQueryString(url[(queryStart + 1)..]);

        // ParseQueryString URL-decodes values, so mode=%22purchased%22 yields the quoted text
        // compared here. A missing mode counts as purchased, and any other value, such as
        // %22trial%22, makes IsPurchased false.
        string modeStr = queryParams.AllKeys.Contains("mode")
            ? queryParams["mode"] ?? "\"purchased\""
            : "\"purchased\"";
        IsPurchased = modeStr == "\"purchased\"";

        // A missing viewMode falls back to the enum default. A value that names no member makes
        // Enum.Parse throw.
        ViewMode = queryParams.AllKeys.Contains("viewMode")
            ? (ViewModeEnum)Enum.Parse(typeof(ViewModeEnum), queryParams["viewMode"]!)
            : default;

        if (queryParams.AllKeys.Contains("filter"))
        {
            // The filter value is JSON in the same shape the filter-changed message carries, so
            // categories and query are restored together.
            FilterBarEventArgs filterBarEvent =
                JsonSerializer.Deserialize<FilterBarEventArgs>(queryParams["filter"]!)!;
            SelectedCategories = filterBarEvent.Categories;
            SearchQuery = filterBarEvent.SearchQuery;

            return SearchQuery;
        }

        // Without a filter parameter, categories and query go back to their constructor state and
        // the empty query is returned.
        SelectedCategories = new FilterButtonEnum.FilterButtonFieldEnum[1];
        SearchQuery = "";
        
        return SearchQuery;
    }
}
