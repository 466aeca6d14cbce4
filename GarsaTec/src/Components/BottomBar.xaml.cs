/*
 * Bottom bar control that holds a view model for its compiled bindings and passes version text and
 * badge requests on to its embedded AppVersionButton.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using System.IO;
using GarsaTec.Services;
using GarsaTec.ViewModels;
using Windows.Foundation;
using Path = System.IO.Path;

namespace GarsaTec.Components;

public partial class BottomBar : UserControl {
    private BottomBarViewModel? _viewModel;

    public BottomBar() {
        InitializeComponent();
    }

    public BottomBarViewModel? ViewModel {
        get => _viewModel;
        set {
            // Bindings.Update re-evaluates the x:Bind bindings, which would otherwise not pick up
            // the new view model.
            _viewModel = value;
            Bindings.Update();
        }
    }

    public void SetAppVersionText(string versionText) {
        this.AppVersionButton.SetVersionText(versionText);
    }

    public void ShowInformationBadge() {
        this.AppVersionButton.ShowInformationBadge();
    }
}
