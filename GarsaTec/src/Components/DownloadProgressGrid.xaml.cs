/*
 * A user control that reports download status through a spinner plus title, stage and percent
 * text. Setting text makes the control visible. Clearing collapses it and blanks all three text
 * blocks.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using GarsaTec.Utilities;

namespace GarsaTec.Components
{
    public partial class DownloadProgressGrid : UserControl
    {
        public DownloadProgressGrid()
        {
            this.InitializeComponent();
        }

        public void ActivateSpinner()
        {
            ProgressRing.IsActive = true;
        }
        public void DeactivateSpinner()
        {
            ProgressRing.IsActive = false;
        }

        public void SetText(string text)
        {
            // Showing the control here lets callers skip a separate visibility call.
            Visibility = Visibility.Visible;
            TitleTextBlock.Text = text;
        }
        
        public void SetDownloadText(string title, DownloadProgress.ProgressEnum progress, string percent)
        {
            Visibility = Visibility.Visible;
            TitleTextBlock.Text = title;
            // The stage label comes from DownloadProgress.GetProgressMessage for the given enum
            // value.
            ProgressTextBlock.Text = DownloadProgress.GetProgressMessage(progress);
            // The caller passes the bare number and the sign is appended, so "42" displays as
            // "42%".
            PercentTextBlock.Text = percent + "%";
        }

        public void ClearDownloadText()
        {
            Visibility = Visibility.Collapsed;
            TitleTextBlock.Text = "";
            ProgressTextBlock.Text = "";
            PercentTextBlock.Text = "";
        }
    }
}
