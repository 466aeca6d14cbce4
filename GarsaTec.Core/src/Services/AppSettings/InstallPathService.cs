/*
 * Resolves where the app is installed and where it keeps per-install data, naming the data folders
 * after the directory that holds the entry assembly. The roaming data path honours an environment
 * override, while the local data path never does.
 */
using System;
using System.IO;
using NLog;

namespace GarsaTec.Services.AppSettings;

public static class InstallPathService
{
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

    // E2E-only redirect for the per-install data directory. When unset,
    // the location resolves to the application data folder named after the
    // installed directory. Only an absolute path is taken.
    public const string DataDirectoryOverrideVariable = "NEST_E2E_DATA_DIR";

    /// <summary>
    /// Returns the parent of the entry assembly file. For C:\Apps\Foo\app.dll this is C:\Apps\Foo,
    /// and its Name, Foo, becomes the data folder name.
    /// </summary>
    private static DirectoryInfo? GetInstalledDirectoryInfo()
        => Directory.GetParent(System.Reflection.Assembly.GetEntryAssembly()!.Location);

    public static string GetInstalledDirectoryFullPath()
        => GetInstalledDirectoryInfo()!.FullName;

    public static string GetApplicationDataDirectoryPath()
        => GetOverriddenDataDirectoryPath()
           ?? Path.Combine(
               Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
               GetInstalledDirectoryInfo()!.Name);

    public static string GetApplicationDataDirectoryPath(string relativeFilePath)
        => Path.Combine(GetApplicationDataDirectoryPath(), relativeFilePath);

    public static string GetLocalApplicationDataDirectoryPath(string relativeFilePath)
        => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            GetInstalledDirectoryInfo()!.Name, relativeFilePath);

    internal static string? GetOverriddenDataDirectoryPath()
    {
        var overridePath = Environment.GetEnvironmentVariable(DataDirectoryOverrideVariable);
        // A relative value such as data\test is rejected and falls back to the default location
        // rather than being resolved against the working directory.
        if (string.IsNullOrWhiteSpace(overridePath) || !Path.IsPathFullyQualified(overridePath))
        {
            return null;
        }

        return Path.GetFullPath(overridePath);
    }
}
