/*
 * Validates and normalizes Windows folder paths from the WebView bridge before they are moved,
 * opened or deleted. TryNormalize is the common gate: it rejects blank, UNC, not fully qualified
 * and colon-bearing paths, resolves the rest with Path.GetFullPath and trims trailing backslashes.
 * IsAllowed and TryResolveDeletableFolder normalize both the candidate and every configured path
 * this same way, then compare case-insensitively. Configured entries that fail normalization are
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GarsaTec.Utilities;

/// <summary>
///     Webviewブリッジの移動・フォルダを開く等でフォルダパスに対して危険な操作を防ぐヘルパー。
///     許可するルートディレクトリ配下または指定されたパスのみを許可し、
///     UNC パスや ':' を含む (代替データストリーム等の) パスを拒否する。
///     純粋ロジックである
/// </summary>
public static class BridgePathGuard
{
    /// <summary>ユーザーが選んだフォルダパスが空でないか</summary>
    public static bool IsPickedPathUsable(string pickedPath)
    {
        return !string.IsNullOrEmpty(pickedPath);
    }

    /// <summary>
    ///     パスを正規化して、不正なパス（不正な文字）でないかの確認<br></br>
    ///     正規化とは、完全修飾パスを絶対パスに解決し、末尾の区切り文字を取り除くこと
    /// </summary>
    public static bool TryNormalize(string path, out string fullPath)
    {
        fullPath = "";
        if (string.IsNullOrWhiteSpace(path)) return false;
        // Forward slashes are converted first, so "//server/share" is also caught by the UNC check
        // below.
        var normalized = path.Replace('/', '\\');
        if (normalized.StartsWith(@"\\", StringComparison.Ordinal)) return false;
        if (!Path.IsPathFullyQualified(normalized)) return false;
        // The search starts at index 2 to skip the drive colon in "C:\"; any later colon, as in
        // "C:\a\file:stream", rejects the path.
        if (normalized.IndexOf(':', 2) >= 0) return false;
        try
        {
            var resolved = Path.GetFullPath(normalized);
            // The resolved form is checked for a UNC prefix again before it is accepted.
            if (resolved.StartsWith(@"\\", StringComparison.Ordinal)) return false;
            fullPath = TrimEndSeparator(resolved);
            return true;
        }
        catch (Exception ex) when (ex is ArgumentException or NotSupportedException or PathTooLongException)
        {
            return false;
        }
    }

    /// <summary>パスが許可ルートの配下（allowRootItself ならルート自身も）か、exactPaths のいずれかと一致するか</summary>
    public static bool IsAllowed(string path, IEnumerable<string> rootDirectories, IEnumerable<string> exactPaths,
        bool allowRootItself)
    {
        if (!TryNormalize(path, out var full)) return false;
        foreach (var root in rootDirectories)
        {
            if (!TryNormalize(root, out var normalizedRoot))
                continue;
            if (allowRootItself && string.Equals(full, normalizedRoot, StringComparison.OrdinalIgnoreCase))
                return true;
            // Matching on root plus separator, with a strictly longer path, keeps "C:\data" from
            // matching "C:\database"; the root itself passes only through allowRootItself above.
            var withSeparator = normalizedRoot.EndsWith('\\') ? normalizedRoot : normalizedRoot + '\\';
            if (full.Length > withSeparator.Length &&
                full.StartsWith(withSeparator, StringComparison.OrdinalIgnoreCase))
                return true;
        }

        foreach (var exact in exactPaths)
            if (TryNormalize(exact, out var normalizedExact) &&
                string.Equals(full, normalizedExact, StringComparison.OrdinalIgnoreCase))
                return true;

        return false;
    }

    /// <summary>
    ///     登録済みのフォルダパスを削除対象として確定する<br></br>
    ///     正規化した上で、ドライブルート、保護ディレクトリ自身またはその上位フォルダとなるパスを弾く
    /// </summary>
    public static bool TryResolveDeletableFolder(string registeredPath,
        IEnumerable<string> protectedDirectories, out string fullPath)
    {
        fullPath = "";
        if (!TryNormalize(registeredPath, out var normalized)) return false;
        var root = Path.GetPathRoot(normalized);
        // A drive root such as "C:\" is refused because its length equals that of its root.
        if (root != null && normalized.Length <= root.Length) return false;
        foreach (var directory in protectedDirectories)
        {
            if (!TryNormalize(directory, out var protectedPath)) continue;
            var prefix = normalized.EndsWith('\\') ? normalized : normalized + '\\';
            // Refuses a path equal to a protected folder or above one: registering "C:\Users"
            // fails when a protected folder lies under it.
            if (string.Equals(normalized, protectedPath, StringComparison.OrdinalIgnoreCase) ||
                protectedPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                return false;
        }

        fullPath = normalized;
        return true;
    }

    private static string TrimEndSeparator(string fullPath)
    {
        var root = Path.GetPathRoot(fullPath);
        // A root such as "C:\" keeps its backslash, while "C:\a\" becomes "C:\a".
        return root != null && fullPath.Length <= root.Length ? fullPath : fullPath.TrimEnd('\\');
    }
}
