/*
 * Adapts a delegate to ICommandHandler for a fixed command name.
 */
using System;
using System.Threading.Tasks;

namespace GarsaTec.Bridges.Dispatch;

public sealed class DelegateCommandHandler : ICommandHandler
{
    private readonly Func<BridgeRequest, Task> _handle;

    public DelegateCommandHandler(string command, Func<BridgeRequest, Task> handle)
    {
        _handle = handle;
        Command = command;
    }

    /// <summary>
    /// A synchronous handler is wrapped so it returns a completed task. Its exceptions are thrown
    /// from HandleAsync itself rather than returned as a faulted task.
    /// </summary>
    public DelegateCommandHandler(string command, Action<BridgeRequest> handle)
        : this(command, request =>
        {
            handle(request);
            return Task.CompletedTask;
        })
    {
    }

    public string Command { get; }

    public Task HandleAsync(BridgeRequest request) => _handle(request);
}
