/*
 * Message asking the UI to show the given list of download work tasks.
 */
using System.Collections.Generic;
using GarsaTec.Models.Messages;

namespace GarsaTec.ViewModels.Messages;

public sealed record ShowDownloadQueueRequestedMessage(List<DownloadWorkTask> Tasks);
