/*
 * Builds the "channel" message for a work id and a play id. Only channel items whose Url passes
 * UriUtil.IsAllowedEvnelinUri are included in ChannelFeeds.
 */
using NLog;
using System.Collections.Generic;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Utilities;

namespace GarsaTec.Bridges;

public class ChannelBridge
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public static string GetBridgeMessage(IEnumerable<ChannelCommonItem> channelItems, string workId, string playId)
    {
        var message = new ChannelResponseMessage
        {
            PlayId = playId,
            WorkId = workId,
            ChannelFeeds = FilterAllowedFeeds(channelItems)
        };

        return BridgeMessage<ChannelResponseMessage>.serialize("channel", message);
    }

    public static List<ChannelCommonItem> FilterAllowedFeeds(IEnumerable<ChannelCommonItem> channelItems)
    {
        var allowedFeeds = new List<ChannelCommonItem>();

        foreach (var item in channelItems)
        {
            // Disallowed items are logged by id and skipped. Kept items stay in input order, and
            // an input with no allowed items yields an empty list, not null.
            if (!UriUtil.IsAllowedEvnelinUri(item.Url))
            {
                Logger.Warn($"DLチャンネルの URL が許可されていないため除外します: id={item.Id}");
                continue;
            }

            allowedFeeds.Add(item);
        }

        return allowedFeeds;
    }
}
