/*
 * Serializes a list of WorkType items under the "workTypes" command.
 */
using System.Collections.Generic;
using GarsaTec.Models.ApiResponses;

namespace GarsaTec.Bridges;

public static class WorkTypeBridge
{
    public static string GetBridgeMessage(List<WorkType> workTypes)
    {
        return BridgeMessage<List<WorkType>>.serialize("workTypes", workTypes);
    }
}
