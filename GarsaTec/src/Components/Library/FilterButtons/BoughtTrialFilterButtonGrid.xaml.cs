/*
 * Hosts the bought/trial filter buttons and holds the view model that their compiled bindings
 * read. The owner assigns ViewModel after construction.
 */
using Microsoft.UI.Xaml.Controls;
using GarsaTec.ViewModels;

namespace GarsaTec.Components.Library.FilterButtons {
    // 購入済み・体験版タイプのフィルタリングボタンのコントロールグリッド
    // 深さ方向の表示階層: BoughtTrialFilterButtonGrid(UserControl) > Grid > RightFilterButton / LeftFilterButton
    public sealed partial class BoughtTrialFilterButtonGrid : UserControl {
        #region Fields

        private LibraryFilterBarViewModel _viewModel;

        #endregion Fields

        #region Constructors

        public BoughtTrialFilterButtonGrid() {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        public LibraryFilterBarViewModel ViewModel {
            get => _viewModel;
            set {
                _viewModel = value;
                // Re-evaluates every x:Bind binding so the buttons read the newly assigned view
                // model. This setter raises no change notification, so without this call they
                // would keep showing stale values.
                Bindings.Update();
            }
        }

        #endregion Properties
    }
}
