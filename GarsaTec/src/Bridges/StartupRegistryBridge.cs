/*
 * Reports whether startup is enabled by asking StartupRegistry and serializing the result as a
 * "startupRegistry" bridge message.
 */
using GarsaTec.Models;
using GarsaTec.Utilities;

namespace GarsaTec.Bridges;

public class StartupRegistryBridge
{
    /// <summary>
    /// One StartupRegistry per bridge instance, queried anew on each GetStartupRegistry call.
    /// </summary>
    private readonly StartupRegistry _startupRegistry = new();

    public string GetStartupRegistry()
    {
        var startupRegistry = new StartupRegistryModel
        {
            enabled = _startupRegistry.GetStartupCondition(),
        };
        return BridgeMessage<StartupRegistryModel>.serialize(
            "startupRegistry",
            startupRegistry
        );
    }
}
