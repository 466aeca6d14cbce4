/*
 * Handles the channel command by fetching a work's channel page, pulling the JSON object embedded
 * in its HTML, and using the play ID found there to search for related items. The search results
 * hold two item kinds, and each is mapped to a common item whose URL is built from a configurable
 * domain. The combined list is then posted back through the responder. A per-instance flag drops
 * requests that arrive while one is still in flight, and any failure is only logged, so the caller
 * then gets no reply.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Models.Messages;

namespace GarsaTec.Bridges.Dispatch.Handlers
{
    /// <summary>
    /// 「チャンネル」コマンド。作品の配信チャンネルを取得して一覧を返す。
    /// 取得中に再要求されたら後続を捨てる(<c>_getChannelLock</c>)。
    /// </summary>
    public sealed class ChannelHandler : ICommandHandler
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IBridgeResponder responder;
        private readonly IBridgeApi api;
        private readonly System.Func<string> getChannelDomain;

        /// <summary>
        /// True while a request is being processed. It is set before the first await and cleared in
        /// the finally block, so an exception still releases it.
        /// </summary>
        private bool _getChannelLock;

        public ChannelHandler(
            IBridgeResponder responder,
            IBridgeApi api,
            System.Func<string> getChannelDomain)
        {
            this.responder = responder;
            this.api = api;
            this.getChannelDomain = getChannelDomain;
        }

        public string Command => "channel";

        public async Task HandleAsync(BridgeRequest request)
        {
            // A request that arrives during an earlier one's awaits returns here without posting
            // anything.
            if (_getChannelLock)
            {
                return;
            }

            _getChannelLock = true;
            try
            {
                ExpandoObject dynamicObject;
                IEnumerable<ChannelCommonItem> matomeChannelItems;
                IEnumerable<ChannelCommonItem> talkChannelItems;

                try
                {
                    var channel = request.GetData<ChannelMessage>();
                    var workId = channel.WorkId;

                    // HTML に埋め込まれた JSON を正規表現で取り出す
                    var htmlResult = await api.GetChannelContentAsync(workId);
                    // The match is greedy, running from the first '{' to the last '}' on one line,
                    // since '.' does not cross line breaks. For 'x = {"a":{"b":1}};' it yields the
                    // whole outer object. No match makes the indexer throw, and the catch below
                    // logs that.
                    var jsonStringObject = Regex.Matches(htmlResult, @"\{(.+)\}")[0].Value;
                    dynamicObject = JsonSerializer.Deserialize<ExpandoObject>(jsonStringObject);

                    var channelResponse = new ChannelResponse(dynamicObject);

                    var jsonResult = await api.SearchChannelAsync(channelResponse.PlayId);
                    var channelSearchResponse = JsonSerializer.Deserialize<ChannelSearchResponse>(jsonResult);

                    if (channelSearchResponse == null)
                    {
                        throw new InvalidDataException("チャンネルの検索結果が null です");
                    }

                    // Read per request, so a changed domain applies to the next call. The value is
                    // joined directly before 'matome/' or 'talk/', so it must carry its own
                    // trailing separator.
                    var channelDomain = getChannelDomain();

                    matomeChannelItems = (channelSearchResponse.Matome?.Items ?? System.Array.Empty<MatomeItem>())
                        .Select(item => new ChannelCommonItem
                        {
                            Id = item.Id,
                            ItemType = ChannelItemTypeEnum.Matome,
                            Title = item.Title,
                            Url = $"{channelDomain}matome/{item.Id}",
                            Date = item.UpdatedAt
                        });

                    // Talk items take their date from LastResDate, while matome items use
                    // UpdatedAt. A missing section becomes an empty sequence.
                    talkChannelItems = (channelSearchResponse.Talk?.Items ?? System.Array.Empty<TalkItem>())
                        .Select(item => new ChannelCommonItem
                        {
                            Id = item.Id,
                            ItemType = ChannelItemTypeEnum.Talk,
                            Title = item.Title,
                            Url = $"{channelDomain}talk/{item.Id}",
                            Date = item.LastResDate
                        });

                    // Matome items come first in the posted list, followed by talk items.
                    var channelList = matomeChannelItems.Concat(talkChannelItems);
                    responder.Post(ChannelBridge.GetBridgeMessage(channelList, workId, channelResponse.PlayId));
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            }
            finally
            {
                _getChannelLock = false;
            }
        }
    }
}
