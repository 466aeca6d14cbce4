/*
 * Sends the current loading count under the "currentLoading" command.
 */
namespace GarsaTec.Bridges;

public static class CurrentLoadingBridge
{
    public static string GetBridgeMessage(int count)
    {
        return BridgeMessage<int>.serialize("currentLoading", count);
    }
}
