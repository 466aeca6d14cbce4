/*
 * Decides whether cache and library settings that still point at the old default location should
 * switch to the new default. The decision methods take their directory checks as delegates, so
 * callers pass in HasEntries and IsWritable or substitutes for them. A null result from either
 * resolver means keep the current setting.
 */
using System;
using System.IO;
using System.Linq;

namespace GarsaTec.Utilities
{
    /// <summary>
    /// 旧既定(インストール先の中)を向いたキャッシュ / ライブラリの設定を、新しい既定へ移すかを決める。
    /// </summary>
    public static class LegacyDirectoryMigration
    {
        /// <summary>
        /// キャッシュが旧既定を向いていれば新しい既定を返す。移さない時は null。
        /// </summary>
        public static string? ResolveCacheDirectory(string? current, string legacyDefault, string newDefault)
        {
            // Any other value, including a null or empty current, keeps the setting.
            return IsSamePath(current, legacyDefault) ? newDefault : null;
        }

        /// <summary>
        /// ライブラリが旧既定を向いていれば新しい既定を返す。
        /// ただし旧既定にデータがあり書き込める時は、そのまま使うため null。
        /// </summary>
        public static string? ResolveLibraryDirectory(string? current, string legacyDefault, string newDefault,
            Func<string, bool> hasEntries, Func<string, bool> isWritable)
        {
            // Settings that point anywhere else are left as they are.
            if (!IsSamePath(current, legacyDefault))
            {
                return null;
            }
            // Existing data in a writable old folder keeps the old path. An empty or missing
            // folder, or one that cannot be written, moves to the new default. isWritable runs
            // only when hasEntries returns true.
            return hasEntries(legacyDefault) && isWritable(legacyDefault) ? null : newDefault;
        }

        /// <summary>
        /// フォルダがあり、中身が一つでもあるか。
        /// </summary>
        public static bool HasEntries(string directory)
        {
            // A missing folder counts as empty. Any stops at the first entry, so the folder is not
            // listed in full.
            return Directory.Exists(directory) && Directory.EnumerateFileSystemEntries(directory).Any();
        }

        /// <summary>
        /// フォルダにファイルを作って消せるか。
        /// </summary>
        public static bool IsWritable(string directory)
        {
            try
            {
                // A random file name avoids colliding with an existing file.
                var probe = Path.Combine(directory, Path.GetRandomFileName());
                // Writes an empty file and then deletes it. An IO or access failure at either step
                // returns false; other exception types propagate.
                File.WriteAllBytes(probe, []);
                File.Delete(probe);
                return true;
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// 末尾の区切りと大文字小文字を無視して同じパスか。
        /// </summary>
        public static bool IsSamePath(string? a, string b)
        {
            // A null or empty a never matches. Both sides go through GetFullPath, so relative
            // paths are resolved against the current directory.
            return !string.IsNullOrEmpty(a) && string.Equals(Normalize(a), Normalize(b), StringComparison.OrdinalIgnoreCase);
        }

        private static string Normalize(string path)
        {
            // Drops a trailing separator so that C:\x\ and C:\x compare equal, while a root such
            // as C:\ is kept.
            return Path.TrimEndingDirectorySeparator(Path.GetFullPath(path));
        }
    }
}
