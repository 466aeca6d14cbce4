/*
 * Message asking the UI to show additional info, keyed by string.
 */
using System.Collections.Generic;
using GarsaTec.Models.LiteDB;

namespace GarsaTec.ViewModels.Messages;

public sealed record ShowDownloadAdditionalInfoRequestedMessage(
    Dictionary<string, ProductAdditionalInfo> AdditionalInfo);
