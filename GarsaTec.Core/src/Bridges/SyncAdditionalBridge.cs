/*
 * Serializes a dictionary of ProductAdditionalInfo entries by key under the "syncAdditional"
 * command.
 */
using System.Collections.Generic;
using GarsaTec.Models.LiteDB;

namespace GarsaTec.Bridges;

public class SyncAdditionalBridge
{
    public static string GetBridgeMessage(Dictionary<string, ProductAdditionalInfo> additional)
    {
        return BridgeMessage<Dictionary<string, ProductAdditionalInfo>>
            .serialize("syncAdditional", additional);
    }
}
