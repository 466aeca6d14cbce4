/*
 * Parameterless navigation message records that signal purely by their type.
 */
namespace GarsaTec.ViewModels.Messages;

public sealed record GoBackRequestedMessage;

public sealed record GoForwardRequestedMessage;

public sealed record GoHomeRequestedMessage;

public sealed record ReloadRequestedMessage;
