/*
 * Wraps filter-bar event data into a serialized bridge message tagged "filters".
 */
using GarsaTec.CustomEventArgs;

namespace GarsaTec.Bridges;

public static class FilterBarBridge
{
    public static string SetFilters(FilterBarEventArgs filters)
    {
        return BridgeMessage<FilterBarEventArgs>.serialize(
            "filters",
            filters
        );
    }
}
