/*
 * Extractor that runs unrar's x command. The base class builds the output folder, launches the
 * tool and parses its progress.
 */
using System.IO;
using GarsaTec.Services.Processes;

namespace GarsaTec.Services.Extract;

/// <summary>
/// rar を unrar で解凍する
/// </summary>
public sealed class UnrarService(IProcessRunner processRunner) : ArchiveExtractor(processRunner)
{
    protected override string ToolName => "unrar";

    // -o+: 既にあるファイルは上書きする。展開先は末尾の区切りでフォルダと示す
    protected override string[] GetArguments(string downloadPath, string outputDirectory) =>
        ["x", "-o+", downloadPath, outputDirectory + Path.DirectorySeparatorChar];
}
