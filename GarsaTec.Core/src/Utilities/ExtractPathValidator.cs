/*
 * Inspects an extracted folder for entries that end up outside it. Both checks walk the tree with
 * FileSystemEntries.Enumerate, which does not descend into reparse points; because
 * ignoreInaccessible is false, access errors surface instead of entries being skipped.
 * FindEscapedEntries follows each link to its final target and reports entries whose target lies
 * outside. FindReparsePoints reports every link-like entry whatever its target.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GarsaTec.Utilities;

/// <summary>
///     解凍結果のフォルダを検査する（Zip Slip とジャンクション・シンボリックリンク経由の書き込みへの備え）
/// </summary>
public static class ExtractPathValidator
{
    /// <summary>
    ///     解決したパス（リンクはその最終的な行き先）がフォルダの外になるエントリ
    /// </summary>
    public static IReadOnlyList<string> FindEscapedEntries(string directory)
    {
        return FileSystemEntries.Enumerate(directory, ignoreInaccessible: false)
            .Where(entry =>
            {
                // An entry that is not a link resolves to null and keeps its own path. A chain of
                // links is followed to its last target.
                var resolved = entry.ResolveLinkTarget(returnFinalTarget: true)?.FullName ?? entry.FullName;
                // A target equal to the folder itself is not counted as escaped, because IsUnder
                // alone would reject it.
                return Path.GetRelativePath(directory, resolved) != "."
                    && !FileSystemEntries.IsUnder(directory, resolved);
            })
            .Select(entry => entry.FullName)
            .ToList();
    }

    /// <summary>
    ///     リパースポイント（ジャンクション・シンボリックリンクなど）のエントリ
    /// </summary>
    public static IReadOnlyList<string> FindReparsePoints(string directory)
    {
        return FileSystemEntries.Enumerate(directory, ignoreInaccessible: false)
            .Where(entry => entry.Attributes.HasFlag(FileAttributes.ReparsePoint) || FileSystemEntries.IsLink(entry))
            .Select(entry => entry.FullName)
            .ToList();
    }
}
