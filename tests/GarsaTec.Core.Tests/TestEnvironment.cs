using System.Runtime.CompilerServices;
using GarsaTec.Services.AppSettings;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarsaTec.Core.Tests;

/// <summary>
/// Points the program's data folder (settings.xml, evnelin.db) at a temporary folder
/// before any of its stores is created, as <c>NEST_E2E_DATA_DIR</c> does for the app.
/// </summary>
internal static class TestEnvironment
{
    /// <summary>
    /// A new folder per run keeps separate runs from sharing settings.xml or evnelin.db.
    /// </summary>
    public static string DataDirectory { get; } =
        Path.Combine(Path.GetTempPath(), "nest-tests-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Runs when the test assembly loads, before any test or store, so every store reads the
    /// override instead of the real data folder.
    /// </summary>
    [ModuleInitializer]
    internal static void Initialize()
    {
        Directory.CreateDirectory(DataDirectory);
        Environment.SetEnvironmentVariable(InstallPathService.DataDirectoryOverrideVariable, DataDirectory);
    }

    /// <summary>A new empty folder under the data folder.</summary>
    public static string NewFolder(string name)
    {
        var path = Path.Combine(DataDirectory, name + "-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(path);
        return path;
    }
}
