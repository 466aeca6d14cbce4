/*
 * Sends the given order as the command name, with empty-string data.
 */
namespace GarsaTec.Bridges;

public class OrderOnlyBridge
{
    public static string GetMessage(string order)
    {
        return BridgeMessage<string>.serialize(order, "");
    }
}
