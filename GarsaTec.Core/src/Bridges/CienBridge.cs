/*
 * Sends a maker id with its list of Cien entries under the "cien" command. The dispatcher also
 * uses this command name for its null-data failure reply.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using GarsaTec.Models.ApiResponses;

namespace GarsaTec.Bridges;

public static class CienBridge
{
    public static string GetBridgeMessage(string makerId, List<Cien> ciens)
    {
        var response = new CienResponseMessage
        {
            Ciens = ciens,
            MakerId = makerId
        };

        return BridgeMessage<CienResponseMessage>.serialize(
            "cien", response);
    }
}
