/*
 * Sends the total loading count under the "totalLoading" command.
 */
namespace GarsaTec.Bridges;

public static class TotalLoadingBridge
{
    public static string GetBridgeMessage(int count)
    {
        return BridgeMessage<int>.serialize("totalLoading", count);
    }
}
