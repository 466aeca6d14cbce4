/*
 * Posts the whole trial work list from the store, copied into an array at the moment of the
 * request.
 */
using GarsaTec.Bridges.Dispatch.Hosts;

namespace GarsaTec.Bridges.Dispatch.Handlers;

/// <summary>体験版の一覧を返す。</summary>
public sealed class TrialWorksHandler(IBridgeResponder responder, ITrialWorkStore trialWorks) : ICommandHandler
{
    public string Command => "trialWorks";

    public Task HandleAsync(BridgeRequest request)
    {
        responder.Post(TrialWorksBridge.SetList([.. trialWorks.GetAll()]));
        return Task.CompletedTask;
    }
}
