/*
 * Checks that a chosen cache folder is not a drive root, does not overlap the library folder and
 * does not equal or contain a well-known user or system folder. GetProtectedDirectories builds
 * that folder list from the current environment. IsValid normalizes every path through
 * BridgePathGuard.TryNormalize before comparing them case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GarsaTec.Utilities;

public static class CacheDirectoryGuard
{
    public static IReadOnlyList<string> GetProtectedDirectories()
    {
        // Special folders that resolve to an empty string on this system are dropped from the
        // list.
        var paths = new[]
        {
            Environment.SpecialFolder.UserProfile,
            Environment.SpecialFolder.MyDocuments,
            Environment.SpecialFolder.Desktop,
            Environment.SpecialFolder.MyPictures,
            Environment.SpecialFolder.MyMusic,
            Environment.SpecialFolder.MyVideos,
            Environment.SpecialFolder.ApplicationData,
            Environment.SpecialFolder.LocalApplicationData,
            Environment.SpecialFolder.CommonApplicationData,
            Environment.SpecialFolder.Windows,
            Environment.SpecialFolder.ProgramFiles,
            Environment.SpecialFolder.ProgramFilesX86
        }
        .Select(Environment.GetFolderPath)
        .Where(p => !string.IsNullOrEmpty(p))
        .ToList();

        var userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        // Downloads is added as a subfolder of the user profile; it is not among the SpecialFolder
        // values listed above.
        if (!string.IsNullOrEmpty(userProfile))
            paths.Add(Path.Combine(userProfile, "Downloads"));

        return paths;
    }

    public static bool IsValid(string? cacheDirectory, string? libraryDirectory,
        IEnumerable<string> protectedDirectories)
    {
        if (!BridgePathGuard.TryNormalize(cacheDirectory, out var cache)) return false;
        if (IsDriveRoot(cache)) return false;

        // If the library path does not normalize, for example when it is null, the overlap check
        // is skipped; otherwise overlap either way rejects.
        if (BridgePathGuard.TryNormalize(libraryDirectory, out var library))
            if (IsSameOrChild(cache, library) || IsSameOrChild(library, cache))
                return false;

        foreach (var directory in protectedDirectories)
        {
            if (!BridgePathGuard.TryNormalize(directory, out var protectedPath))
                continue;
            // Rejects when a protected folder equals the cache or lies under it, for example a
            // cache of "C:\Users" when the profile is under it.
            if (IsSameOrChild(protectedPath, cache))
                return false;
        }

        return true;
    }

    private static bool IsSameOrChild(string child, string parent)
    {
        if (string.Equals(child, parent, StringComparison.OrdinalIgnoreCase))
            return true;
        // Adding the separator keeps "C:\cache2" from counting as a child of "C:\cache".
        var prefix = parent.EndsWith('\\') ? parent : parent + '\\';
        return child.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
    }

    private static bool IsDriveRoot(string fullPath)
    {
        var root = Path.GetPathRoot(fullPath);
        // TryNormalize keeps the root's trailing backslash, so "C:\" equals its own root here.
        return root != null && string.Equals(fullPath, root, StringComparison.OrdinalIgnoreCase);
    }
}
