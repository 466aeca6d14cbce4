/*
 * Outcome of an extract step: success, an optional exit code, and whether the tool started at all.
 */
namespace GarsaTec.Services.Download;

public sealed record ExtractResult(bool Succeeded, int? ExitCode, bool ToolStarted = true)
{
    public static ExtractResult NotStarted { get; } = new(false, null, false);
}
