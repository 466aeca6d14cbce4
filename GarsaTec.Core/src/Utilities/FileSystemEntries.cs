/*
 * Shared tree walking and containment checks for the path validators. Enumerate yields every file
 * and folder below a directory, hidden and system entries included, but never recurses into a
 * folder that is a reparse point: a junction that points elsewhere appears as an entry, but its
 * contents do not. IsUnder is a purely textual test on relative paths and does not read the disk.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Enumeration;

namespace GarsaTec.Utilities;

/// <summary>
///     フォルダの中身をリンクの先へ降りずにたどるための共通処理
/// </summary>
internal static class FileSystemEntries
{
    /// <summary>フォルダ配下のすべてのエントリ。ジャンクション・シンボリックリンクの先へは降りない</summary>
    internal static IEnumerable<FileSystemInfo> Enumerate(string directory, bool ignoreInaccessible) =>
        new FileSystemEnumerable<FileSystemInfo>(directory, (ref FileSystemEntry entry) => entry.ToFileSystemInfo(),
            new EnumerationOptions
            {
                RecurseSubdirectories = true,
                AttributesToSkip = 0,
                IgnoreInaccessible = ignoreInaccessible
            })
        {
            // Reparse folders are still yielded as entries; only descending into them is
            // prevented, so callers can inspect the link itself.
            ShouldRecursePredicate = (ref FileSystemEntry entry) => (entry.Attributes & FileAttributes.ReparsePoint) == 0
        };

    /// <summary>ジャンクション・シンボリックリンクか</summary>
    internal static bool IsLink(FileSystemInfo info) => info.LinkTarget != null;

    /// <summary>path が directory の中（directory 自身を除く）か</summary>
    internal static bool IsUnder(string directory, string path)
    {
        // With directory C:\a: path C:\a\b gives "b" (inside), C:\a gives ".", C:\x gives "..\x",
        // and another drive gives a rooted path, which is rejected below. A child named "..b" has
        // no separator after the dots, so it stays inside.
        var relative = Path.GetRelativePath(directory, path);
        return relative != "." && relative != ".."
            && !relative.StartsWith(".." + Path.DirectorySeparatorChar)
            && !Path.IsPathRooted(relative);
    }
}
