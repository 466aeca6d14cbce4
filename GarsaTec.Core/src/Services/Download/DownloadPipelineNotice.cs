/*
 * Pipeline notices are sealed records under one abstract base, so a consumer can switch on the
 * concrete type. Cases with no data share a static Instance, and the others carry progress text,
 * its kind and percent, or a DownloadWorkTask.
 */
using GarsaTec.Models.Messages;

namespace GarsaTec.Services.Download;

public abstract record DownloadPipelineNotice
{
    public sealed record QueueChanged : DownloadPipelineNotice
    {
        /// <summary>
        /// Record value equality makes any new QueueChanged() equal Instance, so sharing it only
        /// saves allocations.
        /// </summary>
        public static readonly QueueChanged Instance = new();
    }

    public sealed record DownloadText(string Text, DownloadProgressKind Kind, string Percent) : DownloadPipelineNotice;

    public sealed record DownloadTextCleared : DownloadPipelineNotice
    {
        public static readonly DownloadTextCleared Instance = new();
    }

    public sealed record SpinnerStopped : DownloadPipelineNotice
    {
        public static readonly SpinnerStopped Instance = new();
    }

    public sealed record AllTasksFinished : DownloadPipelineNotice
    {
        public static readonly AllTasksFinished Instance = new();
    }

    public sealed record WorkExtracted(DownloadWorkTask Work) : DownloadPipelineNotice;

    public sealed record WorkCompleted(DownloadWorkTask Work) : DownloadPipelineNotice;
}
