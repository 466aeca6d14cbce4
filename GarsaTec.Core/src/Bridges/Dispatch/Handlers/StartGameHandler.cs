/*
 * Launches a work's game only from the download folder stored in its record. It checks that path,
 * the LocalEmulator profile, the folder and its executables in turn, and shows the same not-found
 * dialog on each rejection. The exe is the stored link if it still matches a found executable,
 * otherwise the single found exe, otherwise the user's choice, which may be saved as the new link.
 * Additional info is posted only after a launch.
 */
using NLog;
using System.IO;
using System.Text.RegularExpressions;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.Messages;
using GarsaTec.Services.Download;
using GarsaTec.Utilities;
using Logger = NLog.Logger;

namespace GarsaTec.Bridges.Dispatch.Handlers;

/// <summary>ゲームを起動する。</summary>
public sealed partial class StartGameHandler(
    IBridgeResponder responder,
    IProductRecordStore records,
    IBridgeDialogs dialogs,
    ILibraryWindowHost host,
    string localEmulatorConfigPath) : ICommandHandler
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public string Command => "startGame";

    /// <summary>
    /// Excludes Unity crash handler executables such as UnityCrashHandler64.exe, in any letter
    /// case, so they never count as game executables.
    /// </summary>
    [GeneratedRegex(@"^UnityCrashHandler\d*\.exe$", RegexOptions.IgnoreCase)]
    private static partial Regex UnityCrashHandlerRegex();

    public async Task HandleAsync(BridgeRequest request)
    {
        StartGameMessage message = request.GetData<StartGameMessage>();

        string workId = message.WorkId;
        GarsaTec.Models.LiteDB.ProductAdditionalInfo? record =
            records.GetAll().FirstOrDefault(x => x.WorkId == workId);

        if (record is null || !BridgePathGuard.TryNormalize(record.DownloadPath, out string? gamePath))
        {
            // 登録済みの正しいパスがない作品は起動させない
            Logger.Warn("Rejected startGame: work is not registered or its path is invalid");
            await dialogs.ShowInfoAsync(BridgeText.CouldNotFindExecutableFile);
            return;
        }

        // 保存済みの場所と食い違う引数は無視する
        if (!BridgePathGuard.TryNormalize(message.Path, out string? requestedPath) ||
            !string.Equals(requestedPath, gamePath, StringComparison.OrdinalIgnoreCase))
        {
            // Only logged: the launch continues with the registered path, so the request's path
            // never decides what runs.
            Logger.Warn("startGame: requested path differs from the registered path. Using the registered path");
        }

        // The resolved GUID is what StartGame receives; an unresolved profile stops the launch
        // with the same dialog.
        if (!LocalEmulatorProfiles.TryResolveGuid(message.ProfileGuid, localEmulatorConfigPath, out string localEmulatorGuid))
        {
            // 知らないプロファイルでは起動しない
            Logger.Warn("Rejected startGame: unknown LocalEmulator profile");
            await dialogs.ShowInfoAsync(BridgeText.CouldNotFindExecutableFile);
            return;
        }

        if (!Directory.Exists(gamePath))
        {
            await dialogs.ShowInfoAsync(BridgeText.CouldNotFindExecutableFile);
            return;
        }

        string[] exeFiles = [.. DirectoryService.FindExeFiles(gamePath)
            .Where(path => !UnityCrashHandlerRegex().IsMatch(Path.GetFileName(path)))];

        if (exeFiles.Length == 0)
        {
            await dialogs.ShowInfoAsync(BridgeText.CouldNotFindExecutableFile);
            return;
        }

        // リンク済みの exe も作品フォルダ内の起動できる exe か確かめる
        string? exePath = record.ExeFilePath;
        if (exePath is not null)
        {
            // A link counts only if GameLaunchGuard resolves it against the game folder and its
            // full path matches one of the found executables, ignoring case. In that case the
            // stored string, not the resolved path, is passed to StartGame.
            if (!GameLaunchGuard.TryResolveLaunchableExePath(exePath, gamePath, out string? linkedFullPath) ||
                !exeFiles.Any(path => string.Equals(Path.GetFullPath(path), linkedFullPath, StringComparison.OrdinalIgnoreCase)))
            {
                // 作品の外を指すリンク・見つからないリンクは捨てる
                Logger.Warn("startGame: linked exe is outside the work folder, behind a link, or missing. Ignoring it");
                // Dropping the link here only affects this launch; the stored ExeFilePath is left
                // unchanged.
                exePath = null;
            }
        }

        if (exePath is not null)
        {
            host.StartGame(exePath, gamePath, workId, localEmulatorGuid);
        }
        else if (exeFiles.Length == 1)
        {
            host.StartGame(exeFiles[0], gamePath, workId, localEmulatorGuid);
        }
        else
        {
            // Reached with two or more executables and no usable link. A null result means the
            // user cancelled, and the method returns without posting additional info.
            GameExeSelection? selected = await host.SelectGameExeAsync(exeFiles);

            if (selected is null)
            {
                return;
            }

            host.StartGame(selected.ExePath, gamePath, workId, localEmulatorGuid);

            // Saved only after StartGame has been called, so the chosen exe becomes the link for
            // later launches.
            if (selected.LinkExe)
            {
                record.ExeFilePath = selected.ExePath;
                records.Upsert(record);
            }
        }

        // 起動後に追加情報を返す
        AdditionalInfoSync.Post(responder, records.GetAll());
    }
}
