/*
 * A dialog for choosing one of several executable paths. The combo box lists only file names, and
 * the chosen index is mapped back into the path list to set selectedPath. The launch button stays
 * disabled until an item is selected. The checkbox handlers keep checkedLinkExe in step, so the
 * caller can read both public fields after the dialog closes.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using GarsaTec.Properties;
using GarsaTec.Utilities;

namespace GarsaTec.Components
{
    public sealed partial class GameExeSelectionDialog : ContentDialog
    {
        /// <summary>
        /// Combo box items are added in this list's order, and SelectedIndex is used to index it,
        /// so the two must stay aligned.
        /// </summary>
        private List<string> exePathList;
        public string? selectedPath;
        public bool checkedLinkExe = false;

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public GameExeSelectionDialog(List<string> exePathList)
        {
            this.InitializeComponent();
            this.exePathList = exePathList;
            GameExeComboBox.SelectionChanged += GameExeComboBox_SelectionChanged;
            // The close button style is built in code with fixed colours rather than taken from
            // the shared dialog style.
            var closeButtonStyle = new Microsoft.UI.Xaml.Style(typeof(Microsoft.UI.Xaml.Controls.Button));
            closeButtonStyle.Setters.Add(new Setter(ForegroundProperty, ColorBrushConverter.GetColorFromCode("#6C7C8C")));
            closeButtonStyle.Setters.Add(new Setter(BackgroundProperty, ColorBrushConverter.GetColorFromCode("#b9c6d4")));
            closeButtonStyle.Setters.Add(new Setter(BorderBrushProperty, ColorBrushConverter.GetColorFromCode("#b9c6d4")));
            CloseButtonStyle = closeButtonStyle;
            PrimaryButtonText = Properties.Resources.LaunchGame;
            IsPrimaryButtonEnabled = false; // 最初は無効化
            CloseButtonText = Properties.Resources.Cancel;
            MessageTextBlock.Text = Properties.Resources.MultipleExecutableFilesFound;
            LinkExeTextBlock.Text = Properties.Resources.AlwaysRunThisFile;
            // コンボボックスにexeファイル名を追加する.
            foreach (var exe in this.exePathList)
            {
                var exeName = Path.GetFileName(exe);
                var item = new TextBlock
                {
                    Text = exeName
                };
                // One TextBlock is added per path, in list order, so item index i corresponds to
                // exePathList[i].
                GameExeComboBox.Items.Add(item);
            }
        }
        
        private void GameExeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = GameExeComboBox.SelectedItem;
            // SelectedItem is not a TextBlock when the selection is cleared. In that case the
            // button is disabled, but selectedPath keeps its last value.
            if (item is TextBlock)
            {
                // 選んだ位置からパスを取得(同じ名前の exe が別のフォルダにあってもよい)
                selectedPath = exePathList[GameExeComboBox.SelectedIndex];
                IsPrimaryButtonEnabled = true;
            }
            else
            {
                IsPrimaryButtonEnabled = false;
            }
        }
        /// <summary>
        /// Together with the Unchecked handler, this mirrors the checkbox state, which starts
        /// false.
        /// </summary>
        private void LinkExeCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            checkedLinkExe = true;
        }

        private void LinkExeCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            checkedLinkExe = false;
        }
    }
}
