/*
 * Serializes the given local emulator profiles as a list under the "localEmulatorProfiles"
 * command.
 */
using GarsaTec.Models.Messages;
using System.Collections.Generic;

namespace GarsaTec.Bridges;

public static class LocalEmulatorProfilesBridge
{
    public static string GetBridgeMessage(List<LocalEmulatorProfile> profiles)
    {
        return BridgeMessage<List<LocalEmulatorProfile>>.serialize("localEmulatorProfiles", profiles);
    }
}
