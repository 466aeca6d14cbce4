/*
 * Describes how each kind of WebView2 window is configured and how it handles navigation, as one
 * immutable record of flags per kind. For starts from a shared baseline in Common and overrides a
 * few flags with a with-expression. Update and Download share one profile, and any other kind
 * throws ArgumentOutOfRangeException. Dev tools depend only on the debug flag, and the
 * one-argument overload always passes false. UserAgentSuffix is rebuilt from the version service
 * on every read.
 */
namespace GarsaTec.Services.WebView
{
    /// <summary>
    /// 個別のもの。
    /// 複数の(first/second)ではない。
    /// 他のアプリ種類追加の時に破壊的変更になる。
    /// </summary>
    public sealed record WebViewProfile
    {
        /// <summary>
        /// ポリシーで扱うアプリの種類です。
        /// 参照を処理するときにどのアプリからの参照かで変える場面がある
        /// </summary>
        public required WebViewKind Kind { get; init; }

        /// <summary>
        /// WebView2のビルトインエラーを使うかどうか
        /// </summary>
        public required bool IsBuiltInErrorPageEnabled { get; init; }

        /// <summary>
        /// WebView2のコンテキストメニューを使うかどうか
        /// </summary>
        public required bool AreDefaultContextMenusEnabled { get; init; }

        /// <summary>
        /// ブラウザアクセラレータキーを使用できるかどうか
        /// </summary>
        public required bool AreBrowserAcceleratorKeysEnabled { get; init; }

        /// <summary>
        /// 開発者ツールを使用できるかどうか
        /// デバッグにしか使わない
        /// </summary>
        public required bool AreDevToolsEnabled { get; init; }

        /// <summary>
        /// DLsite内を大道するかどうか
        /// </summary>
        public required bool AllowsEvnelinInApp { get; init; }

        /// <summary>
        /// 外部ログインが動くかどうか
        /// </summary>
        public required bool AllowsExternalLoginInApp { get; init; }

        /// <summary>
        /// InnerHTML関係
        /// ログイン画面ではやらない
        /// </summary>
        public required bool MapsInnerHtml { get; init; }

        /// <summary>
        /// 開きなおすか
        /// </summary>
        public required bool RoutesInWindow { get; init; }

        /// <summary>
        /// WebViewのダウンロードはキャンセル扱い
        /// </summary>
        public required bool CancelsWebViewDownloads { get; init; }

        /// <summary>
        /// 許可要求を断る
        /// </summary>
        public required bool DeniesPermissionRequests { get; init; }
    }

    /// <summary>
    /// WebView2のポリシーを定義します。
    /// 複数アプリで共通することではなく、違いを示す
    /// </summary>
    public static class WebViewPolicy
    {
        /// <summary>
        /// UserAgentの後半
        /// Old, Newどちらも同じでないとDLsite内のリンク先に飛ばないことがあるため、固定としている
        /// </summary>
        public static string UserAgentSuffix => "EvneLinNest/" + AppSettings.VersionService.Get();

        /// <summary>
        /// アプリ種類ごとの設定を定数で返す
        /// </summary>
        public static WebViewProfile For(WebViewKind kind) => For(kind, false);

        /// <summary>
        /// アプリ種類ごとの設定を定数で返す
        /// </summary>
        public static WebViewProfile For(WebViewKind kind, bool isDebugBuild)
           => kind switch
           {
               WebViewKind.Main => Common(kind, isDebugBuild) with
               {
                   AllowsEvnelinInApp = true,
                   MapsInnerHtml = true,
                   RoutesInWindow = true,
               },

               WebViewKind.Login => Common(kind, isDebugBuild) with
               {
                   AllowsEvnelinInApp = true,
                   AllowsExternalLoginInApp = true,
                   MapsInnerHtml = false,
                   RoutesInWindow = false,
               },

               WebViewKind.Update or WebViewKind.Download => Common(kind, isDebugBuild) with
               {
                   AllowsEvnelinInApp = false,
                   MapsInnerHtml = true,
                   RoutesInWindow = false,
               },

               _ => throw new ArgumentOutOfRangeException(nameof(kind), kind, null),
           };

        /// <summary>
        /// 共通して処理するもの
        /// </summary>
        private static WebViewProfile Common(WebViewKind kind, bool isDebugBuild)
        {
            // Baseline for every kind: the built-in error page, context menus, accelerator keys,
            // in-app navigation, external login, InnerHTML mapping and in-window routing are all
            // off. WebView downloads are cancelled and permission requests are denied.
            return new()
            {
                Kind = kind,
                IsBuiltInErrorPageEnabled = false,
                AreDefaultContextMenusEnabled = false,
                AreBrowserAcceleratorKeysEnabled = false,
                AreDevToolsEnabled = isDebugBuild,
                AllowsEvnelinInApp = false,
                AllowsExternalLoginInApp = false,
                MapsInnerHtml = false,
                RoutesInWindow = false,
                CancelsWebViewDownloads = true,
                DeniesPermissionRequests = true,
            };
        }

        /// <summary>
        /// Always false when useVite is true. Otherwise it is true for Main, Update and Download
        /// and false for Login. The debug flag does not matter here because For(kind) passes false.
        /// </summary>
        public static bool ShouldMapInnerHtml(WebViewKind kind, bool useVite) => !useVite && For(kind).MapsInnerHtml;

        /// <summary>
        /// Built once when the type initializes and contains every declared enum value. Passing
        /// each one to For throws for any value that the switch does not handle.
        /// </summary>
        public static IReadOnlyList<WebViewKind> AllKinds { get; } = Enum.GetValues<WebViewKind>();
    }
}
