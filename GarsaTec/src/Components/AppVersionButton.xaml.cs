/*
 * Shows a version string on a flat button whose width follows the text. SetVersionText and
 * ShowInformationBadge change what is drawn and then call ApplyTextWidth, which measures the text
 * block and resizes the button and its canvas together. The canvas load and size-change handlers
 * then reset the canvas clip to the canvas's current size.
 */
using Microsoft.UI.Xaml;
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Microsoft.UI;
using Windows.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Media.Animation;
using static System.Net.Mime.MediaTypeNames;
using Image = Microsoft.UI.Xaml.Controls.Image;
using Point = Windows.Foundation.Point;
using System.Windows.Input;
using Microsoft.UI.Xaml.Markup;

namespace GarsaTec.Components
{
    public partial class AppVersionButton : UserControl
    {
        /// <summary>
        /// Bindable command with a null default; the getter and setter go straight through the
        /// dependency property store.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(AppVersionButton), new PropertyMetadata(null));

        public ICommand? Command
        {
            get => (ICommand?)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public AppVersionButton()
        {
            this.InitializeComponent();
            // Clears padding, margin and border and starts at 50 by 24, so the width that
            // ApplyTextWidth sets later is the button's full width.
            ButtonItself.Padding = new Thickness(0d);
            ButtonItself.Margin = new Thickness(0d);
            ButtonItself.Width = 50d;
            ButtonItself.Height = 24d;
            ButtonItself.BorderThickness = new Thickness(0d);
        }

        public void SetVersionText(string versionText)
        {
            AppVersionTextBlock.Text = versionText;
            ApplyTextWidth();
        }

        private void ApplyTextWidth()
        {
            AppVersionTextBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var textWidth = AppVersionTextBlock.DesiredSize.Width;
            // A zero width, as with empty text, keeps the previous width instead of collapsing the
            // button.
            if (textWidth <= 0)
            {
                return;
            }

            // The new width is the rounded-up text width, plus the text's left offset on the
            // canvas, plus the badge width when the badge is visible. For example, text 37.2 wide
            // at left 4 with a 10-wide badge gives 38 + 4 + 10 = 52.
            var newWidth = Math.Ceiling(textWidth);
            newWidth += Canvas.GetLeft(AppVersionTextBlock);

            if (AppVersionInfoBadge.Visibility == Visibility.Visible)
            {
                newWidth += AppVersionInfoBadge.Width;
            }

            ButtonItself.Width = newWidth;
            AppVersionButtonCanvas.Width = newWidth;
        }

        public void ShowInformationBadge() {
            AppVersionInfoBadge.Visibility = Visibility.Visible;
            ApplyTextWidth();
        }

        private void AppVersionButtonCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            AppVersionButtonCanvas.Clip.Rect = new Windows.Foundation.Rect(0, 0, AppVersionButtonCanvas.ActualWidth, AppVersionButtonCanvas.ActualHeight);
        }

        private void AppVersionButtonCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AppVersionButtonCanvas.Clip.Rect = new Windows.Foundation.Rect(0, 0, AppVersionButtonCanvas.ActualWidth, AppVersionButtonCanvas.ActualHeight);
        }
    }
}
