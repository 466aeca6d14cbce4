#pragma warning disable 1591

namespace GarsaTec.GarsaTec_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2609")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class XamlTypeInfoProvider
    {
        private string[] _typeNameTable = null;
        private global::System.Type[] _typeTable = null;
        private global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider> _otherProviders;

        public global::Microsoft.UI.Xaml.Markup.IXamlType GetXamlTypeByType(global::System.Type type)
        {
            global::Microsoft.UI.Xaml.Markup.IXamlType _xamlType = null;

            lock(_xamlTypeCacheByType)
            {

            if (_xamlTypeCacheByType.TryGetValue(type, out _xamlType))
            {
                return _xamlType;
            }

            int typeIndex = LookupTypeIndexByType(type);
            if(typeIndex != -1)
            {
                _xamlType = CreateXamlType(typeIndex);
            }

            // If we've already created a stub for other reasons, don't overwrite it here.
            XamlUserType builtInType = _xamlType as XamlUserType;
            if(_xamlType == null || (builtInType != null && builtInType.IsReturnTypeStub && !builtInType.IsLocalType))
            {
                global::Microsoft.UI.Xaml.Markup.IXamlType otherProviderType = CheckOtherMetadataProvidersForType(type);
                if (otherProviderType != null && (otherProviderType.IsConstructible || _xamlType == null )) 
                {
                    _xamlType = otherProviderType;
                }
            }

            if(_xamlType != null)
            {
                _xamlTypeCacheByName.Add(_xamlType.FullName, _xamlType);
                _xamlTypeCacheByType.Add(_xamlType.UnderlyingType, _xamlType);
            }

            }
            return _xamlType;
        }

        public global::Microsoft.UI.Xaml.Markup.IXamlType GetXamlTypeByName(string typeName)
        {
            if(string.IsNullOrEmpty(typeName))
            {
                return null;
            }
            
            global::Microsoft.UI.Xaml.Markup.IXamlType _xamlType = null;

            lock(_xamlTypeCacheByType)
            {

            if (_xamlTypeCacheByName.TryGetValue(typeName, out _xamlType))
            {
                return _xamlType;
            }

            int typeIndex = LookupTypeIndexByName(typeName);
            if(typeIndex != -1)
            {
                _xamlType = CreateXamlType(typeIndex);
            }

            // If we've already created a stub for other reasons, don't overwrite it here.
            XamlUserType builtInType = _xamlType as XamlUserType;
            if(_xamlType == null || (builtInType != null && builtInType.IsReturnTypeStub && !builtInType.IsLocalType))
            {
                global::Microsoft.UI.Xaml.Markup.IXamlType otherProviderType = CheckOtherMetadataProvidersForName(typeName);
                if (otherProviderType != null && (otherProviderType.IsConstructible || _xamlType == null )) 
                {
                    _xamlType = otherProviderType;
                }
            }

            if(_xamlType != null)
            {
                _xamlTypeCacheByName.Add(_xamlType.FullName, _xamlType);
                _xamlTypeCacheByType.Add(_xamlType.UnderlyingType, _xamlType);
            }

            }
            return _xamlType;
        }

        public global::Microsoft.UI.Xaml.Markup.IXamlMember GetMemberByLongName(string longMemberName)
        {
            if(string.IsNullOrEmpty(longMemberName))
            {
                return null;
            }

            global::Microsoft.UI.Xaml.Markup.IXamlMember _xamlMember;

            lock(_xamlMembers)
            {

            if(_xamlMembers.TryGetValue(longMemberName, out _xamlMember))
            {
                return _xamlMember;
            }

            _xamlMember = CreateXamlMember(longMemberName);
            if(_xamlMember != null)
            {
               _xamlMembers.Add(longMemberName,_xamlMember);
            }

            }
            return _xamlMember;
        }

        private void InitTypeTables()
        {
            _typeNameTable = new string[93];
            _typeNameTable[0] = "Microsoft.UI.Xaml.Controls.XamlControlsResources";
            _typeNameTable[1] = "Microsoft.UI.Xaml.ResourceDictionary";
            _typeNameTable[2] = "Object";
            _typeNameTable[3] = "Boolean";
            _typeNameTable[4] = "GarsaTec.Components.AccountButton";
            _typeNameTable[5] = "Microsoft.UI.Xaml.Controls.UserControl";
            _typeNameTable[6] = "System.Windows.Input.ICommand";
            _typeNameTable[7] = "GarsaTec.Components.CartButton";
            _typeNameTable[8] = "GarsaTec.Components.DoubleIconButton";
            _typeNameTable[9] = "GarsaTec.Components.IconButton";
            _typeNameTable[10] = "GarsaTec.Components.TitleButton";
            _typeNameTable[11] = "Microsoft.UI.Xaml.Controls.Button";
            _typeNameTable[12] = "Microsoft.UI.Xaml.Controls.ContentControl";
            _typeNameTable[13] = "GarsaTec.Components.BrowserNextButton";
            _typeNameTable[14] = "GarsaTec.Components.BrowserIconButton";
            _typeNameTable[15] = "GarsaTec.Components.BrowserPrevButton";
            _typeNameTable[16] = "GarsaTec.Components.AppTitleBar";
            _typeNameTable[17] = "GarsaTec.ViewModels.TitleBarViewModel";
            _typeNameTable[18] = "CommunityToolkit.Mvvm.ComponentModel.ObservableObject";
            _typeNameTable[19] = "Microsoft.UI.Xaml.Controls.InfoBadge";
            _typeNameTable[20] = "Microsoft.UI.Xaml.Controls.Control";
            _typeNameTable[21] = "Microsoft.UI.Xaml.Controls.IconSource";
            _typeNameTable[22] = "Microsoft.UI.Xaml.Controls.InfoBadgeTemplateSettings";
            _typeNameTable[23] = "Microsoft.UI.Xaml.DependencyObject";
            _typeNameTable[24] = "Int32";
            _typeNameTable[25] = "GarsaTec.Components.AppVersionButton";
            _typeNameTable[26] = "GarsaTec.Components.HandleResizeButton";
            _typeNameTable[27] = "GarsaTec.Components.DownloadProgressGrid";
            _typeNameTable[28] = "GarsaTec.Components.BottomBar";
            _typeNameTable[29] = "GarsaTec.ViewModels.BottomBarViewModel";
            _typeNameTable[30] = "Microsoft.UI.Xaml.Controls.ProgressRing";
            _typeNameTable[31] = "Double";
            _typeNameTable[32] = "Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings";
            _typeNameTable[33] = "GarsaTec.Components.GameExeSelectionDialog";
            _typeNameTable[34] = "Microsoft.UI.Xaml.Controls.ContentDialog";
            _typeNameTable[35] = "GarsaTec.Components.ChangeCursorButton";
            _typeNameTable[36] = "GarsaTec.Components.PressModeButton";
            _typeNameTable[37] = "GarsaTec.Components.LanguageButton";
            _typeNameTable[38] = "GarsaTec.Components.LanguageSelectionDialog";
            _typeNameTable[39] = "GarsaTec.Components.Library.Download.DownloadCompleteFlyout";
            _typeNameTable[40] = "Microsoft.UI.Xaml.Controls.Flyout";
            _typeNameTable[41] = "GarsaTec.Components.Library.Download.DownloadConfirmDialog";
            _typeNameTable[42] = "System.Threading.CancellationToken";
            _typeNameTable[43] = "System.ValueType";
            _typeNameTable[44] = "GarsaTec.Components.Library.FilterButtons.RightFilterButton";
            _typeNameTable[45] = "GarsaTec.Components.Library.FilterButtons.FilterButton";
            _typeNameTable[46] = "GarsaTec.Components.Library.FilterButtons.LeftFilterButton";
            _typeNameTable[47] = "GarsaTec.Components.Library.FilterButtons.BoughtTrialFilterButtonGrid";
            _typeNameTable[48] = "GarsaTec.ViewModels.LibraryFilterBarViewModel";
            _typeNameTable[49] = "GarsaTec.Components.HomeButton";
            _typeNameTable[50] = "GarsaTec.Components.ReloadButton";
            _typeNameTable[51] = "GarsaTec.Components.FilterDisplayButton";
            _typeNameTable[52] = "GarsaTec.Components.SearchTextBox";
            _typeNameTable[53] = "String";
            _typeNameTable[54] = "GarsaTec.Components.Library.ViewModeButtons.ViewModeButtonGrid";
            _typeNameTable[55] = "GarsaTec.Components.Library.LibraryFilterBar";
            _typeNameTable[56] = "GarsaTec.Components.Library.ViewModeButtons.GridViewModeButton";
            _typeNameTable[57] = "GarsaTec.Components.Library.ViewModeButtons.ViewModeButton";
            _typeNameTable[58] = "GarsaTec.Components.Library.ViewModeButtons.MiniViewModeButton";
            _typeNameTable[59] = "GarsaTec.Components.Library.ViewModeButtons.ListViewModeButton";
            _typeNameTable[60] = "GarsaTec.Components.PrevButtonWithBorder";
            _typeNameTable[61] = "H.NotifyIcon.TaskbarIcon";
            _typeNameTable[62] = "Microsoft.UI.Xaml.FrameworkElement";
            _typeNameTable[63] = "Microsoft.UI.Xaml.Media.ImageSource";
            _typeNameTable[64] = "H.NotifyIcon.Core.PopupActivationMode";
            _typeNameTable[65] = "System.Enum";
            _typeNameTable[66] = "H.NotifyIcon.Core.TrayIcon";
            _typeNameTable[67] = "H.NotifyIcon.ContextMenuMode";
            _typeNameTable[68] = "Microsoft.UI.Xaml.UIElement";
            _typeNameTable[69] = "Microsoft.UI.Xaml.Controls.Primitives.Popup";
            _typeNameTable[70] = "Microsoft.UI.Xaml.Controls.Primitives.PlacementMode";
            _typeNameTable[71] = "Microsoft.UI.Xaml.Thickness";
            _typeNameTable[72] = "Guid";
            _typeNameTable[73] = "System.Drawing.Icon";
            _typeNameTable[74] = "System.MarshalByRefObject";
            _typeNameTable[75] = "Microsoft.UI.Xaml.Controls.ToolTip";
            _typeNameTable[76] = "GarsaTec.Components.TrayIconView";
            _typeNameTable[77] = "GarsaTec.Components.PreferenceButton";
            _typeNameTable[78] = "GarsaTec.Components.UrlBox";
            _typeNameTable[79] = "GarsaTec.Components.UrlBar";
            _typeNameTable[80] = "GarsaTec.ViewModels.UrlBarViewModel";
            _typeNameTable[81] = "Microsoft.UI.Xaml.Controls.WebView2";
            _typeNameTable[82] = "Microsoft.Web.WebView2.Core.CoreWebView2";
            _typeNameTable[83] = "Windows.UI.Color";
            _typeNameTable[84] = "System.Uri";
            _typeNameTable[85] = "GarsaTec.DownloadWindow";
            _typeNameTable[86] = "Microsoft.UI.Xaml.Window";
            _typeNameTable[87] = "GarsaTec.LoginWindow";
            _typeNameTable[88] = "GarsaTec.ViewModels.LoginWindowViewModel";
            _typeNameTable[89] = "GarsaTec.MainWindow";
            _typeNameTable[90] = "GarsaTec.UpdateWindow";
            _typeNameTable[91] = "Microsoft.UI.Xaml.Controls.TreeViewNode";
            _typeNameTable[92] = "System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.TreeViewNode>";

            _typeTable = new global::System.Type[93];
            _typeTable[0] = typeof(global::Microsoft.UI.Xaml.Controls.XamlControlsResources);
            _typeTable[1] = typeof(global::Microsoft.UI.Xaml.ResourceDictionary);
            _typeTable[2] = typeof(object);
            _typeTable[3] = typeof(bool);
            _typeTable[4] = typeof(global::GarsaTec.Components.AccountButton);
            _typeTable[5] = typeof(global::Microsoft.UI.Xaml.Controls.UserControl);
            _typeTable[6] = typeof(global::System.Windows.Input.ICommand);
            _typeTable[7] = typeof(global::GarsaTec.Components.CartButton);
            _typeTable[8] = typeof(global::GarsaTec.Components.DoubleIconButton);
            _typeTable[9] = typeof(global::GarsaTec.Components.IconButton);
            _typeTable[10] = typeof(global::GarsaTec.Components.TitleButton);
            _typeTable[11] = typeof(global::Microsoft.UI.Xaml.Controls.Button);
            _typeTable[12] = typeof(global::Microsoft.UI.Xaml.Controls.ContentControl);
            _typeTable[13] = typeof(global::GarsaTec.Components.BrowserNextButton);
            _typeTable[14] = typeof(global::GarsaTec.Components.BrowserIconButton);
            _typeTable[15] = typeof(global::GarsaTec.Components.BrowserPrevButton);
            _typeTable[16] = typeof(global::GarsaTec.Components.AppTitleBar);
            _typeTable[17] = typeof(global::GarsaTec.ViewModels.TitleBarViewModel);
            _typeTable[18] = typeof(global::CommunityToolkit.Mvvm.ComponentModel.ObservableObject);
            _typeTable[19] = typeof(global::Microsoft.UI.Xaml.Controls.InfoBadge);
            _typeTable[20] = typeof(global::Microsoft.UI.Xaml.Controls.Control);
            _typeTable[21] = typeof(global::Microsoft.UI.Xaml.Controls.IconSource);
            _typeTable[22] = typeof(global::Microsoft.UI.Xaml.Controls.InfoBadgeTemplateSettings);
            _typeTable[23] = typeof(global::Microsoft.UI.Xaml.DependencyObject);
            _typeTable[24] = typeof(int);
            _typeTable[25] = typeof(global::GarsaTec.Components.AppVersionButton);
            _typeTable[26] = typeof(global::GarsaTec.Components.HandleResizeButton);
            _typeTable[27] = typeof(global::GarsaTec.Components.DownloadProgressGrid);
            _typeTable[28] = typeof(global::GarsaTec.Components.BottomBar);
            _typeTable[29] = typeof(global::GarsaTec.ViewModels.BottomBarViewModel);
            _typeTable[30] = typeof(global::Microsoft.UI.Xaml.Controls.ProgressRing);
            _typeTable[31] = typeof(double);
            _typeTable[32] = typeof(global::Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings);
            _typeTable[33] = typeof(global::GarsaTec.Components.GameExeSelectionDialog);
            _typeTable[34] = typeof(global::Microsoft.UI.Xaml.Controls.ContentDialog);
            _typeTable[35] = typeof(global::GarsaTec.Components.ChangeCursorButton);
            _typeTable[36] = typeof(global::GarsaTec.Components.PressModeButton);
            _typeTable[37] = typeof(global::GarsaTec.Components.LanguageButton);
            _typeTable[38] = typeof(global::GarsaTec.Components.LanguageSelectionDialog);
            _typeTable[39] = typeof(global::GarsaTec.Components.Library.Download.DownloadCompleteFlyout);
            _typeTable[40] = typeof(global::Microsoft.UI.Xaml.Controls.Flyout);
            _typeTable[41] = typeof(global::GarsaTec.Components.Library.Download.DownloadConfirmDialog);
            _typeTable[42] = typeof(global::System.Threading.CancellationToken);
            _typeTable[43] = typeof(global::System.ValueType);
            _typeTable[44] = typeof(global::GarsaTec.Components.Library.FilterButtons.RightFilterButton);
            _typeTable[45] = typeof(global::GarsaTec.Components.Library.FilterButtons.FilterButton);
            _typeTable[46] = typeof(global::GarsaTec.Components.Library.FilterButtons.LeftFilterButton);
            _typeTable[47] = typeof(global::GarsaTec.Components.Library.FilterButtons.BoughtTrialFilterButtonGrid);
            _typeTable[48] = typeof(global::GarsaTec.ViewModels.LibraryFilterBarViewModel);
            _typeTable[49] = typeof(global::GarsaTec.Components.HomeButton);
            _typeTable[50] = typeof(global::GarsaTec.Components.ReloadButton);
            _typeTable[51] = typeof(global::GarsaTec.Components.FilterDisplayButton);
            _typeTable[52] = typeof(global::GarsaTec.Components.SearchTextBox);
            _typeTable[53] = typeof(string);
            _typeTable[54] = typeof(global::GarsaTec.Components.Library.ViewModeButtons.ViewModeButtonGrid);
            _typeTable[55] = typeof(global::GarsaTec.Components.Library.LibraryFilterBar);
            _typeTable[56] = typeof(global::GarsaTec.Components.Library.ViewModeButtons.GridViewModeButton);
            _typeTable[57] = typeof(global::GarsaTec.Components.Library.ViewModeButtons.ViewModeButton);
            _typeTable[58] = typeof(global::GarsaTec.Components.Library.ViewModeButtons.MiniViewModeButton);
            _typeTable[59] = typeof(global::GarsaTec.Components.Library.ViewModeButtons.ListViewModeButton);
            _typeTable[60] = typeof(global::GarsaTec.Components.PrevButtonWithBorder);
            _typeTable[61] = typeof(global::H.NotifyIcon.TaskbarIcon);
            _typeTable[62] = typeof(global::Microsoft.UI.Xaml.FrameworkElement);
            _typeTable[63] = typeof(global::Microsoft.UI.Xaml.Media.ImageSource);
            _typeTable[64] = typeof(global::H.NotifyIcon.Core.PopupActivationMode);
            _typeTable[65] = typeof(global::System.Enum);
            _typeTable[66] = typeof(global::H.NotifyIcon.Core.TrayIcon);
            _typeTable[67] = typeof(global::H.NotifyIcon.ContextMenuMode);
            _typeTable[68] = typeof(global::Microsoft.UI.Xaml.UIElement);
            _typeTable[69] = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.Popup);
            _typeTable[70] = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.PlacementMode);
            _typeTable[71] = typeof(global::Microsoft.UI.Xaml.Thickness);
            _typeTable[72] = typeof(global::System.Guid);
            _typeTable[73] = typeof(global::System.Drawing.Icon);
            _typeTable[74] = typeof(global::System.MarshalByRefObject);
            _typeTable[75] = typeof(global::Microsoft.UI.Xaml.Controls.ToolTip);
            _typeTable[76] = typeof(global::GarsaTec.Components.TrayIconView);
            _typeTable[77] = typeof(global::GarsaTec.Components.PreferenceButton);
            _typeTable[78] = typeof(global::GarsaTec.Components.UrlBox);
            _typeTable[79] = typeof(global::GarsaTec.Components.UrlBar);
            _typeTable[80] = typeof(global::GarsaTec.ViewModels.UrlBarViewModel);
            _typeTable[81] = typeof(global::Microsoft.UI.Xaml.Controls.WebView2);
            _typeTable[82] = typeof(global::Microsoft.Web.WebView2.Core.CoreWebView2);
            _typeTable[83] = typeof(global::Windows.UI.Color);
            _typeTable[84] = typeof(global::System.Uri);
            _typeTable[85] = typeof(global::GarsaTec.DownloadWindow);
            _typeTable[86] = typeof(global::Microsoft.UI.Xaml.Window);
            _typeTable[87] = typeof(global::GarsaTec.LoginWindow);
            _typeTable[88] = typeof(global::GarsaTec.ViewModels.LoginWindowViewModel);
            _typeTable[89] = typeof(global::GarsaTec.MainWindow);
            _typeTable[90] = typeof(global::GarsaTec.UpdateWindow);
            _typeTable[91] = typeof(global::Microsoft.UI.Xaml.Controls.TreeViewNode);
            _typeTable[92] = typeof(global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Controls.TreeViewNode>);
        }

        private int LookupTypeIndexByName(string typeName)
        {
            if(_typeNameTable == null)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeNameTable.Length; i++)
            {
                if(string.CompareOrdinal(_typeNameTable[i], typeName) == 0)
                {
                    return i;
                }
            }
            return -1;
        }
        private int LookupTypeIndexByType(global::System.Type type)
        {
            if(_typeTable == null)
            {
                InitTypeTables();
            }
            for(int i=0; i<_typeTable.Length; i++)
            {
                if(type == _typeTable[i])
                {
                    return i;
                }
            }
            return -1;
        }
        private object Activate_0_XamlControlsResources() { return new global::Microsoft.UI.Xaml.Controls.XamlControlsResources(); }
        private object Activate_4_AccountButton() { return new global::GarsaTec.Components.AccountButton(); }
        private object Activate_7_CartButton() { return new global::GarsaTec.Components.CartButton(); }
        private object Activate_10_TitleButton() { return new global::GarsaTec.Components.TitleButton(); }
        private object Activate_13_BrowserNextButton() { return new global::GarsaTec.Components.BrowserNextButton(); }
        private object Activate_15_BrowserPrevButton() { return new global::GarsaTec.Components.BrowserPrevButton(); }
        private object Activate_16_AppTitleBar() { return new global::GarsaTec.Components.AppTitleBar(); }
        private object Activate_19_InfoBadge() { return new global::Microsoft.UI.Xaml.Controls.InfoBadge(); }
        private object Activate_22_InfoBadgeTemplateSettings() { return new global::Microsoft.UI.Xaml.Controls.InfoBadgeTemplateSettings(); }
        private object Activate_25_AppVersionButton() { return new global::GarsaTec.Components.AppVersionButton(); }
        private object Activate_26_HandleResizeButton() { return new global::GarsaTec.Components.HandleResizeButton(); }
        private object Activate_27_DownloadProgressGrid() { return new global::GarsaTec.Components.DownloadProgressGrid(); }
        private object Activate_28_BottomBar() { return new global::GarsaTec.Components.BottomBar(); }
        private object Activate_30_ProgressRing() { return new global::Microsoft.UI.Xaml.Controls.ProgressRing(); }
        private object Activate_35_ChangeCursorButton() { return new global::GarsaTec.Components.ChangeCursorButton(); }
        private object Activate_36_PressModeButton() { return new global::GarsaTec.Components.PressModeButton(); }
        private object Activate_37_LanguageButton() { return new global::GarsaTec.Components.LanguageButton(); }
        private object Activate_38_LanguageSelectionDialog() { return new global::GarsaTec.Components.LanguageSelectionDialog(); }
        private object Activate_39_DownloadCompleteFlyout() { return new global::GarsaTec.Components.Library.Download.DownloadCompleteFlyout(); }
        private object Activate_41_DownloadConfirmDialog() { return new global::GarsaTec.Components.Library.Download.DownloadConfirmDialog(); }
        private object Activate_44_RightFilterButton() { return new global::GarsaTec.Components.Library.FilterButtons.RightFilterButton(); }
        private object Activate_46_LeftFilterButton() { return new global::GarsaTec.Components.Library.FilterButtons.LeftFilterButton(); }
        private object Activate_47_BoughtTrialFilterButtonGrid() { return new global::GarsaTec.Components.Library.FilterButtons.BoughtTrialFilterButtonGrid(); }
        private object Activate_49_HomeButton() { return new global::GarsaTec.Components.HomeButton(); }
        private object Activate_50_ReloadButton() { return new global::GarsaTec.Components.ReloadButton(); }
        private object Activate_51_FilterDisplayButton() { return new global::GarsaTec.Components.FilterDisplayButton(); }
        private object Activate_52_SearchTextBox() { return new global::GarsaTec.Components.SearchTextBox(); }
        private object Activate_54_ViewModeButtonGrid() { return new global::GarsaTec.Components.Library.ViewModeButtons.ViewModeButtonGrid(); }
        private object Activate_55_LibraryFilterBar() { return new global::GarsaTec.Components.Library.LibraryFilterBar(); }
        private object Activate_56_GridViewModeButton() { return new global::GarsaTec.Components.Library.ViewModeButtons.GridViewModeButton(); }
        private object Activate_58_MiniViewModeButton() { return new global::GarsaTec.Components.Library.ViewModeButtons.MiniViewModeButton(); }
        private object Activate_59_ListViewModeButton() { return new global::GarsaTec.Components.Library.ViewModeButtons.ListViewModeButton(); }
        private object Activate_60_PrevButtonWithBorder() { return new global::GarsaTec.Components.PrevButtonWithBorder(); }
        private object Activate_61_TaskbarIcon() { return new global::H.NotifyIcon.TaskbarIcon(); }
        private object Activate_66_TrayIcon() { return new global::H.NotifyIcon.Core.TrayIcon(); }
        private object Activate_76_TrayIconView() { return new global::GarsaTec.Components.TrayIconView(); }
        private object Activate_77_PreferenceButton() { return new global::GarsaTec.Components.PreferenceButton(); }
        private object Activate_78_UrlBox() { return new global::GarsaTec.Components.UrlBox(); }
        private object Activate_79_UrlBar() { return new global::GarsaTec.Components.UrlBar(); }
        private object Activate_81_WebView2() { return new global::Microsoft.UI.Xaml.Controls.WebView2(); }
        private object Activate_85_DownloadWindow() { return new global::GarsaTec.DownloadWindow(); }
        private object Activate_87_LoginWindow() { return new global::GarsaTec.LoginWindow(); }
        private object Activate_89_MainWindow() { return new global::GarsaTec.MainWindow(); }
        private object Activate_91_TreeViewNode() { return new global::Microsoft.UI.Xaml.Controls.TreeViewNode(); }
        private void StaticInitializer_0_XamlControlsResources()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.XamlControlsResources).TypeHandle); }
        private void StaticInitializer_4_AccountButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.AccountButton).TypeHandle); }
        private void StaticInitializer_6_ICommand()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Windows.Input.ICommand).TypeHandle); }
        private void StaticInitializer_7_CartButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.CartButton).TypeHandle); }
        private void StaticInitializer_8_DoubleIconButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.DoubleIconButton).TypeHandle); }
        private void StaticInitializer_9_IconButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.IconButton).TypeHandle); }
        private void StaticInitializer_10_TitleButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.TitleButton).TypeHandle); }
        private void StaticInitializer_13_BrowserNextButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.BrowserNextButton).TypeHandle); }
        private void StaticInitializer_14_BrowserIconButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.BrowserIconButton).TypeHandle); }
        private void StaticInitializer_15_BrowserPrevButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.BrowserPrevButton).TypeHandle); }
        private void StaticInitializer_16_AppTitleBar()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.AppTitleBar).TypeHandle); }
        private void StaticInitializer_17_TitleBarViewModel()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.ViewModels.TitleBarViewModel).TypeHandle); }
        private void StaticInitializer_18_ObservableObject()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CommunityToolkit.Mvvm.ComponentModel.ObservableObject).TypeHandle); }
        private void StaticInitializer_19_InfoBadge()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.InfoBadge).TypeHandle); }
        private void StaticInitializer_22_InfoBadgeTemplateSettings()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.InfoBadgeTemplateSettings).TypeHandle); }
        private void StaticInitializer_25_AppVersionButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.AppVersionButton).TypeHandle); }
        private void StaticInitializer_26_HandleResizeButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.HandleResizeButton).TypeHandle); }
        private void StaticInitializer_27_DownloadProgressGrid()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.DownloadProgressGrid).TypeHandle); }
        private void StaticInitializer_28_BottomBar()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.BottomBar).TypeHandle); }
        private void StaticInitializer_29_BottomBarViewModel()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.ViewModels.BottomBarViewModel).TypeHandle); }
        private void StaticInitializer_30_ProgressRing()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressRing).TypeHandle); }
        private void StaticInitializer_32_ProgressRingTemplateSettings()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings).TypeHandle); }
        private void StaticInitializer_33_GameExeSelectionDialog()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.GameExeSelectionDialog).TypeHandle); }
        private void StaticInitializer_35_ChangeCursorButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.ChangeCursorButton).TypeHandle); }
        private void StaticInitializer_36_PressModeButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.PressModeButton).TypeHandle); }
        private void StaticInitializer_37_LanguageButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.LanguageButton).TypeHandle); }
        private void StaticInitializer_38_LanguageSelectionDialog()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.LanguageSelectionDialog).TypeHandle); }
        private void StaticInitializer_39_DownloadCompleteFlyout()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.Library.Download.DownloadCompleteFlyout).TypeHandle); }
        private void StaticInitializer_41_DownloadConfirmDialog()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.Library.Download.DownloadConfirmDialog).TypeHandle); }
        private void StaticInitializer_42_CancellationToken()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Threading.CancellationToken).TypeHandle); }
        private void StaticInitializer_43_ValueType()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.ValueType).TypeHandle); }
        private void StaticInitializer_44_RightFilterButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.Library.FilterButtons.RightFilterButton).TypeHandle); }
        private void StaticInitializer_45_FilterButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.Library.FilterButtons.FilterButton).TypeHandle); }
        private void StaticInitializer_46_LeftFilterButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.Library.FilterButtons.LeftFilterButton).TypeHandle); }
        private void StaticInitializer_47_BoughtTrialFilterButtonGrid()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.Library.FilterButtons.BoughtTrialFilterButtonGrid).TypeHandle); }
        private void StaticInitializer_48_LibraryFilterBarViewModel()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.ViewModels.LibraryFilterBarViewModel).TypeHandle); }
        private void StaticInitializer_49_HomeButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.HomeButton).TypeHandle); }
        private void StaticInitializer_50_ReloadButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.ReloadButton).TypeHandle); }
        private void StaticInitializer_51_FilterDisplayButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.FilterDisplayButton).TypeHandle); }
        private void StaticInitializer_52_SearchTextBox()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.SearchTextBox).TypeHandle); }
        private void StaticInitializer_54_ViewModeButtonGrid()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.Library.ViewModeButtons.ViewModeButtonGrid).TypeHandle); }
        private void StaticInitializer_55_LibraryFilterBar()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.Library.LibraryFilterBar).TypeHandle); }
        private void StaticInitializer_56_GridViewModeButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.Library.ViewModeButtons.GridViewModeButton).TypeHandle); }
        private void StaticInitializer_57_ViewModeButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.Library.ViewModeButtons.ViewModeButton).TypeHandle); }
        private void StaticInitializer_58_MiniViewModeButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.Library.ViewModeButtons.MiniViewModeButton).TypeHandle); }
        private void StaticInitializer_59_ListViewModeButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.Library.ViewModeButtons.ListViewModeButton).TypeHandle); }
        private void StaticInitializer_60_PrevButtonWithBorder()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.PrevButtonWithBorder).TypeHandle); }
        private void StaticInitializer_61_TaskbarIcon()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::H.NotifyIcon.TaskbarIcon).TypeHandle); }
        private void StaticInitializer_64_PopupActivationMode()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::H.NotifyIcon.Core.PopupActivationMode).TypeHandle); }
        private void StaticInitializer_65_Enum()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Enum).TypeHandle); }
        private void StaticInitializer_66_TrayIcon()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::H.NotifyIcon.Core.TrayIcon).TypeHandle); }
        private void StaticInitializer_67_ContextMenuMode()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::H.NotifyIcon.ContextMenuMode).TypeHandle); }
        private void StaticInitializer_71_Thickness()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Thickness).TypeHandle); }
        private void StaticInitializer_72_Guid()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Guid).TypeHandle); }
        private void StaticInitializer_73_Icon()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Drawing.Icon).TypeHandle); }
        private void StaticInitializer_74_MarshalByRefObject()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.MarshalByRefObject).TypeHandle); }
        private void StaticInitializer_76_TrayIconView()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.TrayIconView).TypeHandle); }
        private void StaticInitializer_77_PreferenceButton()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.PreferenceButton).TypeHandle); }
        private void StaticInitializer_78_UrlBox()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.UrlBox).TypeHandle); }
        private void StaticInitializer_79_UrlBar()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.Components.UrlBar).TypeHandle); }
        private void StaticInitializer_80_UrlBarViewModel()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.ViewModels.UrlBarViewModel).TypeHandle); }
        private void StaticInitializer_81_WebView2()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.WebView2).TypeHandle); }
        private void StaticInitializer_82_CoreWebView2()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.Web.WebView2.Core.CoreWebView2).TypeHandle); }
        private void StaticInitializer_83_Color()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Windows.UI.Color).TypeHandle); }
        private void StaticInitializer_84_Uri()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Uri).TypeHandle); }
        private void StaticInitializer_85_DownloadWindow()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.DownloadWindow).TypeHandle); }
        private void StaticInitializer_87_LoginWindow()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.LoginWindow).TypeHandle); }
        private void StaticInitializer_88_LoginWindowViewModel()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.ViewModels.LoginWindowViewModel).TypeHandle); }
        private void StaticInitializer_89_MainWindow()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.MainWindow).TypeHandle); }
        private void StaticInitializer_90_UpdateWindow()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::GarsaTec.UpdateWindow).TypeHandle); }
        private void StaticInitializer_91_TreeViewNode()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.TreeViewNode).TypeHandle); }
        private void StaticInitializer_92_IList()  { global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Controls.TreeViewNode>).TypeHandle); }
        private void MapAdd_0_XamlControlsResources(object instance, object key, object item) { ((global::System.Collections.Generic.IDictionary<object,object>)instance).Add(key, item); }
        private void VectorAdd_92_IList(object instance, object item) { ((global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.TreeViewNode>)instance).Add( (global::Microsoft.UI.Xaml.Controls.TreeViewNode) item ); }
        private global::Microsoft.UI.Xaml.Markup.IXamlType CreateXamlType(int typeIndex)
        {
            XamlSystemBaseType xamlType = null;
            string typeName = _typeNameTable[typeIndex];
            global::System.Type type = _typeTable[typeIndex];

            switch (typeIndex)
            {
            case 0: // Microsoft.UI.Xaml.Controls.XamlControlsResources
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.ResourceDictionary"));
                    userType.Activator = Activate_0_XamlControlsResources;
                    userType.StaticInitializer = StaticInitializer_0_XamlControlsResources;
                    userType.DictionaryAdd = MapAdd_0_XamlControlsResources;
                    userType.AddMemberName("UseCompactResources");
                    xamlType = userType;
                }
                break;
            case 1: // Microsoft.UI.Xaml.ResourceDictionary
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 2: // Object
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 3: // Boolean
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 4: // GarsaTec.Components.AccountButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_4_AccountButton;
                    userType.StaticInitializer = StaticInitializer_4_AccountButton;
                    userType.AddMemberName("Command");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 5: // Microsoft.UI.Xaml.Controls.UserControl
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 6: // System.Windows.Input.ICommand
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_6_ICommand;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 7: // GarsaTec.Components.CartButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("GarsaTec.Components.DoubleIconButton"));
                    userType.Activator = Activate_7_CartButton;
                    userType.StaticInitializer = StaticInitializer_7_CartButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 8: // GarsaTec.Components.DoubleIconButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("GarsaTec.Components.IconButton"));
                    userType.StaticInitializer = StaticInitializer_8_DoubleIconButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 9: // GarsaTec.Components.IconButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.StaticInitializer = StaticInitializer_9_IconButton;
                    userType.AddMemberName("Command");
                    userType.AddMemberName("CommandParameter");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 10: // GarsaTec.Components.TitleButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Button"));
                    userType.Activator = Activate_10_TitleButton;
                    userType.StaticInitializer = StaticInitializer_10_TitleButton;
                    userType.AddMemberName("IsActive");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 11: // Microsoft.UI.Xaml.Controls.Button
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 12: // Microsoft.UI.Xaml.Controls.ContentControl
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 13: // GarsaTec.Components.BrowserNextButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("GarsaTec.Components.BrowserIconButton"));
                    userType.Activator = Activate_13_BrowserNextButton;
                    userType.StaticInitializer = StaticInitializer_13_BrowserNextButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 14: // GarsaTec.Components.BrowserIconButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("GarsaTec.Components.IconButton"));
                    userType.StaticInitializer = StaticInitializer_14_BrowserIconButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 15: // GarsaTec.Components.BrowserPrevButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("GarsaTec.Components.BrowserIconButton"));
                    userType.Activator = Activate_15_BrowserPrevButton;
                    userType.StaticInitializer = StaticInitializer_15_BrowserPrevButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 16: // GarsaTec.Components.AppTitleBar
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_16_AppTitleBar;
                    userType.StaticInitializer = StaticInitializer_16_AppTitleBar;
                    userType.AddMemberName("ViewModel");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 17: // GarsaTec.ViewModels.TitleBarViewModel
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    userType.StaticInitializer = StaticInitializer_17_TitleBarViewModel;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 18: // CommunityToolkit.Mvvm.ComponentModel.ObservableObject
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Object"));
                    userType.StaticInitializer = StaticInitializer_18_ObservableObject;
                    xamlType = userType;
                }
                break;
            case 19: // Microsoft.UI.Xaml.Controls.InfoBadge
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_19_InfoBadge;
                    userType.StaticInitializer = StaticInitializer_19_InfoBadge;
                    userType.AddMemberName("IconSource");
                    userType.AddMemberName("TemplateSettings");
                    userType.AddMemberName("Value");
                    xamlType = userType;
                }
                break;
            case 20: // Microsoft.UI.Xaml.Controls.Control
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 21: // Microsoft.UI.Xaml.Controls.IconSource
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 22: // Microsoft.UI.Xaml.Controls.InfoBadgeTemplateSettings
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    userType.StaticInitializer = StaticInitializer_22_InfoBadgeTemplateSettings;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 23: // Microsoft.UI.Xaml.DependencyObject
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 24: // Int32
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 25: // GarsaTec.Components.AppVersionButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_25_AppVersionButton;
                    userType.StaticInitializer = StaticInitializer_25_AppVersionButton;
                    userType.AddMemberName("Command");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 26: // GarsaTec.Components.HandleResizeButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_26_HandleResizeButton;
                    userType.StaticInitializer = StaticInitializer_26_HandleResizeButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 27: // GarsaTec.Components.DownloadProgressGrid
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_27_DownloadProgressGrid;
                    userType.StaticInitializer = StaticInitializer_27_DownloadProgressGrid;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 28: // GarsaTec.Components.BottomBar
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_28_BottomBar;
                    userType.StaticInitializer = StaticInitializer_28_BottomBar;
                    userType.AddMemberName("ViewModel");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 29: // GarsaTec.ViewModels.BottomBarViewModel
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    userType.StaticInitializer = StaticInitializer_29_BottomBarViewModel;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 30: // Microsoft.UI.Xaml.Controls.ProgressRing
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_30_ProgressRing;
                    userType.StaticInitializer = StaticInitializer_30_ProgressRing;
                    userType.AddMemberName("IsActive");
                    userType.AddMemberName("IsIndeterminate");
                    userType.AddMemberName("Maximum");
                    userType.AddMemberName("Minimum");
                    userType.AddMemberName("TemplateSettings");
                    userType.AddMemberName("Value");
                    xamlType = userType;
                }
                break;
            case 31: // Double
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 32: // Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    userType.StaticInitializer = StaticInitializer_32_ProgressRingTemplateSettings;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 33: // GarsaTec.Components.GameExeSelectionDialog
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    userType.StaticInitializer = StaticInitializer_33_GameExeSelectionDialog;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 34: // Microsoft.UI.Xaml.Controls.ContentDialog
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 35: // GarsaTec.Components.ChangeCursorButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Button"));
                    userType.Activator = Activate_35_ChangeCursorButton;
                    userType.StaticInitializer = StaticInitializer_35_ChangeCursorButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 36: // GarsaTec.Components.PressModeButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Button"));
                    userType.Activator = Activate_36_PressModeButton;
                    userType.StaticInitializer = StaticInitializer_36_PressModeButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 37: // GarsaTec.Components.LanguageButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Button"));
                    userType.Activator = Activate_37_LanguageButton;
                    userType.StaticInitializer = StaticInitializer_37_LanguageButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 38: // GarsaTec.Components.LanguageSelectionDialog
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    userType.Activator = Activate_38_LanguageSelectionDialog;
                    userType.StaticInitializer = StaticInitializer_38_LanguageSelectionDialog;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 39: // GarsaTec.Components.Library.Download.DownloadCompleteFlyout
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Flyout"));
                    userType.Activator = Activate_39_DownloadCompleteFlyout;
                    userType.StaticInitializer = StaticInitializer_39_DownloadCompleteFlyout;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 40: // Microsoft.UI.Xaml.Controls.Flyout
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 41: // GarsaTec.Components.Library.Download.DownloadConfirmDialog
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    userType.Activator = Activate_41_DownloadConfirmDialog;
                    userType.StaticInitializer = StaticInitializer_41_DownloadConfirmDialog;
                    userType.AddMemberName("ClosedToken");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 42: // System.Threading.CancellationToken
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("System.ValueType"));
                    userType.StaticInitializer = StaticInitializer_42_CancellationToken;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 43: // System.ValueType
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Object"));
                    userType.StaticInitializer = StaticInitializer_43_ValueType;
                    xamlType = userType;
                }
                break;
            case 44: // GarsaTec.Components.Library.FilterButtons.RightFilterButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("GarsaTec.Components.Library.FilterButtons.FilterButton"));
                    userType.Activator = Activate_44_RightFilterButton;
                    userType.StaticInitializer = StaticInitializer_44_RightFilterButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 45: // GarsaTec.Components.Library.FilterButtons.FilterButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Button"));
                    userType.StaticInitializer = StaticInitializer_45_FilterButton;
                    userType.AddMemberName("IsActive");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 46: // GarsaTec.Components.Library.FilterButtons.LeftFilterButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("GarsaTec.Components.Library.FilterButtons.FilterButton"));
                    userType.Activator = Activate_46_LeftFilterButton;
                    userType.StaticInitializer = StaticInitializer_46_LeftFilterButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 47: // GarsaTec.Components.Library.FilterButtons.BoughtTrialFilterButtonGrid
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_47_BoughtTrialFilterButtonGrid;
                    userType.StaticInitializer = StaticInitializer_47_BoughtTrialFilterButtonGrid;
                    userType.AddMemberName("ViewModel");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 48: // GarsaTec.ViewModels.LibraryFilterBarViewModel
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    userType.StaticInitializer = StaticInitializer_48_LibraryFilterBarViewModel;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 49: // GarsaTec.Components.HomeButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("GarsaTec.Components.IconButton"));
                    userType.Activator = Activate_49_HomeButton;
                    userType.StaticInitializer = StaticInitializer_49_HomeButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 50: // GarsaTec.Components.ReloadButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("GarsaTec.Components.IconButton"));
                    userType.Activator = Activate_50_ReloadButton;
                    userType.StaticInitializer = StaticInitializer_50_ReloadButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 51: // GarsaTec.Components.FilterDisplayButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("GarsaTec.Components.IconButton"));
                    userType.Activator = Activate_51_FilterDisplayButton;
                    userType.StaticInitializer = StaticInitializer_51_FilterDisplayButton;
                    userType.AddMemberName("IsPressed");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 52: // GarsaTec.Components.SearchTextBox
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_52_SearchTextBox;
                    userType.StaticInitializer = StaticInitializer_52_SearchTextBox;
                    userType.AddMemberName("PlaceHolderText");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 53: // String
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 54: // GarsaTec.Components.Library.ViewModeButtons.ViewModeButtonGrid
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_54_ViewModeButtonGrid;
                    userType.StaticInitializer = StaticInitializer_54_ViewModeButtonGrid;
                    userType.AddMemberName("ViewModel");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 55: // GarsaTec.Components.Library.LibraryFilterBar
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_55_LibraryFilterBar;
                    userType.StaticInitializer = StaticInitializer_55_LibraryFilterBar;
                    userType.AddMemberName("ViewModel");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 56: // GarsaTec.Components.Library.ViewModeButtons.GridViewModeButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("GarsaTec.Components.Library.ViewModeButtons.ViewModeButton"));
                    userType.Activator = Activate_56_GridViewModeButton;
                    userType.StaticInitializer = StaticInitializer_56_GridViewModeButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 57: // GarsaTec.Components.Library.ViewModeButtons.ViewModeButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("GarsaTec.Components.IconButton"));
                    userType.StaticInitializer = StaticInitializer_57_ViewModeButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 58: // GarsaTec.Components.Library.ViewModeButtons.MiniViewModeButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("GarsaTec.Components.Library.ViewModeButtons.ViewModeButton"));
                    userType.Activator = Activate_58_MiniViewModeButton;
                    userType.StaticInitializer = StaticInitializer_58_MiniViewModeButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 59: // GarsaTec.Components.Library.ViewModeButtons.ListViewModeButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("GarsaTec.Components.Library.ViewModeButtons.ViewModeButton"));
                    userType.Activator = Activate_59_ListViewModeButton;
                    userType.StaticInitializer = StaticInitializer_59_ListViewModeButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 60: // GarsaTec.Components.PrevButtonWithBorder
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_60_PrevButtonWithBorder;
                    userType.StaticInitializer = StaticInitializer_60_PrevButtonWithBorder;
                    userType.AddMemberName("Command");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 61: // H.NotifyIcon.TaskbarIcon
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.FrameworkElement"));
                    userType.Activator = Activate_61_TaskbarIcon;
                    userType.StaticInitializer = StaticInitializer_61_TaskbarIcon;
                    userType.AddMemberName("ToolTipText");
                    userType.AddMemberName("IconSource");
                    userType.AddMemberName("MenuActivation");
                    userType.AddMemberName("PopupActivation");
                    userType.AddMemberName("TrayIcon");
                    userType.AddMemberName("IsCreated");
                    userType.AddMemberName("IsDisposed");
                    userType.AddMemberName("SupportsCustomToolTips");
                    userType.AddMemberName("NoLeftClickDelay");
                    userType.AddMemberName("DoubleClickCommand");
                    userType.AddMemberName("DoubleClickCommandParameter");
                    userType.AddMemberName("LeftClickCommand");
                    userType.AddMemberName("LeftClickCommandParameter");
                    userType.AddMemberName("RightClickCommand");
                    userType.AddMemberName("RightClickCommandParameter");
                    userType.AddMemberName("MiddleClickCommand");
                    userType.AddMemberName("MiddleClickCommandParameter");
                    userType.AddMemberName("ContextMenuMode");
                    userType.AddMemberName("TrayPopup");
                    userType.AddMemberName("TrayPopupResolved");
                    userType.AddMemberName("PopupPlacement");
                    userType.AddMemberName("PopupOffset");
                    userType.AddMemberName("Id");
                    userType.AddMemberName("CustomName");
                    userType.AddMemberName("Icon");
                    userType.AddMemberName("TrayToolTip");
                    userType.AddMemberName("TrayToolTipResolved");
                    userType.AddMemberName("ParentTaskbarIcon");
                    xamlType = userType;
                }
                break;
            case 62: // Microsoft.UI.Xaml.FrameworkElement
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 63: // Microsoft.UI.Xaml.Media.ImageSource
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 64: // H.NotifyIcon.Core.PopupActivationMode
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_64_PopupActivationMode;
                    userType.AddEnumValue("LeftClick", global::H.NotifyIcon.Core.PopupActivationMode.LeftClick);
                    userType.AddEnumValue("RightClick", global::H.NotifyIcon.Core.PopupActivationMode.RightClick);
                    userType.AddEnumValue("DoubleClick", global::H.NotifyIcon.Core.PopupActivationMode.DoubleClick);
                    userType.AddEnumValue("LeftOrRightClick", global::H.NotifyIcon.Core.PopupActivationMode.LeftOrRightClick);
                    userType.AddEnumValue("LeftOrDoubleClick", global::H.NotifyIcon.Core.PopupActivationMode.LeftOrDoubleClick);
                    userType.AddEnumValue("MiddleClick", global::H.NotifyIcon.Core.PopupActivationMode.MiddleClick);
                    userType.AddEnumValue("All", global::H.NotifyIcon.Core.PopupActivationMode.All);
                    userType.AddEnumValue("None", global::H.NotifyIcon.Core.PopupActivationMode.None);
                    xamlType = userType;
                }
                break;
            case 65: // System.Enum
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("System.ValueType"));
                    userType.StaticInitializer = StaticInitializer_65_Enum;
                    xamlType = userType;
                }
                break;
            case 66: // H.NotifyIcon.Core.TrayIcon
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Object"));
                    userType.StaticInitializer = StaticInitializer_66_TrayIcon;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 67: // H.NotifyIcon.ContextMenuMode
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_67_ContextMenuMode;
                    userType.AddEnumValue("PopupMenu", global::H.NotifyIcon.ContextMenuMode.PopupMenu);
                    userType.AddEnumValue("SecondWindow", global::H.NotifyIcon.ContextMenuMode.SecondWindow);
                    userType.AddEnumValue("ActiveWindow", global::H.NotifyIcon.ContextMenuMode.ActiveWindow);
                    xamlType = userType;
                }
                break;
            case 68: // Microsoft.UI.Xaml.UIElement
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 69: // Microsoft.UI.Xaml.Controls.Primitives.Popup
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 70: // Microsoft.UI.Xaml.Controls.Primitives.PlacementMode
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 71: // Microsoft.UI.Xaml.Thickness
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("System.ValueType"));
                    userType.StaticInitializer = StaticInitializer_71_Thickness;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 72: // Guid
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("System.ValueType"));
                    userType.StaticInitializer = StaticInitializer_72_Guid;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 73: // System.Drawing.Icon
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("System.MarshalByRefObject"));
                    userType.StaticInitializer = StaticInitializer_73_Icon;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 74: // System.MarshalByRefObject
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Object"));
                    userType.StaticInitializer = StaticInitializer_74_MarshalByRefObject;
                    xamlType = userType;
                }
                break;
            case 75: // Microsoft.UI.Xaml.Controls.ToolTip
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 76: // GarsaTec.Components.TrayIconView
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_76_TrayIconView;
                    userType.StaticInitializer = StaticInitializer_76_TrayIconView;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 77: // GarsaTec.Components.PreferenceButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("GarsaTec.Components.IconButton"));
                    userType.Activator = Activate_77_PreferenceButton;
                    userType.StaticInitializer = StaticInitializer_77_PreferenceButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 78: // GarsaTec.Components.UrlBox
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_78_UrlBox;
                    userType.StaticInitializer = StaticInitializer_78_UrlBox;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 79: // GarsaTec.Components.UrlBar
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_79_UrlBar;
                    userType.StaticInitializer = StaticInitializer_79_UrlBar;
                    userType.AddMemberName("ViewModel");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 80: // GarsaTec.ViewModels.UrlBarViewModel
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    userType.StaticInitializer = StaticInitializer_80_UrlBarViewModel;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 81: // Microsoft.UI.Xaml.Controls.WebView2
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.FrameworkElement"));
                    userType.Activator = Activate_81_WebView2;
                    userType.StaticInitializer = StaticInitializer_81_WebView2;
                    userType.AddMemberName("CanGoBack");
                    userType.AddMemberName("CanGoForward");
                    userType.AddMemberName("CoreWebView2");
                    userType.AddMemberName("DefaultBackgroundColor");
                    userType.AddMemberName("Source");
                    xamlType = userType;
                }
                break;
            case 82: // Microsoft.Web.WebView2.Core.CoreWebView2
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Object"));
                    userType.StaticInitializer = StaticInitializer_82_CoreWebView2;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 83: // Windows.UI.Color
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("System.ValueType"));
                    userType.StaticInitializer = StaticInitializer_83_Color;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 84: // System.Uri
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Object"));
                    userType.StaticInitializer = StaticInitializer_84_Uri;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 85: // GarsaTec.DownloadWindow
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    userType.Activator = Activate_85_DownloadWindow;
                    userType.StaticInitializer = StaticInitializer_85_DownloadWindow;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 86: // Microsoft.UI.Xaml.Window
                xamlType = new XamlSystemBaseType(typeName, type);
                break;
            case 87: // GarsaTec.LoginWindow
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    userType.Activator = Activate_87_LoginWindow;
                    userType.StaticInitializer = StaticInitializer_87_LoginWindow;
                    userType.AddMemberName("ViewModel");
                    userType.AddMemberName("HasUpdate");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 88: // GarsaTec.ViewModels.LoginWindowViewModel
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Object"));
                    userType.StaticInitializer = StaticInitializer_88_LoginWindowViewModel;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            case 89: // GarsaTec.MainWindow
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    userType.Activator = Activate_89_MainWindow;
                    userType.StaticInitializer = StaticInitializer_89_MainWindow;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 90: // GarsaTec.UpdateWindow
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    userType.StaticInitializer = StaticInitializer_90_UpdateWindow;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;
            case 91: // Microsoft.UI.Xaml.Controls.TreeViewNode
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, this.GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    userType.Activator = Activate_91_TreeViewNode;
                    userType.StaticInitializer = StaticInitializer_91_TreeViewNode;
                    userType.AddMemberName("Children");
                    userType.AddMemberName("Content");
                    userType.AddMemberName("Depth");
                    userType.AddMemberName("HasChildren");
                    userType.AddMemberName("HasUnrealizedChildren");
                    userType.AddMemberName("IsExpanded");
                    userType.AddMemberName("Parent");
                    userType.SetIsBindable();
                    xamlType = userType;
                }
                break;
            case 92: // System.Collections.Generic.IList<Microsoft.UI.Xaml.Controls.TreeViewNode>
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_92_IList;
                    userType.CollectionAdd = VectorAdd_92_IList;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            }
            return xamlType;
        }
        private global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider> OtherProviders
        {
            get
            {
                if(_otherProviders == null)
                {
                    _otherProviders = new global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider>();
                    global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider otherProvider;
                    otherProvider = new global::Microsoft.UI.Xaml.XamlTypeInfo.XamlControlsXamlMetaDataProvider();
                    _otherProviders.Add(otherProvider);
                }
                return _otherProviders;
            }
        }

        private global::Microsoft.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForName(string typeName)
        {

            global::Microsoft.UI.Xaml.Markup.IXamlType xamlType = null;
            global::Microsoft.UI.Xaml.Markup.IXamlType fallBackxamlType = null;
            foreach (global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider xmp in OtherProviders)
            {
                xamlType = xmp.GetXamlType(typeName);
                if (xamlType != null)
                {
                    if (xamlType.IsConstructible)
                    {
                        return xamlType;
                    }
                    else
                    {
                        fallBackxamlType = xamlType;
                    }
                }
            }
            return fallBackxamlType;
        }
        
        private global::Microsoft.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForType(global::System.Type type)
        {

            global::Microsoft.UI.Xaml.Markup.IXamlType xamlType = null;
            global::Microsoft.UI.Xaml.Markup.IXamlType fallBackxamlType = null;
            foreach (global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider xmp in OtherProviders)
            {
                xamlType = xmp.GetXamlType(type);
                if (xamlType != null)
                {
                    if (xamlType.IsConstructible)
                    {
                        return xamlType;
                    }
                    else
                    {
                        fallBackxamlType = xamlType;
                    }
                }
            }
            return fallBackxamlType;
        }
    
        private object get_0_XamlControlsResources_UseCompactResources(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.XamlControlsResources)instance).UseCompactResources;
        }
        private void set_0_XamlControlsResources_UseCompactResources(object instance, object Value)
        { ((global::Microsoft.UI.Xaml.Controls.XamlControlsResources)instance).UseCompactResources = (bool)Value;
        }
        private object get_1_AccountButton_Command(object instance)
        { return ((global::GarsaTec.Components.AccountButton)instance).Command;
        }
        private void set_1_AccountButton_Command(object instance, object Value)
        { ((global::GarsaTec.Components.AccountButton)instance).Command = (global::System.Windows.Input.ICommand)Value;
        }
        private object get_2_IconButton_Command(object instance)
        { return ((global::GarsaTec.Components.IconButton)instance).Command;
        }
        private void set_2_IconButton_Command(object instance, object Value)
        { ((global::GarsaTec.Components.IconButton)instance).Command = (global::System.Windows.Input.ICommand)Value;
        }
        private object get_3_IconButton_CommandParameter(object instance)
        { return ((global::GarsaTec.Components.IconButton)instance).CommandParameter;
        }
        private object get_4_TitleButton_IsActive(object instance)
        { return ((global::GarsaTec.Components.TitleButton)instance).IsActive;
        }
        private void set_4_TitleButton_IsActive(object instance, object Value)
        { ((global::GarsaTec.Components.TitleButton)instance).IsActive = (bool)Value;
        }
        private object get_5_AppTitleBar_ViewModel(object instance)
        { return ((global::GarsaTec.Components.AppTitleBar)instance).ViewModel;
        }
        private void set_5_AppTitleBar_ViewModel(object instance, object Value)
        { ((global::GarsaTec.Components.AppTitleBar)instance).ViewModel = (global::GarsaTec.ViewModels.TitleBarViewModel)Value;
        }
        private object get_6_InfoBadge_IconSource(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.InfoBadge)instance).IconSource;
        }
        private void set_6_InfoBadge_IconSource(object instance, object Value)
        { ((global::Microsoft.UI.Xaml.Controls.InfoBadge)instance).IconSource = (global::Microsoft.UI.Xaml.Controls.IconSource)Value;
        }
        private object get_7_InfoBadge_TemplateSettings(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.InfoBadge)instance).TemplateSettings;
        }
        private object get_8_InfoBadge_Value(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.InfoBadge)instance).Value;
        }
        private void set_8_InfoBadge_Value(object instance, object Value)
        { ((global::Microsoft.UI.Xaml.Controls.InfoBadge)instance).Value = (int)Value;
        }
        private object get_9_AppVersionButton_Command(object instance)
        { return ((global::GarsaTec.Components.AppVersionButton)instance).Command;
        }
        private void set_9_AppVersionButton_Command(object instance, object Value)
        { ((global::GarsaTec.Components.AppVersionButton)instance).Command = (global::System.Windows.Input.ICommand)Value;
        }
        private object get_10_BottomBar_ViewModel(object instance)
        { return ((global::GarsaTec.Components.BottomBar)instance).ViewModel;
        }
        private void set_10_BottomBar_ViewModel(object instance, object Value)
        { ((global::GarsaTec.Components.BottomBar)instance).ViewModel = (global::GarsaTec.ViewModels.BottomBarViewModel)Value;
        }
        private object get_11_ProgressRing_IsActive(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsActive;
        }
        private void set_11_ProgressRing_IsActive(object instance, object Value)
        { ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsActive = (bool)Value;
        }
        private object get_12_ProgressRing_IsIndeterminate(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsIndeterminate;
        }
        private void set_12_ProgressRing_IsIndeterminate(object instance, object Value)
        { ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsIndeterminate = (bool)Value;
        }
        private object get_13_ProgressRing_Maximum(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Maximum;
        }
        private void set_13_ProgressRing_Maximum(object instance, object Value)
        { ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Maximum = (double)Value;
        }
        private object get_14_ProgressRing_Minimum(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Minimum;
        }
        private void set_14_ProgressRing_Minimum(object instance, object Value)
        { ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Minimum = (double)Value;
        }
        private object get_15_ProgressRing_TemplateSettings(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).TemplateSettings;
        }
        private object get_16_ProgressRing_Value(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Value;
        }
        private void set_16_ProgressRing_Value(object instance, object Value)
        { ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Value = (double)Value;
        }
        private object get_17_DownloadConfirmDialog_ClosedToken(object instance)
        { return ((global::GarsaTec.Components.Library.Download.DownloadConfirmDialog)instance).ClosedToken;
        }
        private object get_18_FilterButton_IsActive(object instance)
        { return ((global::GarsaTec.Components.Library.FilterButtons.FilterButton)instance).IsActive;
        }
        private void set_18_FilterButton_IsActive(object instance, object Value)
        { ((global::GarsaTec.Components.Library.FilterButtons.FilterButton)instance).IsActive = (bool)Value;
        }
        private object get_19_BoughtTrialFilterButtonGrid_ViewModel(object instance)
        { return ((global::GarsaTec.Components.Library.FilterButtons.BoughtTrialFilterButtonGrid)instance).ViewModel;
        }
        private void set_19_BoughtTrialFilterButtonGrid_ViewModel(object instance, object Value)
        { ((global::GarsaTec.Components.Library.FilterButtons.BoughtTrialFilterButtonGrid)instance).ViewModel = (global::GarsaTec.ViewModels.LibraryFilterBarViewModel)Value;
        }
        private object get_20_FilterDisplayButton_IsPressed(object instance)
        { return ((global::GarsaTec.Components.FilterDisplayButton)instance).IsPressed;
        }
        private void set_20_FilterDisplayButton_IsPressed(object instance, object Value)
        { ((global::GarsaTec.Components.FilterDisplayButton)instance).IsPressed = (bool)Value;
        }
        private object get_21_SearchTextBox_PlaceHolderText(object instance)
        { return ((global::GarsaTec.Components.SearchTextBox)instance).PlaceHolderText;
        }
        private void set_21_SearchTextBox_PlaceHolderText(object instance, object Value)
        { ((global::GarsaTec.Components.SearchTextBox)instance).PlaceHolderText = (string)Value;
        }
        private object get_22_ViewModeButtonGrid_ViewModel(object instance)
        { return ((global::GarsaTec.Components.Library.ViewModeButtons.ViewModeButtonGrid)instance).ViewModel;
        }
        private void set_22_ViewModeButtonGrid_ViewModel(object instance, object Value)
        { ((global::GarsaTec.Components.Library.ViewModeButtons.ViewModeButtonGrid)instance).ViewModel = (global::GarsaTec.ViewModels.LibraryFilterBarViewModel)Value;
        }
        private object get_23_LibraryFilterBar_ViewModel(object instance)
        { return ((global::GarsaTec.Components.Library.LibraryFilterBar)instance).ViewModel;
        }
        private void set_23_LibraryFilterBar_ViewModel(object instance, object Value)
        { ((global::GarsaTec.Components.Library.LibraryFilterBar)instance).ViewModel = (global::GarsaTec.ViewModels.LibraryFilterBarViewModel)Value;
        }
        private object get_24_PrevButtonWithBorder_Command(object instance)
        { return ((global::GarsaTec.Components.PrevButtonWithBorder)instance).Command;
        }
        private void set_24_PrevButtonWithBorder_Command(object instance, object Value)
        { ((global::GarsaTec.Components.PrevButtonWithBorder)instance).Command = (global::System.Windows.Input.ICommand)Value;
        }
        private object get_25_TaskbarIcon_ToolTipText(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).ToolTipText;
        }
        private void set_25_TaskbarIcon_ToolTipText(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).ToolTipText = (string)Value;
        }
        private object get_26_TaskbarIcon_IconSource(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).IconSource;
        }
        private void set_26_TaskbarIcon_IconSource(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).IconSource = (global::Microsoft.UI.Xaml.Media.ImageSource)Value;
        }
        private object get_27_TaskbarIcon_MenuActivation(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).MenuActivation;
        }
        private void set_27_TaskbarIcon_MenuActivation(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).MenuActivation = (global::H.NotifyIcon.Core.PopupActivationMode)Value;
        }
        private object get_28_TaskbarIcon_PopupActivation(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).PopupActivation;
        }
        private void set_28_TaskbarIcon_PopupActivation(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).PopupActivation = (global::H.NotifyIcon.Core.PopupActivationMode)Value;
        }
        private object get_29_TaskbarIcon_TrayIcon(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).TrayIcon;
        }
        private object get_30_TaskbarIcon_IsCreated(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).IsCreated;
        }
        private object get_31_TaskbarIcon_IsDisposed(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).IsDisposed;
        }
        private object get_32_TaskbarIcon_SupportsCustomToolTips(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).SupportsCustomToolTips;
        }
        private object get_33_TaskbarIcon_NoLeftClickDelay(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).NoLeftClickDelay;
        }
        private void set_33_TaskbarIcon_NoLeftClickDelay(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).NoLeftClickDelay = (bool)Value;
        }
        private object get_34_TaskbarIcon_DoubleClickCommand(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).DoubleClickCommand;
        }
        private void set_34_TaskbarIcon_DoubleClickCommand(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).DoubleClickCommand = (global::System.Windows.Input.ICommand)Value;
        }
        private object get_35_TaskbarIcon_DoubleClickCommandParameter(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).DoubleClickCommandParameter;
        }
        private void set_35_TaskbarIcon_DoubleClickCommandParameter(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).DoubleClickCommandParameter = (object)Value;
        }
        private object get_36_TaskbarIcon_LeftClickCommand(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).LeftClickCommand;
        }
        private void set_36_TaskbarIcon_LeftClickCommand(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).LeftClickCommand = (global::System.Windows.Input.ICommand)Value;
        }
        private object get_37_TaskbarIcon_LeftClickCommandParameter(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).LeftClickCommandParameter;
        }
        private void set_37_TaskbarIcon_LeftClickCommandParameter(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).LeftClickCommandParameter = (object)Value;
        }
        private object get_38_TaskbarIcon_RightClickCommand(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).RightClickCommand;
        }
        private void set_38_TaskbarIcon_RightClickCommand(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).RightClickCommand = (global::System.Windows.Input.ICommand)Value;
        }
        private object get_39_TaskbarIcon_RightClickCommandParameter(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).RightClickCommandParameter;
        }
        private void set_39_TaskbarIcon_RightClickCommandParameter(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).RightClickCommandParameter = (object)Value;
        }
        private object get_40_TaskbarIcon_MiddleClickCommand(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).MiddleClickCommand;
        }
        private void set_40_TaskbarIcon_MiddleClickCommand(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).MiddleClickCommand = (global::System.Windows.Input.ICommand)Value;
        }
        private object get_41_TaskbarIcon_MiddleClickCommandParameter(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).MiddleClickCommandParameter;
        }
        private void set_41_TaskbarIcon_MiddleClickCommandParameter(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).MiddleClickCommandParameter = (object)Value;
        }
        private object get_42_TaskbarIcon_ContextMenuMode(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).ContextMenuMode;
        }
        private void set_42_TaskbarIcon_ContextMenuMode(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).ContextMenuMode = (global::H.NotifyIcon.ContextMenuMode)Value;
        }
        private object get_43_TaskbarIcon_TrayPopup(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).TrayPopup;
        }
        private void set_43_TaskbarIcon_TrayPopup(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).TrayPopup = (global::Microsoft.UI.Xaml.UIElement)Value;
        }
        private object get_44_TaskbarIcon_TrayPopupResolved(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).TrayPopupResolved;
        }
        private object get_45_TaskbarIcon_PopupPlacement(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).PopupPlacement;
        }
        private void set_45_TaskbarIcon_PopupPlacement(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).PopupPlacement = (global::Microsoft.UI.Xaml.Controls.Primitives.PlacementMode)Value;
        }
        private object get_46_TaskbarIcon_PopupOffset(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).PopupOffset;
        }
        private void set_46_TaskbarIcon_PopupOffset(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).PopupOffset = (global::Microsoft.UI.Xaml.Thickness)Value;
        }
        private object get_47_TaskbarIcon_Id(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).Id;
        }
        private void set_47_TaskbarIcon_Id(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).Id = (global::System.Guid)Value;
        }
        private object get_48_TaskbarIcon_CustomName(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).CustomName;
        }
        private void set_48_TaskbarIcon_CustomName(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).CustomName = (string)Value;
        }
        private object get_49_TaskbarIcon_Icon(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).Icon;
        }
        private void set_49_TaskbarIcon_Icon(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).Icon = (global::System.Drawing.Icon)Value;
        }
        private object get_50_TaskbarIcon_TrayToolTip(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).TrayToolTip;
        }
        private void set_50_TaskbarIcon_TrayToolTip(object instance, object Value)
        { ((global::H.NotifyIcon.TaskbarIcon)instance).TrayToolTip = (global::Microsoft.UI.Xaml.UIElement)Value;
        }
        private object get_51_TaskbarIcon_TrayToolTipResolved(object instance)
        { return ((global::H.NotifyIcon.TaskbarIcon)instance).TrayToolTipResolved;
        }
        private object get_52_TaskbarIcon_ParentTaskbarIcon(object instance)
        { return global::H.NotifyIcon.TaskbarIcon.GetParentTaskbarIcon((global::Microsoft.UI.Xaml.DependencyObject)instance);
        }
        private void set_52_TaskbarIcon_ParentTaskbarIcon(object instance, object Value)
        { global::H.NotifyIcon.TaskbarIcon.SetParentTaskbarIcon((global::Microsoft.UI.Xaml.DependencyObject)instance, (global::H.NotifyIcon.TaskbarIcon)Value);
        }
        private object get_53_UrlBar_ViewModel(object instance)
        { return ((global::GarsaTec.Components.UrlBar)instance).ViewModel;
        }
        private void set_53_UrlBar_ViewModel(object instance, object Value)
        { ((global::GarsaTec.Components.UrlBar)instance).ViewModel = (global::GarsaTec.ViewModels.UrlBarViewModel)Value;
        }
        private object get_54_WebView2_CanGoBack(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.WebView2)instance).CanGoBack;
        }
        private void set_54_WebView2_CanGoBack(object instance, object Value)
        { ((global::Microsoft.UI.Xaml.Controls.WebView2)instance).CanGoBack = (bool)Value;
        }
        private object get_55_WebView2_CanGoForward(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.WebView2)instance).CanGoForward;
        }
        private void set_55_WebView2_CanGoForward(object instance, object Value)
        { ((global::Microsoft.UI.Xaml.Controls.WebView2)instance).CanGoForward = (bool)Value;
        }
        private object get_56_WebView2_CoreWebView2(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.WebView2)instance).CoreWebView2;
        }
        private object get_57_WebView2_DefaultBackgroundColor(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.WebView2)instance).DefaultBackgroundColor;
        }
        private void set_57_WebView2_DefaultBackgroundColor(object instance, object Value)
        { ((global::Microsoft.UI.Xaml.Controls.WebView2)instance).DefaultBackgroundColor = (global::Windows.UI.Color)Value;
        }
        private object get_58_WebView2_Source(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.WebView2)instance).Source;
        }
        private void set_58_WebView2_Source(object instance, object Value)
        { ((global::Microsoft.UI.Xaml.Controls.WebView2)instance).Source = (global::System.Uri)Value;
        }
        private object get_59_LoginWindow_ViewModel(object instance)
        { return ((global::GarsaTec.LoginWindow)instance).ViewModel;
        }
        private object get_60_LoginWindow_HasUpdate(object instance)
        { return ((global::GarsaTec.LoginWindow)instance).HasUpdate;
        }
        private void set_60_LoginWindow_HasUpdate(object instance, object Value)
        { ((global::GarsaTec.LoginWindow)instance).HasUpdate = (bool)Value;
        }
        private object get_61_TreeViewNode_Children(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).Children;
        }
        private object get_62_TreeViewNode_Content(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).Content;
        }
        private void set_62_TreeViewNode_Content(object instance, object Value)
        { ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).Content = (object)Value;
        }
        private object get_63_TreeViewNode_Depth(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).Depth;
        }
        private object get_64_TreeViewNode_HasChildren(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).HasChildren;
        }
        private object get_65_TreeViewNode_HasUnrealizedChildren(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).HasUnrealizedChildren;
        }
        private void set_65_TreeViewNode_HasUnrealizedChildren(object instance, object Value)
        { ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).HasUnrealizedChildren = (bool)Value;
        }
        private object get_66_TreeViewNode_IsExpanded(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).IsExpanded;
        }
        private void set_66_TreeViewNode_IsExpanded(object instance, object Value)
        { ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).IsExpanded = (bool)Value;
        }
        private object get_67_TreeViewNode_Parent(object instance)
        { return ((global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance).Parent;
        }
        private global::Microsoft.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
        {
            XamlMember xamlMember = null;
            switch (longMemberName)
            {
                case "Microsoft.UI.Xaml.Controls.XamlControlsResources.UseCompactResources":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.XamlControlsResources");
                    xamlMember = new XamlMember(this, "UseCompactResources", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_0_XamlControlsResources_UseCompactResources;
                    xamlMember.Setter = set_0_XamlControlsResources_UseCompactResources;
                    }
                    break;
            

                case "GarsaTec.Components.AccountButton.Command":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.AccountButton");
                    xamlMember = new XamlMember(this, "Command", "System.Windows.Input.ICommand");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_1_AccountButton_Command;
                    xamlMember.Setter = set_1_AccountButton_Command;
                    }
                    break;
            

                case "GarsaTec.Components.IconButton.Command":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.IconButton");
                    xamlMember = new XamlMember(this, "Command", "System.Windows.Input.ICommand");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_2_IconButton_Command;
                    xamlMember.Setter = set_2_IconButton_Command;
                    }
                    break;
            

                case "GarsaTec.Components.IconButton.CommandParameter":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.IconButton");
                    xamlMember = new XamlMember(this, "CommandParameter", "Object");
                    xamlMember.Getter = get_3_IconButton_CommandParameter;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            

                case "GarsaTec.Components.TitleButton.IsActive":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.TitleButton");
                    xamlMember = new XamlMember(this, "IsActive", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_4_TitleButton_IsActive;
                    xamlMember.Setter = set_4_TitleButton_IsActive;
                    }
                    break;
            

                case "GarsaTec.Components.AppTitleBar.ViewModel":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.AppTitleBar");
                    xamlMember = new XamlMember(this, "ViewModel", "GarsaTec.ViewModels.TitleBarViewModel");
                    xamlMember.Getter = get_5_AppTitleBar_ViewModel;
                    xamlMember.Setter = set_5_AppTitleBar_ViewModel;
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.InfoBadge.IconSource":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBadge");
                    xamlMember = new XamlMember(this, "IconSource", "Microsoft.UI.Xaml.Controls.IconSource");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_6_InfoBadge_IconSource;
                    xamlMember.Setter = set_6_InfoBadge_IconSource;
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.InfoBadge.TemplateSettings":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBadge");
                    xamlMember = new XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.InfoBadgeTemplateSettings");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_7_InfoBadge_TemplateSettings;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.InfoBadge.Value":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBadge");
                    xamlMember = new XamlMember(this, "Value", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_8_InfoBadge_Value;
                    xamlMember.Setter = set_8_InfoBadge_Value;
                    }
                    break;
            

                case "GarsaTec.Components.AppVersionButton.Command":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.AppVersionButton");
                    xamlMember = new XamlMember(this, "Command", "System.Windows.Input.ICommand");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_9_AppVersionButton_Command;
                    xamlMember.Setter = set_9_AppVersionButton_Command;
                    }
                    break;
            

                case "GarsaTec.Components.BottomBar.ViewModel":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.BottomBar");
                    xamlMember = new XamlMember(this, "ViewModel", "GarsaTec.ViewModels.BottomBarViewModel");
                    xamlMember.Getter = get_10_BottomBar_ViewModel;
                    xamlMember.Setter = set_10_BottomBar_ViewModel;
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.ProgressRing.IsActive":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                    xamlMember = new XamlMember(this, "IsActive", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_11_ProgressRing_IsActive;
                    xamlMember.Setter = set_11_ProgressRing_IsActive;
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.ProgressRing.IsIndeterminate":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                    xamlMember = new XamlMember(this, "IsIndeterminate", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_12_ProgressRing_IsIndeterminate;
                    xamlMember.Setter = set_12_ProgressRing_IsIndeterminate;
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.ProgressRing.Maximum":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                    xamlMember = new XamlMember(this, "Maximum", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_13_ProgressRing_Maximum;
                    xamlMember.Setter = set_13_ProgressRing_Maximum;
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.ProgressRing.Minimum":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                    xamlMember = new XamlMember(this, "Minimum", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_14_ProgressRing_Minimum;
                    xamlMember.Setter = set_14_ProgressRing_Minimum;
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.ProgressRing.TemplateSettings":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                    xamlMember = new XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings");
                    xamlMember.Getter = get_15_ProgressRing_TemplateSettings;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.ProgressRing.Value":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");
                    xamlMember = new XamlMember(this, "Value", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_16_ProgressRing_Value;
                    xamlMember.Setter = set_16_ProgressRing_Value;
                    }
                    break;
            

                case "GarsaTec.Components.Library.Download.DownloadConfirmDialog.ClosedToken":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.Library.Download.DownloadConfirmDialog");
                    xamlMember = new XamlMember(this, "ClosedToken", "System.Threading.CancellationToken");
                    xamlMember.Getter = get_17_DownloadConfirmDialog_ClosedToken;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            

                case "GarsaTec.Components.Library.FilterButtons.FilterButton.IsActive":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.Library.FilterButtons.FilterButton");
                    xamlMember = new XamlMember(this, "IsActive", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_18_FilterButton_IsActive;
                    xamlMember.Setter = set_18_FilterButton_IsActive;
                    }
                    break;
            

                case "GarsaTec.Components.Library.FilterButtons.BoughtTrialFilterButtonGrid.ViewModel":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.Library.FilterButtons.BoughtTrialFilterButtonGrid");
                    xamlMember = new XamlMember(this, "ViewModel", "GarsaTec.ViewModels.LibraryFilterBarViewModel");
                    xamlMember.Getter = get_19_BoughtTrialFilterButtonGrid_ViewModel;
                    xamlMember.Setter = set_19_BoughtTrialFilterButtonGrid_ViewModel;
                    }
                    break;
            

                case "GarsaTec.Components.FilterDisplayButton.IsPressed":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.FilterDisplayButton");
                    xamlMember = new XamlMember(this, "IsPressed", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_20_FilterDisplayButton_IsPressed;
                    xamlMember.Setter = set_20_FilterDisplayButton_IsPressed;
                    }
                    break;
            

                case "GarsaTec.Components.SearchTextBox.PlaceHolderText":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.SearchTextBox");
                    xamlMember = new XamlMember(this, "PlaceHolderText", "String");
                    xamlMember.Getter = get_21_SearchTextBox_PlaceHolderText;
                    xamlMember.Setter = set_21_SearchTextBox_PlaceHolderText;
                    }
                    break;
            

                case "GarsaTec.Components.Library.ViewModeButtons.ViewModeButtonGrid.ViewModel":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.Library.ViewModeButtons.ViewModeButtonGrid");
                    xamlMember = new XamlMember(this, "ViewModel", "GarsaTec.ViewModels.LibraryFilterBarViewModel");
                    xamlMember.Getter = get_22_ViewModeButtonGrid_ViewModel;
                    xamlMember.Setter = set_22_ViewModeButtonGrid_ViewModel;
                    }
                    break;
            

                case "GarsaTec.Components.Library.LibraryFilterBar.ViewModel":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.Library.LibraryFilterBar");
                    xamlMember = new XamlMember(this, "ViewModel", "GarsaTec.ViewModels.LibraryFilterBarViewModel");
                    xamlMember.Getter = get_23_LibraryFilterBar_ViewModel;
                    xamlMember.Setter = set_23_LibraryFilterBar_ViewModel;
                    }
                    break;
            

                case "GarsaTec.Components.PrevButtonWithBorder.Command":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.PrevButtonWithBorder");
                    xamlMember = new XamlMember(this, "Command", "System.Windows.Input.ICommand");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_24_PrevButtonWithBorder_Command;
                    xamlMember.Setter = set_24_PrevButtonWithBorder_Command;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.ToolTipText":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "ToolTipText", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_25_TaskbarIcon_ToolTipText;
                    xamlMember.Setter = set_25_TaskbarIcon_ToolTipText;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.IconSource":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "IconSource", "Microsoft.UI.Xaml.Media.ImageSource");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_26_TaskbarIcon_IconSource;
                    xamlMember.Setter = set_26_TaskbarIcon_IconSource;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.MenuActivation":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "MenuActivation", "H.NotifyIcon.Core.PopupActivationMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_27_TaskbarIcon_MenuActivation;
                    xamlMember.Setter = set_27_TaskbarIcon_MenuActivation;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.PopupActivation":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "PopupActivation", "H.NotifyIcon.Core.PopupActivationMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_28_TaskbarIcon_PopupActivation;
                    xamlMember.Setter = set_28_TaskbarIcon_PopupActivation;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.TrayIcon":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "TrayIcon", "H.NotifyIcon.Core.TrayIcon");
                    xamlMember.Getter = get_29_TaskbarIcon_TrayIcon;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.IsCreated":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "IsCreated", "Boolean");
                    xamlMember.Getter = get_30_TaskbarIcon_IsCreated;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.IsDisposed":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "IsDisposed", "Boolean");
                    xamlMember.Getter = get_31_TaskbarIcon_IsDisposed;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.SupportsCustomToolTips":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "SupportsCustomToolTips", "Boolean");
                    xamlMember.Getter = get_32_TaskbarIcon_SupportsCustomToolTips;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.NoLeftClickDelay":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "NoLeftClickDelay", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_33_TaskbarIcon_NoLeftClickDelay;
                    xamlMember.Setter = set_33_TaskbarIcon_NoLeftClickDelay;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.DoubleClickCommand":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "DoubleClickCommand", "System.Windows.Input.ICommand");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_34_TaskbarIcon_DoubleClickCommand;
                    xamlMember.Setter = set_34_TaskbarIcon_DoubleClickCommand;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.DoubleClickCommandParameter":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "DoubleClickCommandParameter", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_35_TaskbarIcon_DoubleClickCommandParameter;
                    xamlMember.Setter = set_35_TaskbarIcon_DoubleClickCommandParameter;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.LeftClickCommand":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "LeftClickCommand", "System.Windows.Input.ICommand");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_36_TaskbarIcon_LeftClickCommand;
                    xamlMember.Setter = set_36_TaskbarIcon_LeftClickCommand;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.LeftClickCommandParameter":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "LeftClickCommandParameter", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_37_TaskbarIcon_LeftClickCommandParameter;
                    xamlMember.Setter = set_37_TaskbarIcon_LeftClickCommandParameter;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.RightClickCommand":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "RightClickCommand", "System.Windows.Input.ICommand");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_38_TaskbarIcon_RightClickCommand;
                    xamlMember.Setter = set_38_TaskbarIcon_RightClickCommand;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.RightClickCommandParameter":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "RightClickCommandParameter", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_39_TaskbarIcon_RightClickCommandParameter;
                    xamlMember.Setter = set_39_TaskbarIcon_RightClickCommandParameter;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.MiddleClickCommand":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "MiddleClickCommand", "System.Windows.Input.ICommand");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_40_TaskbarIcon_MiddleClickCommand;
                    xamlMember.Setter = set_40_TaskbarIcon_MiddleClickCommand;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.MiddleClickCommandParameter":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "MiddleClickCommandParameter", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_41_TaskbarIcon_MiddleClickCommandParameter;
                    xamlMember.Setter = set_41_TaskbarIcon_MiddleClickCommandParameter;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.ContextMenuMode":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "ContextMenuMode", "H.NotifyIcon.ContextMenuMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_42_TaskbarIcon_ContextMenuMode;
                    xamlMember.Setter = set_42_TaskbarIcon_ContextMenuMode;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.TrayPopup":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "TrayPopup", "Microsoft.UI.Xaml.UIElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_43_TaskbarIcon_TrayPopup;
                    xamlMember.Setter = set_43_TaskbarIcon_TrayPopup;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.TrayPopupResolved":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "TrayPopupResolved", "Microsoft.UI.Xaml.Controls.Primitives.Popup");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_44_TaskbarIcon_TrayPopupResolved;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.PopupPlacement":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "PopupPlacement", "Microsoft.UI.Xaml.Controls.Primitives.PlacementMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_45_TaskbarIcon_PopupPlacement;
                    xamlMember.Setter = set_45_TaskbarIcon_PopupPlacement;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.PopupOffset":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "PopupOffset", "Microsoft.UI.Xaml.Thickness");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_46_TaskbarIcon_PopupOffset;
                    xamlMember.Setter = set_46_TaskbarIcon_PopupOffset;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.Id":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "Id", "Guid");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_47_TaskbarIcon_Id;
                    xamlMember.Setter = set_47_TaskbarIcon_Id;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.CustomName":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "CustomName", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_48_TaskbarIcon_CustomName;
                    xamlMember.Setter = set_48_TaskbarIcon_CustomName;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.Icon":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "Icon", "System.Drawing.Icon");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_49_TaskbarIcon_Icon;
                    xamlMember.Setter = set_49_TaskbarIcon_Icon;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.TrayToolTip":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "TrayToolTip", "Microsoft.UI.Xaml.UIElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_50_TaskbarIcon_TrayToolTip;
                    xamlMember.Setter = set_50_TaskbarIcon_TrayToolTip;
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.TrayToolTipResolved":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "TrayToolTipResolved", "Microsoft.UI.Xaml.Controls.ToolTip");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_51_TaskbarIcon_TrayToolTipResolved;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            

                case "H.NotifyIcon.TaskbarIcon.ParentTaskbarIcon":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("H.NotifyIcon.TaskbarIcon");
                    xamlMember = new XamlMember(this, "ParentTaskbarIcon", "H.NotifyIcon.TaskbarIcon");
                    xamlMember.SetTargetTypeName("Microsoft.UI.Xaml.DependencyObject");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = get_52_TaskbarIcon_ParentTaskbarIcon;
                    xamlMember.Setter = set_52_TaskbarIcon_ParentTaskbarIcon;
                    }
                    break;
            

                case "GarsaTec.Components.UrlBar.ViewModel":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.Components.UrlBar");
                    xamlMember = new XamlMember(this, "ViewModel", "GarsaTec.ViewModels.UrlBarViewModel");
                    xamlMember.Getter = get_53_UrlBar_ViewModel;
                    xamlMember.Setter = set_53_UrlBar_ViewModel;
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.WebView2.CanGoBack":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.WebView2");
                    xamlMember = new XamlMember(this, "CanGoBack", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_54_WebView2_CanGoBack;
                    xamlMember.Setter = set_54_WebView2_CanGoBack;
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.WebView2.CanGoForward":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.WebView2");
                    xamlMember = new XamlMember(this, "CanGoForward", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_55_WebView2_CanGoForward;
                    xamlMember.Setter = set_55_WebView2_CanGoForward;
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.WebView2.CoreWebView2":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.WebView2");
                    xamlMember = new XamlMember(this, "CoreWebView2", "Microsoft.Web.WebView2.Core.CoreWebView2");
                    xamlMember.Getter = get_56_WebView2_CoreWebView2;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.WebView2.DefaultBackgroundColor":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.WebView2");
                    xamlMember = new XamlMember(this, "DefaultBackgroundColor", "Windows.UI.Color");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_57_WebView2_DefaultBackgroundColor;
                    xamlMember.Setter = set_57_WebView2_DefaultBackgroundColor;
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.WebView2.Source":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.WebView2");
                    xamlMember = new XamlMember(this, "Source", "System.Uri");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_58_WebView2_Source;
                    xamlMember.Setter = set_58_WebView2_Source;
                    }
                    break;
            

                case "GarsaTec.LoginWindow.ViewModel":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.LoginWindow");
                    xamlMember = new XamlMember(this, "ViewModel", "GarsaTec.ViewModels.LoginWindowViewModel");
                    xamlMember.Getter = get_59_LoginWindow_ViewModel;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            

                case "GarsaTec.LoginWindow.HasUpdate":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("GarsaTec.LoginWindow");
                    xamlMember = new XamlMember(this, "HasUpdate", "Boolean");
                    xamlMember.Getter = get_60_LoginWindow_HasUpdate;
                    xamlMember.Setter = set_60_LoginWindow_HasUpdate;
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.TreeViewNode.Children":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember = new XamlMember(this, "Children", "System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.TreeViewNode>");
                    xamlMember.Getter = get_61_TreeViewNode_Children;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.TreeViewNode.Content":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember = new XamlMember(this, "Content", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_62_TreeViewNode_Content;
                    xamlMember.Setter = set_62_TreeViewNode_Content;
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.TreeViewNode.Depth":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember = new XamlMember(this, "Depth", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_63_TreeViewNode_Depth;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.TreeViewNode.HasChildren":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember = new XamlMember(this, "HasChildren", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_64_TreeViewNode_HasChildren;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.TreeViewNode.HasUnrealizedChildren":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember = new XamlMember(this, "HasUnrealizedChildren", "Boolean");
                    xamlMember.Getter = get_65_TreeViewNode_HasUnrealizedChildren;
                    xamlMember.Setter = set_65_TreeViewNode_HasUnrealizedChildren;
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.TreeViewNode.IsExpanded":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember = new XamlMember(this, "IsExpanded", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_66_TreeViewNode_IsExpanded;
                    xamlMember.Setter = set_66_TreeViewNode_IsExpanded;
                    }
                    break;
            

                case "Microsoft.UI.Xaml.Controls.TreeViewNode.Parent":
                {
                    XamlUserType xamlUserType = (XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember = new XamlMember(this, "Parent", "Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember.Getter = get_67_TreeViewNode_Parent;
                    xamlMember.SetIsReadOnly();
                    }
                    break;
            }
            return xamlMember;
        }

        private global::System.Collections.Generic.Dictionary<string, global::Microsoft.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByName = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.UI.Xaml.Markup.IXamlType>();
        private global::System.Collections.Generic.Dictionary<global::System.Type, global::Microsoft.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByType = new global::System.Collections.Generic.Dictionary<global::System.Type, global::Microsoft.UI.Xaml.Markup.IXamlType>();
        private global::System.Collections.Generic.Dictionary<string, global::Microsoft.UI.Xaml.Markup.IXamlMember> _xamlMembers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.UI.Xaml.Markup.IXamlMember>();
    }
}

#pragma warning restore 1591
