/*
 * Builds the library screen's filter bar: a centered row of category filter buttons, a search box
 * and two child controls, all driven by one LibraryFilterBarViewModel. The buttons are created in
 * the constructor before any view model is set. Each click sends the button's field to
 * SelectCategoryCommand. Whenever the view model reports a change to SelectedCategories,
 * ActivateButtons re-marks each button. Typed search text goes to ChangeSearchQuery.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using GarsaTec.Components.Library.FilterButtons;
using GarsaTec.Components.Library.ViewModeButtons;
using GarsaTec.Constants;
using GarsaTec.ViewModels;
using static GarsaTec.Constants.FilterButtonEnum;

namespace GarsaTec.Components.Library;

public sealed partial class LibraryFilterBar : UserControl
{
    /// <summary>
    /// Held so the setter can detach PropertyChanged from the previous view model before attaching
    /// the next one.
    /// </summary>
    private LibraryFilterBarViewModel? _viewModel;

    // ライブラリ画面上のフィルターボタンのフィールド名
    private readonly FilterButtonFieldEnum[] _fields =
    [
        FilterButtonFieldEnum.All, FilterButtonFieldEnum.Game, FilterButtonFieldEnum.Comic,
        FilterButtonFieldEnum.Video, FilterButtonFieldEnum.Voice, FilterButtonFieldEnum.Etc
    ];

    /// <summary>
    /// Filled by SetButtons in field order; each call appends, so ActivateButtons and GetButtons
    /// see every button created so far.
    /// </summary>
    private readonly List<FilterButton> _filterButtons = new();

    public LibraryFilterBar()
    {
        InitializeComponent();

        LibrarySearchTextBox.Width = 216;

        LibrarySearchTextBox.OnTextChanged += OnSearchTextBoxTextChanged;

        SetButtons(_fields);
    }

    public LibraryFilterBarViewModel? ViewModel
    {
        get => _viewModel;
        set
        {
            // Detaching first keeps a replaced view model from still toggling these buttons.
            if (_viewModel is not null)
            {
                _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }

            _viewModel = value;

            if (value is not null)
            {
                value.PropertyChanged += ViewModel_PropertyChanged;
            }

            // The child controls share this same view model, so replacing it here switches them
            // too.
            ViewModeButtonGrid.ViewModel  = value;
            BoughtTrialFilterButtonGrid.ViewModel = value;
            Bindings.Update();
        }
    }

    private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(LibraryFilterBarViewModel.SelectedCategories))
        {
            ActivateButtons();
        }
    }

    // ライブラリ画面上のフィルターボタンの作成
    public void SetButtons(FilterButtonFieldEnum[] fields)
    {
        // Each field gets a 100-wide column, so the six default fields make a 600-wide grid.
        var fieldNumber = fields.Length;

        // フィールドの個数に応じたボタングループを作成
        var grid = new Grid
        {
            Width = 100 * fieldNumber
        };
        
        var i = 0;
        foreach (var field in fields)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            
            var wrapperGrid = new Grid
            {
                Width = 100
            };
            grid.Children.Add(wrapperGrid);
            Grid.SetColumn(wrapperGrid, i);

            FilterButton filterButton;
            // With six fields, index 0 gets the left-end button, index 5 the right-end one and 1
            // to 4 center ones; a single field gets only a left one.
            if (i == 0) // 先頭
            {
                filterButton = new LeftFilterButton();
            }
            else if (i == fieldNumber - 1) // 末尾
            {
                filterButton = new RightFilterButton();
            }
            else // それ以外
            {
                filterButton = new CenterFilterButton();
            }
            filterButton.SetField(field);

            // The lambda captures this iteration's field and reads ViewModel at click time, so
            // clicks before a view model is set do nothing.
            filterButton.Command = new RelayCommand(() =>
            {
                ViewModel?.SelectCategoryCommand.Execute(field);
            });
            
            wrapperGrid.Children.Add(filterButton);
            
            _filterButtons.Add(filterButton);

            i++;
        }

        CategoryButtonGrid.Children.Add(grid);
        
        CategoryButtonGrid.HorizontalAlignment = HorizontalAlignment.Center;
    }
    
    public List<FilterButton> GetButtons()
    {
        return _filterButtons;
    }

    private void ActivateButtons()
    {
        // With no view model the set is empty and every button is deactivated.
        var selected = _viewModel?.SelectedCategories ?? [];
        
        foreach (var button in _filterButtons)
        {
            button.IsActive = selected.Contains(button.GetField());
        }
    }

    public void SetText(string text)
    {
        LibrarySearchTextBox.SetText(text);
    }

    private void OnSearchTextBoxTextChanged(object sender, TextChangedEventArgs e)
    {
        var textBox = sender as TextBox;
        // The null-forgiving operator relies on the event coming from a TextBox.
        ViewModel?.ChangeSearchQuery(textBox!.Text);
    }
}
