/*
 * Answers workTypes by fetching the list from the API and posting it to the requesting page; the
 * request data is not read.
 */
using System.Threading.Tasks;
using GarsaTec.Bridges.Dispatch.Hosts;

namespace GarsaTec.Bridges.Dispatch.Handlers;

// Every known work type with its display label.
public sealed class WorkTypesHandler : ICommandHandler
{
    private readonly IBridgeResponder _responder;
    private readonly IBridgeApi _api;

    public WorkTypesHandler(IBridgeResponder responder, IBridgeApi api)
    {
        _responder = responder;
        _api = api;
    }

    public string Command => "workTypes";

    public async Task HandleAsync(BridgeRequest request)
    {
        // If this throws, nothing is posted and the exception leaves HandleAsync.
        var types = await _api.GetWorkTypesAsync();
        _responder.Post(WorkTypeBridge.GetBridgeMessage(types));
    }
}
