using System.Threading.Tasks;

namespace GarsaTec.Bridges.Dispatch;

// Serves a bridge message command.
public interface ICommandHandler
{
    string Command { get; }
    /// <summary>
    /// Exceptions thrown in a handler surface through the returned task to whoever awaits it.
    /// </summary>
    Task HandleAsync(BridgeRequest request);
}
