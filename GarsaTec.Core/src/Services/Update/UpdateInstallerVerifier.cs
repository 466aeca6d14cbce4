/*
 * Implements the installer checks behind IUpdateInstallerVerifier by delegating to
 * UpdatePackageValidator, AuthenticodeVerifier and UpdateVersionPolicy. Open returns a stream that
 * refuses other writers while it stays open. Each check takes that same stream: it is hashed,
 * checked for a signature, and its path is used to read the file version.
 */
using System.IO;
using GarsaTec.Models;

namespace GarsaTec.Services.Update;

/// <summary>
/// <see cref="IUpdateInstallerVerifier"/> の実装
/// </summary>
public sealed class UpdateInstallerVerifier : IUpdateInstallerVerifier
{
    /// <summary>
    /// 共通
    /// </summary>
    public static readonly UpdateInstallerVerifier Instance = new();

    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    public FileStream Open(string path) =>
        new(path, FileMode.Open, FileAccess.Read, FileShare.Read);

    /// <summary>
    /// SHA-256 from the update info takes precedence over the ETag; the ETag is used only when no
    /// SHA-256 is given.
    /// </summary>
    public bool VerifyChecksum(FileStream installer, UpdateVersionInfo updateVersionInfo) =>
        UpdatePackageValidator.VerifyChecksum(installer, updateVersionInfo.Sha256, updateVersionInfo.Etag);

    public bool IsSignedByPublisher(FileStream installer) =>
        AuthenticodeVerifier.IsSignedByExpectedPublisher(installer, AuthenticodeVerifier.EvnelinNestPublisher);

    public bool IsNewerInstaller(FileStream installer, UpdateVersionInfo updateVersionInfo)
    {
        var current = UpdateVersionPolicy.CurrentVersion;
        // A null update info produces a null version for Parse instead of throwing here.
        var requested = UpdateVersionPolicy.Parse(updateVersionInfo?.Version);
        var installerVersion = UpdateVersionPolicy.ReadFileVersion(installer.Name);
        if (UpdateVersionPolicy.IsAcceptableInstaller(current, requested, installerVersion))
        {
            return true;
        }

        // Logs all three versions, with placeholders when the requested version or the file
        // version is null.
        Logger.Warn($"Update: インストーラの版が今の版より新しくないか、更新 API の版と違うため実行しません(今 {current}、更新 API {requested?.ToString() ?? "不明"}、インストーラ {installerVersion?.ToString() ?? "版情報なし"})");
        return false;
    }
}
