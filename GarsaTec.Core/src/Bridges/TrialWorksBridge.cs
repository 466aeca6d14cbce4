/*
 * Serializes a list of Work records under the "trialWorks" command. SetList only returns the
 * string and changes no state.
 */
using System.Collections.Generic;
using GarsaTec.Models.LiteDB;

namespace GarsaTec.Bridges;

public static class TrialWorksBridge
{
    public static string SetList(List<Work> works)
    {
        return BridgeMessage<List<Work>>.serialize("trialWorks", works);
    }
}
