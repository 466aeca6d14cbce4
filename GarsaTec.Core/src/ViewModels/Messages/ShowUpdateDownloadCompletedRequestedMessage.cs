/*
 * Message record with no data, signaling the update download finished.
 */
namespace GarsaTec.ViewModels.Messages;

public sealed record ShowUpdateDownloadCompletedRequestedMessage;
