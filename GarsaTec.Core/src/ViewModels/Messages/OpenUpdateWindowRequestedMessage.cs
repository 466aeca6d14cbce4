/*
 * Parameterless message record asking for the update window to open.
 */
namespace GarsaTec.ViewModels.Messages;

public sealed record OpenUpdateWindowRequestedMessage();
