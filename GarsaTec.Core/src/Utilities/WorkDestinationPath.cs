/*
 * Chooses where a work is saved: library, then type, then maker, then work name. Each name segment
 * is made into a single valid folder name. A recorded destination is reused when it still sits
 * directly under the computed parent, and a name clash falls back to appending the work ID.
 * IsValidDestination checks a chosen path against the same layout rules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GarsaTec.Utilities;

/// <summary>
///     作品の保存先フォルダ（ライブラリ/種別/サークル/作品名）を決める
/// </summary>
public static class WorkDestinationPath
{
    /// <summary>
    /// Characters the platform forbids in file names. The directory separator is among them, so a
    /// name never adds extra folder levels.
    /// </summary>
    private static readonly char[] InvalidNameChars = Path.GetInvalidFileNameChars();

    /// <summary>作品フォルダの親（ライブラリ/種別/サークル）</summary>
    public static string GetParentPath(string libraryDirectory, string workType, string makerName)
    {
        return Path.Combine(libraryDirectory, ToSafeName(workType), ToSafeName(makerName));
    }

    /// <summary>
    ///     作品フォルダのパス。同じ作品の記録済みの保存先が親フォルダの中にあればそれを使い、
    ///     作品名のフォルダが既にあるときは作品 ID を付けた名前にする
    /// </summary>
    public static string Resolve(string parentDirectory, string workName, string workId,
        Func<string, bool> directoryExists, IEnumerable<(string WorkId, string? DownloadPath)> knownDownloadedWorks)
    {
        // The first recorded entry with this ID whose path is a direct child of the parent wins.
        // When none matches, FirstOrDefault returns a default tuple whose DownloadPath is null.
        var recorded = knownDownloadedWorks
            .FirstOrDefault(work => work.WorkId == workId && work.DownloadPath != null
                && IsWorkFolderOf(parentDirectory, work.DownloadPath))
            .DownloadPath;
        if (recorded != null)
        {
            return recorded;
        }

        var path = Path.Combine(parentDirectory, ToSafeName(workName));
        // e.g. "Game" with ID "W1" goes to Game_W1 when a Game folder already exists.
        return directoryExists(path) ? Path.Combine(parentDirectory, ToSafeName($"{workName}_{workId}")) : path;
    }

    /// <summary>
    ///     保存先が親フォルダ直下で、親フォルダがライブラリの中（ライブラリ自身を除く）か
    /// </summary>
    public static bool IsValidDestination(string libraryDirectory, string? parentDirectory, string destinationPath)
    {
        // A blank library or parent fails before any path work.
        if (string.IsNullOrWhiteSpace(libraryDirectory) || string.IsNullOrWhiteSpace(parentDirectory))
        {
            return false;
        }

        // The parent must be strictly inside the library, and the destination must be a direct
        // child of the parent.
        return FileSystemEntries.IsUnder(libraryDirectory, parentDirectory)
            && IsWorkFolderOf(parentDirectory, destinationPath);
    }

    /// <summary>path が parentDirectory の直下のフォルダか</summary>
    private static bool IsWorkFolderOf(string parentDirectory, string path)
    {
        // A relative path with no separator means exactly one level down, e.g. parent\Game passes
        // and parent\x\Game fails.
        return FileSystemEntries.IsUnder(parentDirectory, path)
            && Path.GetRelativePath(parentDirectory, path)
                .IndexOfAny([Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar]) < 0;
    }

    /// <summary>フォルダ名に使えない文字を置き換え、末尾の空白・ピリオドを除く</summary>
    private static string ToSafeName(string name)
    {
        // Replaces each forbidden char with _, then trims surrounding whitespace and trailing dots
        // and spaces, e.g. "a/b. " becomes "a_b".
        var safe = string.Concat(name.Select(c => InvalidNameChars.Contains(c) ? '_' : c))
            .Trim()
            .TrimEnd('.', ' ');
        // A name that ends up empty, such as "...", becomes "_" so the folder still has a name.
        return safe == "" ? "_" : safe;
    }
}
