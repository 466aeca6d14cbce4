/*
 * Serializes an UpdateVersionInfo object under the "updateVersionInfo" command.
 */
using GarsaTec.Models;

namespace GarsaTec.Bridges;

public class UpdateVersionInfoBridge
{

    public static string GetMessage(UpdateVersionInfo updateVersionInfo)
    {
        return BridgeMessage<UpdateVersionInfo>.serialize("updateVersionInfo", updateVersionInfo);
    }

}
