using System;
using System.Threading.Tasks;
using GarsaTec.Models;

namespace GarsaTec.Services.Download;

public interface IArchiveExtractor
{
    /// <summary>
    /// The event may have no subscribers, so raise it with ?.Invoke.
    /// </summary>
    event EventHandler<ExtractEventArgs>? ProgressUpdate;

    Task<ExtractResult> Extract(string workId, string downloadPath, bool useLocaleEmulator);

    // Checks that an existing extraction folder contains a finished .exe
    Task<ExtractResult> VerifyExtracted(string downloadPath, string outputDirectory);
}
