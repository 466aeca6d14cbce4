/*
 * Runs an external extraction tool on a downloaded archive, writing into tmp/{work id} next to it.
 * Subclasses supply only the tool name and its arguments. Extract builds the process start info,
 * optionally wraps the tool in LEProc, reports 0%, creates the output folder, and runs the process
 * through IProcessRunner. Each output line goes to ReadProgress, which raises ProgressUpdate with
 * the last percentage found. Start failures return NotStarted. Otherwise exit code 0 means
 * success, and only a direct run reports 100%. VerifyExtracted is a separate check that the output
 * folder now contains an exe.
 */
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using NLog;
using GarsaTec.Models;
using GarsaTec.Services.AppSettings;
using GarsaTec.Services.Download;
using GarsaTec.Services.Processes;

namespace GarsaTec.Services.Extract;

/// <summary>
/// 解凍ツールを起動して、アーカイブを同じフォルダの tmp/{作品ID} へ展開する。
/// Windows ではアプリの exe と同じフォルダのツール、それ以外では PATH のツールを使う。
/// </summary>
public abstract partial class ArchiveExtractor(IProcessRunner processRunner) : IArchiveExtractor
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public event EventHandler<ExtractEventArgs>? ProgressUpdate;

    /// <summary>ツールの名前（拡張子なし）。解凍中のプロセス名でもある</summary>
    protected abstract string ToolName { get; }

    /// <summary>アーカイブを展開先へ解凍する引数</summary>
    protected abstract string[] GetArguments(string downloadPath, string outputDirectory);

    [GeneratedRegex(@"(\d{1,3})%")]
    private static partial Regex PercentRegex();

    /// <summary>
    /// 解凍する。Locale Emulator 経由のときは LEProc がツールを起動してすぐ戻るので、解凍の終わりは待たない
    /// </summary>
    public async Task<ExtractResult> Extract(string workId, string downloadPath, bool useLocaleEmulator)
    {
        // For example, downloadPath C:\cache\a.zip with workId W1 gives C:\cache\tmp\W1.
        var outputDirectory = Path.Combine(Path.GetDirectoryName(downloadPath)!, "tmp", workId);
        var toolPath = OperatingSystem.IsWindows()
            ? Path.Combine(InstallPathService.GetInstalledDirectoryFullPath(), ToolName + ".exe")
            : ToolName;

        // Locale Emulator は Windows にしかない
        var viaLocaleEmulator = useLocaleEmulator && OperatingSystem.IsWindows();
        // Standard output is redirected only for direct runs, because under LEProc the process
        // started is LEProc, not the tool.
        var startInfo = new ProcessStartInfo
        {
            FileName = viaLocaleEmulator
                ? Path.Combine(InstallPathService.GetInstalledDirectoryFullPath(), "Assets", "LocalEmulator", "LEProc.exe")
                : toolPath,
            UseShellExecute = false,
            CreateNoWindow = true,
            RedirectStandardOutput = !viaLocaleEmulator
        };
        if (viaLocaleEmulator)
        {
            // LEProc receives the tool path first and then the tool's own arguments.
            startInfo.ArgumentList.Add(toolPath);
        }

        foreach (var argument in GetArguments(downloadPath, outputDirectory))
        {
            startInfo.ArgumentList.Add(argument);
        }

        // Reports 0% before launch so listeners start from zero.
        ReportProgress(0);
        int exitCode;
        try
        {
            // Created inside the try, so a failure here also yields NotStarted.
            Directory.CreateDirectory(outputDirectory);
            exitCode = await processRunner.RunAsync(startInfo, ReadProgress);
        }
        catch (Exception e)
        {
            Logger.Error(e, $"解凍ツール({startInfo.FileName})を起動できませんでした");
            return ExtractResult.NotStarted;
        }

        Logger.Info($"解凍ツール({ToolName})が終了しました: {workId} (終了コード {exitCode})");
        // Under LEProc the exit code belongs to LEProc, so 100% is reported only for a direct run
        // that exits with 0.
        if (exitCode == 0 && !viaLocaleEmulator)
        {
            ReportProgress(100);
        }

        return new ExtractResult(exitCode == 0, exitCode);
    }

    /// <summary>展開先に exe ができているか確かめる</summary>
    public Task<ExtractResult> VerifyExtracted(string downloadPath, string outputDirectory) =>
        Task.Run(() =>
        {
            // downloadPath is used only in the log message; only outputDirectory is searched.
            var hasExe = Directory.Exists(outputDirectory) && DirectoryService.SearchDirectory(outputDirectory);
            if (!hasExe)
            {
                Logger.Warn($"展開先に exe がありません: {Path.GetFileName(downloadPath)}");
            }

            // No process runs here, so the exit code is null.
            return new ExtractResult(hasExe, null);
        });

    /// <summary>ツールの出力の行から最後の進捗(%)を読む</summary>
    private void ReadProgress(string line)
    {
        // Matches one to three digits before "%". A line such as "12% ... 57%" reports 57, and
        // lines with no match report nothing.
        var matches = PercentRegex().Matches(line);
        if (matches.Count > 0)
        {
            ReportProgress(int.Parse(matches[^1].Groups[1].Value));
        }
    }

    private void ReportProgress(int progress) =>
        ProgressUpdate?.Invoke(this, new ExtractEventArgs { progress = progress });
}
