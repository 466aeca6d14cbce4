/*
 * Hosts the grid, mini and list view-mode buttons, which bind through x:Bind to a shared
 * filter-bar view model that the owner assigns after construction.
 */
using Microsoft.UI.Xaml.Controls;
using GarsaTec.ViewModels;

namespace GarsaTec.Components.Library.ViewModeButtons {
    // 表示モードの変更ボタンのコントロールグリッド
    // 深さ方向の表示階層: ViewModeButtonGrid(UserControl) > Grid > GridViewModeButton/MiniViewModeButton/ListViewModeButton
    public sealed partial class ViewModeButtonGrid : UserControl {
        #region Fields

        private LibraryFilterBarViewModel _viewModel;

        #endregion Fields

        #region Constructors

        public ViewModeButtonGrid() {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        public LibraryFilterBarViewModel ViewModel {
            get => _viewModel;
            set {
                _viewModel = value;
                // Refreshes the compiled bindings right after the field changes. Without this, the
                // buttons would keep reading whatever view model was present when they were first
                // bound.
                Bindings.Update();
            }
        }

        #endregion Properties
    }
}
