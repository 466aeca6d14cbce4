/*
 * Title bar control that passes its Loaded and SizeChanged events on to subscribers and works out
 * the rectangles of its eight buttons, scaled by a display factor. When the buttons plus their
 * horizontal margins are wider than the space between the padding columns, it trims them from the
 * right-hand end until they fit. Assigning ViewModel refreshes the compiled bindings.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;
using System.Linq;
using GarsaTec.ViewModels;
using Windows.Graphics;

namespace GarsaTec.Components;

public sealed partial class AppTitleBar : UserControl
{
    public event EventHandler<RoutedEventArgs>? OnAppTitleBarLoaded;
    public event EventHandler<SizeChangedEventArgs>? OnAppTitleBarSizeChanged;

    public TitleBarViewModel ViewModel
    {
        get => field;
        set
        {
            field = value;
            // Compiled bindings do not follow the new instance until Update is called.
            Bindings.Update();
        }
    }

    public AppTitleBar()
    {
        this.InitializeComponent();
    }

    private void AppTitleBar_Loaded(object sender, RoutedEventArgs e)
    {
        this.OnAppTitleBarLoaded?.Invoke(sender, e);
    }

    private void AppTitleBar_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        this.OnAppTitleBarSizeChanged?.Invoke(sender, e);
    }

    /// <summary>
    /// Returns an empty array until TopGrid has loaded. Array index i matches GetButtonXMargin(i),
    /// with the buttons ordered from Prev to Account.
    /// </summary>
    public RectInt32[] AdjustButtonSize(double scale)
    {
        if (!this.TopGrid.IsLoaded)
        {
            return [];
        }

        RectInt32[] buttonsRect =
        [
            PrevButton.GetButtonRect(scale),
            NextButton.GetButtonRect(scale),
            this.StoreButton.GetButtonRect(scale),
            this.LibraryButton.GetButtonRect(scale),
            this.ChannelButton.GetButtonRect(scale),
            this.ViewerButton.GetButtonRect(scale),
            this.CartButton.GetButtonRect(scale),
            this.AccountButton.GetButtonRect(scale),
        ];

        var panelWidth = (this.ActualWidth - (this.LeftPaddingColumn.Width.Value + this.RightPaddingColumn.Width.Value)) * scale;
        // Total scaled width needed, counting each button's width plus its scaled left and right
        // margins.
        var buttonsOffset = buttonsRect.Select((rect, idx) => new { rect, idx }).Sum(obj => obj.rect.Width + GetButtonXMargin(obj.idx) * scale);

        var idx = buttonsRect.Length - 1;
        // Example: panel 500, needed 560, Account 80 wide. The excess of 60 is not more than 80,
        // so Account shrinks to 20 and the loop stops. With an excess of 100, Account goes to
        // width 0, its margin is dropped, and the next button to the left is checked.
        while (panelWidth < buttonsOffset)
        {
            if ((buttonsOffset - panelWidth) > buttonsRect[idx].Width)
            {
                buttonsOffset -= buttonsRect[idx].Width;
                buttonsOffset -= (int)(this.GetButtonXMargin(idx) * scale);

                buttonsRect[idx].Width = 0;
            }
            else
            {
                buttonsRect[idx].Width -= (int)(buttonsOffset - panelWidth);
                break;
            }

            idx--;
            if (idx < 0)
            {
                break;
            }
        }

        return buttonsRect;
    }

    /// <summary>
    /// Unscaled left plus right margin for each array index. Any other index gives 0.
    /// </summary>
    private double GetButtonXMargin(int buttonIdx) => buttonIdx switch
    {
        0 => this.PrevButton.Margin.Right + this.PrevButton.Margin.Left,
        1 => this.NextButton.Margin.Right + this.NextButton.Margin.Left,
        2 => this.StoreButton.Margin.Right + this.StoreButton.Margin.Left,
        3 => this.LibraryButton.Margin.Right + this.LibraryButton.Margin.Left,
        4 => this.ChannelButton.Margin.Right + this.ChannelButton.Margin.Left,
        5 => this.ViewerButton.Margin.Right + this.ViewerButton.Margin.Left,
        6 => this.CartButton.Margin.Right + this.CartButton.Margin.Left,
        7 => this.AccountButton.Margin.Right + this.AccountButton.Margin.Left,
        _ => 0,
    };
}
