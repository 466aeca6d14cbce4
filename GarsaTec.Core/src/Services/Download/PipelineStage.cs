/*
 * Stages of the download pipeline; an unset stage reads as Waiting, the zero value.
 */
namespace GarsaTec.Services.Download;

public enum PipelineStage
{
    Waiting,
    Downloading,
    Paused,
    Extracting,
    Moving,
    Done,
    Cancelled,
    Failed
}
