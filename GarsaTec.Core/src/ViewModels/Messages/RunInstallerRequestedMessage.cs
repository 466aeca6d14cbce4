/*
 * Message record carrying the path of an installer to run.
 */
namespace GarsaTec.ViewModels.Messages;

public sealed record RunInstallerRequestedMessage(string InstallerPath);
