/*
 * Accepts only plain file names that have no separators, no "..", no characters that are invalid
 * in file names and are not blank. GetPathUnder then combines the name with the folder, normalizes
 * the result and rechecks with IsUnder that it is inside the folder, throwing ArgumentException on
 * either failure.
 */
using System;
using System.IO;

namespace GarsaTec.Utilities;

/// <summary>
///     ダウンロードするファイル名を検証する（ファイル名はキャッシュフォルダのパスの一部になる）
/// </summary>
public static class DownloadFileNameValidator
{
    /// <summary>
    /// Both of the platform's separator characters are added to the invalid file name characters,
    /// so the check does not depend on that list containing them.
    /// </summary>
    private static readonly char[] InvalidChars =
        [.. Path.GetInvalidFileNameChars(), Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar];

    /// <summary>
    ///     パスの区切り・<c>..</c>・使えない文字を含まない、ただのファイル名か
    /// </summary>
    public static bool IsValid(string? fileName)
    {
        // ".." is rejected anywhere in the name, so "a..b.zip" also fails.
        return !string.IsNullOrWhiteSpace(fileName)
            && fileName.IndexOfAny(InvalidChars) < 0
            && !fileName.Contains("..");
    }

    /// <summary>
    ///     フォルダ直下のファイルのフルパス。不正なファイル名・フォルダの外になるものは例外にする
    /// </summary>
    public static string GetPathUnder(string directory, string fileName)
    {
        if (!IsValid(fileName))
        {
            throw new ArgumentException("invalid fileName", nameof(fileName));
        }

        var path = Path.GetFullPath(Path.Combine(directory, fileName));
        // A second check after normalization; a name that passed IsValid but resolves outside the
        // folder is still refused.
        if (!FileSystemEntries.IsUnder(directory, path))
        {
            throw new ArgumentException("fileName escapes the directory", nameof(fileName));
        }
        return path;
    }
}
