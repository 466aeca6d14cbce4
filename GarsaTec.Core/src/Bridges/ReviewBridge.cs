/*
 * Serializes a string-to-int review map under the "reviews" command.
 */
using System.Collections.Generic;

namespace GarsaTec.Bridges;

public class ReviewBridge
{
    public static string GetBridgeMessage(Dictionary<string, int> reviewDictionary)
    {
        return BridgeMessage<Dictionary<string, int>>.serialize("reviews", reviewDictionary);
    }
}
