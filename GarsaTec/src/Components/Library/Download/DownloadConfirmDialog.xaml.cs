/*
 * Confirmation dialog shown before a download, displaying the content size, free space on the
 * library and cache drives, and an expected duration computed from size and measured speed. Size
 * and speed arrive separately through their setters, and each setter recomputes the duration on
 * the UI thread; a speed-test placeholder is shown until both values are known. Closing the dialog
 * cancels ClosedToken, so callers can stop related work.
 */
using System;
using System.Threading;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using GarsaTec.Models;
using GarsaTec.Utilities;

namespace GarsaTec.Components.Library.Download;

public sealed partial class DownloadConfirmDialog : ContentDialog
{
    /// <summary>
    /// Cancelled once, from the Closed handler; its token is exposed as ClosedToken.
    /// </summary>
    private readonly CancellationTokenSource _closedTokenSource = new();
    /// <summary>
    /// Null until set; both this and the speed must be non-null for a duration to be computed.
    /// </summary>
    private double? _downloadSize;
    private double? _downloadSpeed;
    /// <summary>
    /// Queue of the constructing thread; CalculateDuration posts its text updates to it.
    /// </summary>
    private readonly DispatcherQueue _dispatcherQueue;
    private string _cacheText = "";

    public CancellationToken ClosedToken => _closedTokenSource.Token;

    public DownloadConfirmDialog()
    {
        InitializeComponent();
        SetLanguageText();
        var buttonStyle = new Style(typeof(Button));
        buttonStyle.Setters.Add(
            new Setter(ForegroundProperty, ColorBrushConverter.GetColorFromCode("#6C7C8C"))
        );
        buttonStyle.Setters.Add(
            new Setter(BackgroundProperty, ColorBrushConverter.GetColorFromCode("#b9c6d4"))
        );
        buttonStyle.Setters.Add(
            new Setter(BorderBrushProperty, ColorBrushConverter.GetColorFromCode("#b9c6d4"))
        );
        CloseButtonStyle = buttonStyle;
        _dispatcherQueue = DispatcherQueue.GetForCurrentThread();
        Closed += (_, _) =>
        {
            _closedTokenSource.Cancel();
        };
    }

    private void SetLanguageText()
    {
        PrimaryButtonText = Properties.Resources.Next;
        CloseButtonText = Properties.Resources.Cancel;
        ContentFileSizeTitle.Text = Properties.Resources.NeedDiskpart + "：";
        LibraryFreeDiskTitle.Text = Properties.Resources.AvailableDiskpart + "：";
        DownloadExpectedDurationTitle.Text =
            Properties.Resources.DownloadExpectedDuration + "：";
        // Kept for SetFreeDiskSize, which appends it to the cache drive line.
        _cacheText = Properties.Resources.TemporaryCache;
    }

    public void SetTitle(string title)
    {
        InstallMessage.Text = string.Format(Properties.Resources.InstallTitle, title);
    }

    public void SetContentFileSize(long contentFileSize)
    {
        ContentFileSizeText.Text = FormatBytes.Execute(contentFileSize);
    }

    public void SetFreeDiskSize(DiskFreeSpace diskFreeSpace)
    {
        var freeSpaceText =
            $"{FormatBytes.Execute(diskFreeSpace.FreeSpace)} ({diskFreeSpace.Drive.DriveLetter})";
        // Drives of any other directory type update neither text.
        if (diskFreeSpace.Drive.DirectoryType == DirectoryType.Library)
        {
            LibraryFreeDiskText.Text = freeSpaceText;
        }
        else if (diskFreeSpace.Drive.DirectoryType == DirectoryType.Cache)
        {
            CacheFreeDiskText.Text = $"{freeSpaceText} : {_cacheText}";
        }
    }

    public void SetDownloadSpeed(double? downloadSpeed)
    {
        _downloadSpeed = downloadSpeed;
        CalculateDuration();
    }

    public void SetDownloadSize(double? downloadSize)
    {
        _downloadSize = downloadSize;
        CalculateDuration();
    }

    private void CalculateDuration()
    {
        // Enqueued so the setters may be called off the UI thread; the lambda reads the fields
        // when it runs, so it uses their latest values.
        _dispatcherQueue.TryEnqueue(() =>
        {
            if (_downloadSize.HasValue && _downloadSpeed.HasValue)
            {
                // Speed is scaled by 1000 before dividing. For example, size 5,000,000 and speed
                // 500 give 5,000,000 / 500,000 = 10.
                double duration = _downloadSize.Value / (_downloadSpeed.Value * Math.Pow(10, 3));
                DownloadExpectedDurationText.Text = GetTimeFormat.Execute(duration);
            }
            else
            {
                DownloadExpectedDurationText.Text =
                    $"{Properties.Resources.UnderDownloadSpeedTest}…";
            }
        });
    }
}
