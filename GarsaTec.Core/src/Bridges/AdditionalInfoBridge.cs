using GarsaTec.Models.LiteDB;

namespace GarsaTec.Bridges;

public class AdditionalInfoBridge
{
    public static string GetBridgeMessage(ProductAdditionalInfo additionalInfo)
    {
        var message = BridgeMessage<ProductAdditionalInfo>.serialize("additionalInfo", additionalInfo);
        return message;
    }
}
