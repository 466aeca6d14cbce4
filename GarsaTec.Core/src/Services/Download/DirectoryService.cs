/*
 * Searches work folders for exe files, deletes folders and moves them. The exe search uses
 * FileSystemEntries.Enumerate with inaccessible entries skipped. Delete first clears read-only
 * flags on entries that are not links, then deletes recursively. Move first refuses any
 * destination or parent under the library that is a link. It then renames the folder when that is
 * possible, and otherwise merges the contents file by file and deletes the source through
 * DeleteDirectory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarsaTec.Utilities;

namespace GarsaTec.Services.Download;

/// <summary>
///     作品フォルダの exe の検索・削除・移動
/// </summary>
public static class DirectoryService
{
    /// <summary>フォルダ（サブフォルダを含む）に exe があるか</summary>
    public static bool SearchDirectory(string directory) => FindExeFiles(directory).Any();

    /// <summary>フォルダ（サブフォルダを含む）の exe のパス。リンクの先へは降りない</summary>
    public static IEnumerable<string> FindExeFiles(string directory) =>
        FileSystemEntries.Enumerate(directory, ignoreInaccessible: true)
            .Where(entry => entry is FileInfo && entry.Extension.Equals(".exe", StringComparison.OrdinalIgnoreCase))
            .Select(entry => entry.FullName);

    /// <summary>
    ///     フォルダを中身ごと削除する。読み取り専用の属性は外してから消す（リンクの先には触れない）
    /// </summary>
    public static void DeleteDirectory(string directory)
    {
        // A missing folder is a no-op, not an error.
        if (!Directory.Exists(directory))
        {
            return;
        }

        // Flags are changed only when the root is not a link, and links inside are skipped, so
        // files reached through a link keep their attributes.
        if (!FileSystemEntries.IsLink(new DirectoryInfo(directory)))
        {
            // Unlike FindExeFiles, this passes ignoreInaccessible: false.
            foreach (var entry in FileSystemEntries.Enumerate(directory, ignoreInaccessible: false))
            {
                if (!FileSystemEntries.IsLink(entry) && entry.Attributes.HasFlag(FileAttributes.ReadOnly))
                {
                    entry.Attributes &= ~FileAttributes.ReadOnly;
                }
            }
        }

        // Clearing the read-only flags above lets the recursive delete remove files it would
        // otherwise refuse.
        Directory.Delete(directory, recursive: true);
    }

    /// <summary>
    ///     フォルダを移動する。移動先が既にあれば中身を上書きで移す。
    ///     移動先・ライブラリより下のその親フォルダ・上書きするフォルダがジャンクション・シンボリックリンクなら
    ///     <see cref="DestinationReparsePointException"/> を投げる
    /// </summary>
    public static void MoveDirectory(string source, string destination, string libraryDirectory)
    {
        // Walks from the full destination path up through its parents while IsUnder still places
        // them under the library. GetDirectoryName returns null at a root, which also ends the
        // loop.
        for (var path = Path.TrimEndingDirectorySeparator(Path.GetFullPath(destination));
             path != null && FileSystemEntries.IsUnder(libraryDirectory, path);
             path = Path.GetDirectoryName(path))
        {
            if (FileSystemEntries.IsLink(new DirectoryInfo(path)))
            {
                throw new DestinationReparsePointException(path);
            }
        }

        // Creates the destination's parent so both the rename and the merge have somewhere to go.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(destination))!);

        // 同じドライブで移動先が無ければ名前の変更だけで済む
        if (!Directory.Exists(destination)
            && string.Equals(Path.GetPathRoot(Path.GetFullPath(source)), Path.GetPathRoot(Path.GetFullPath(destination)),
                StringComparison.OrdinalIgnoreCase))
        {
            // Directory.Move cannot cross volumes, so the rename is used only when the roots match
            // case-insensitively and the destination does not exist yet.
            Directory.Move(source, destination);
            return;
        }

        // Different drive or an existing destination: merge, then remove the source.
        MoveContents(source, destination);
        DeleteDirectory(source);
    }

    private static void MoveContents(string source, string destination)
    {
        // Checked at every recursion level, so a link anywhere among the folders being merged into
        // stops the move. Files moved before that point stay moved.
        if (FileSystemEntries.IsLink(new DirectoryInfo(destination)))
        {
            throw new DestinationReparsePointException(destination);
        }

        Directory.CreateDirectory(destination);
        foreach (var file in Directory.GetFiles(source))
        {
            // Files with the same name at the destination are replaced.
            File.Move(file, Path.Combine(destination, Path.GetFileName(file)), overwrite: true);
        }

        foreach (var directory in Directory.GetDirectories(source))
        {
            MoveContents(directory, Path.Combine(destination, Path.GetFileName(directory)));
        }
    }
}
