namespace GarsaTec.Utilities;

/// <summary>
///     ビルド/配信切替の解決ポリシー。
///     Vite 開発サーバーを使うかは DEBUG ビルドに限って設定に従い、
///     配信（RELEASE）ビルドでは設定を無視して常に false を返す。
/// </summary>
internal static class BuildConfigPolicy
{
    /// <summary>DEBUG ビルドかどうか</summary>
    public const bool IsDebugBuild =
#if DEBUG
        true;
#else
        false;
#endif

    /// <summary>
    /// Vite を使うかを解決する。
    /// </summary>
    /// <param name="configured">設定の値</param>
    /// <param name="isDebugBuild">Debug ビルドかどうか</param>
    public static bool ResolveUseVite(bool configured, bool isDebugBuild)
    {
        return isDebugBuild && configured;
    }
}
