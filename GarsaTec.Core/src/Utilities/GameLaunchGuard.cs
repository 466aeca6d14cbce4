/*
 * Checks what the library page asks to launch. An exe path must resolve inside the work's folder,
 * be an existing .exe, and be reached without passing through a reparse point. A profile GUID must
 * be well-formed and among the known ones. Rejection is reported by returning false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

namespace GarsaTec.Utilities;

/// <summary>
/// ゲーム起動で使う exe とプロファイルを確かめる。
/// </summary>
public static class GameLaunchGuard
{
    /// <summary>
    /// exe が作品フォルダ内の .exe ファイルか。フルパスに解決して比べ、
    /// 途中にジャンクション・シンボリックリンクを挟むものは拒否する。
    /// </summary>
    public static bool TryResolveLaunchableExePath(string exePath, string gameDirectory,
        [NotNullWhen(true)] out string? fullPath)
    {
        fullPath = null;
        try
        {
            // Trimming the trailing separator keeps the length comparison in the loop below exact,
            // so the loop stops at the folder itself.
            var directory = Path.TrimEndingDirectorySeparator(Path.GetFullPath(gameDirectory));
            // A relative exePath is resolved against the game folder. An absolute one is taken as
            // is and then checked for containment.
            var resolved = Path.GetFullPath(exePath, directory);
            if (!FileSystemEntries.IsUnder(directory, resolved) ||
                !string.Equals(Path.GetExtension(resolved), ".exe", StringComparison.OrdinalIgnoreCase) ||
                !File.Exists(resolved))
                return false;

            // Walks from the exe up through each parent until it reaches the game folder. e.g. for
            // dir\sub\game.exe it checks game.exe and dir\sub, but not dir.
            for (var path = resolved; path.Length > directory.Length; path = Path.GetDirectoryName(path)!)
            {
                if (File.GetAttributes(path).HasFlag(FileAttributes.ReparsePoint))
                    return false;
            }

            fullPath = resolved;
            return true;
        }
        catch (Exception ex) when (ex is ArgumentException or NotSupportedException or IOException or UnauthorizedAccessException)
        {
            return false;
        }
    }

    /// <summary>
    /// プロファイル GUID が既知のものか。空は「指定なし」として受け入れ、<paramref name="guid"/> は null。
    /// </summary>
    public static bool TryResolveProfileGuid(string profileGuid, IEnumerable<string> knownGuids, out string? guid)
    {
        guid = null;
        // Null or empty means no profile and is accepted, with guid left null.
        if (string.IsNullOrEmpty(profileGuid))
            return true;
        if (!Guid.TryParse(profileGuid, out _))
            return false;
        // Returns the known entry's own spelling, matched ignoring case, so input with different
        // casing maps to the stored value.
        guid = knownGuids.FirstOrDefault(known => string.Equals(known, profileGuid, StringComparison.OrdinalIgnoreCase));
        return guid is not null;
    }
}
