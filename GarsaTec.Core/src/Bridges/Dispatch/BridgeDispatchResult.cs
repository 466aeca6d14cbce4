namespace GarsaTec.Bridges.Dispatch;

// How a decoded bridge message ended.
public enum BridgeDispatchResult
{
    /// <summary>
    /// Handled is the first member, so a default BridgeDispatchResult reads as Handled.
    /// </summary>
    Handled,
    RejectedSource,
    UnknownCommand,
    // A handler threw while working on the message.
    Failed,
    TimedOut,
}
