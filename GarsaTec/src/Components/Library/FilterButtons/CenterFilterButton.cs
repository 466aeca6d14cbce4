/*
 * Defines the filter button for the center slot by passing the Center position to the FilterButton
 * base.
 */
using GarsaTec.Constants;

namespace GarsaTec.Components.Library.FilterButtons {
    // フィルタリングボタンのうち、中央に表示されるボタン
    public partial class CenterFilterButton : FilterButton {
        #region Constructors

        public CenterFilterButton() : base(ViewModeButtonPositionEnum.Center) { }

        #endregion Constructors
    }
}
