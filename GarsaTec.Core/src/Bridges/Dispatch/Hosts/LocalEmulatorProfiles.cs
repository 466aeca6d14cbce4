/*
 * Reads Local Emulator profiles, as name and GUID pairs, from an XML config, by default the
 * LEConfig.xml under the install directory. It then checks a requested profile GUID against those
 * profiles through GameLaunchGuard. A config that is missing or unreadable does not stop
 * resolution; it proceeds against an empty profile list.
 */
using System.IO;
using System.Xml;
using NLog;
using static GarsaTec.Constants.LanguageEnum;
using GarsaTec.Models.Messages;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Kvs;
using GarsaTec.Utilities;

namespace GarsaTec.Bridges.Dispatch.Hosts;

public sealed record GameExeSelection(string ExePath, bool LinkExe);

public static class LocalEmulatorProfiles
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public static string GetInstalledConfigPath()
        => Path.Combine(
            InstallPathService.GetInstalledDirectoryFullPath(),
            "Assets",
            "LocalEmulator",
            "LEConfig.xml"
        );

    /// <summary>
    /// Collects every Profile element anywhere in the document and skips any that lack a Name or
    /// Guid attribute. Load and parse errors are thrown to the caller.
    /// </summary>
    public static List<LocalEmulatorProfile> Read(string configPath)
    {
        var profiles = new List<LocalEmulatorProfile>();
        var xmlDoc = new XmlDocument();
        xmlDoc.Load(configPath);
        var profileNodes = xmlDoc.SelectNodes("//Profile");
        if (profileNodes is null)
        {
            return [];
        }

        foreach (XmlNode profileNode in profileNodes)
        {
            if (profileNode is null)
            {
                continue;
            }

            var name = profileNode.Attributes?["Name"];
            var guid = profileNode.Attributes?["Guid"];
            if (name is null || guid is null)
            {
                continue;
            }

            profiles.Add(new LocalEmulatorProfile
            {
                Name = name.Value,
                Guid = guid.Value
            });
        }

        return profiles;
    }

    public static bool TryResolveGuid(string profileGuid, string configPath, out string? guid)
    {
        // A null or empty request counts as success, returning a null guid, without reading the
        // file.
        if (string.IsNullOrEmpty(profileGuid))
        {
            guid = null;
            return true;
        }

        var profiles = new List<LocalEmulatorProfile>();
        // A missing file leaves the list empty, and a read error is only logged, so either way the
        // guard is called with no known GUIDs.
        try
        {
            if (File.Exists(configPath))
            {
                profiles = Read(configPath);
            }
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "LEConfig.xml の読み込みに失敗しました");
        }

        return GameLaunchGuard.TryResolveProfileGuid(
            profileGuid,
            profiles.Select(profile => profile.Guid),
            out guid
        );
    }
}
