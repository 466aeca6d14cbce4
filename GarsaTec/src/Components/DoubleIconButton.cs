/*
 * An IconButton variant whose click first moves its image up on the canvas by MoveY, then runs the
 * button's command.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace GarsaTec.Components
{
    /// <summary>
    /// アイコンのボタン（クリックで画像が動く）
    /// </summary>
    public class DoubleIconButton : IconButton
    {
        public DoubleIconButton(double height, double width, double top, double left, string source, string tooltipText)
            : base(height, width, top, left, source, tooltipText)
        {
            InitializeComponent();
        }

        /// <summary>
        ///  Xamlの位置コードを決める。
        /// </summary>
        protected override void ButtonItself_OnClick(object sender, RoutedEventArgs e)
        {
            // Top is set to minus MoveY, so a MoveY of 10 places the image at -10.
            Canvas.SetTop(ButtonImage, -MoveY);
            ExecuteCommand();
        }
    }
}
