/*
 * Wraps a product's additional info in a JSON bridge message under the command name
 * additionalInfo.
 */
using GarsaTec.Models.LiteDB;

namespace GarsaTec.Bridges;

public class AdditionalInfoBridge
{
    public static string GetBridgeMessage(ProductAdditionalInfo additionalInfo)
    {
        return BridgeMessage<ProductAdditionalInfo>.serialize("additionalInfo", additionalInfo);
    }
}
