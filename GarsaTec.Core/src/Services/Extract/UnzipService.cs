using GarsaTec.Services.Processes;

namespace GarsaTec.Services.Extract;

/// <summary>
/// zip を 7za で解凍する
/// </summary>
public sealed class UnzipService(IProcessRunner processRunner) : ArchiveExtractor(processRunner)
{
    /// <summary>
    /// ReadProgress parses this tool's percentage output, so changing the switches can stop
    /// progress reports.
    /// </summary>
    protected override string ToolName => "7za";

    // -bsp1 -bb1: 展開したファイルごとに進捗(%)を 1 行で出す
    protected override string[] GetArguments(string downloadPath, string outputDirectory) =>
        ["x", downloadPath, "-o" + outputDirectory, "-y", "-bsp1", "-bb1"];
}
