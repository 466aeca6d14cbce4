/*
 * Sends a progress value as a double under "updateProgress".
 */
namespace GarsaTec.Bridges;

public class UpdateProgressBridge
{

    public static string GetBridgeMessage(double updateProgress)
    {
        return BridgeMessage<double>.serialize("updateProgress", updateProgress);
    }

}
