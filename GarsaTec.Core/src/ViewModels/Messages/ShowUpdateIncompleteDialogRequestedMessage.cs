/*
 * Message record asking for the update-incomplete dialog, carrying its reason.
 */
using GarsaTec.Constants;

namespace GarsaTec.ViewModels.Messages;

public sealed record ShowUpdateIncompleteDialogRequestedMessage(UpdateIncompleteEnum Reason);
