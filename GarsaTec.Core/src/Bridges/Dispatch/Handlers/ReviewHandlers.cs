/*
 * getReview and postReview share one ReviewCache holding the per-work rating map, which starts as
 * an empty map. getReview replaces the map on every call. postReview registers a rating, adds it
 * to the cached map and posts the whole map.
 */
using NLog;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.Messages;
using Logger = NLog.Logger;

namespace GarsaTec.Bridges.Dispatch.Handlers;

/// <summary>評価値の一覧を保持する(getReview / postReview の共有状態)。</summary>
public sealed class ReviewCache
{
    /// <summary>WorkId をキー、評価値を値とした一覧。取得できなかった場合は <c>null</c>。</summary>
    public Dictionary<string, int>? Reviews { get; set; } = new();
}

/// <summary>評価値の一覧を取得して返す。</summary>
public sealed class GetReviewHandler(IBridgeResponder responder, IBridgeApi api, ReviewCache cache) : ICommandHandler
{
    public string Command => "getReview";

    public async Task HandleAsync(BridgeRequest request)
    {
        // 常に最新を取得するため毎回更新
        cache.Reviews = await api.GetReviewsAsync();
        // A failed fetch leaves the cache null and posts nothing, which makes the next postReview
        // fetch the list again.
        if (cache.Reviews is not null)
        {
            responder.Post(ReviewBridge.GetBridgeMessage(cache.Reviews));
        }
    }
}

/// <summary>評価値を登録して返す。</summary>
public sealed class PostReviewHandler(IBridgeResponder responder, IBridgeApi api, ReviewCache cache) : ICommandHandler
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public string Command => "postReview";

    public async Task HandleAsync(BridgeRequest request)
    {
        PostReviewMessage review = request.GetData<PostReviewMessage>();
        GarsaTec.Models.ApiResponses.ReviewRegisterResponse? response = await api.PostReviewAsync(review.WorkId, review.Rate);
        // On failure neither the cache nor the client's list changes.
        if (response is null || !response.Success)
        {
            Logger.Warn("評価を登録できませんでした(応答 " + (response is null ? "なし" : "失敗") + ")");
            return;
        }

        // 一覧が空なら取得し直してから返す
        if (cache.Reviews is null || cache.Reviews.Count <= 0)
        {
            // An empty map is also refetched, so the new rating is added to a freshly fetched list
            // rather than to an empty one.
            Dictionary<string, int>? fetched = await api.GetReviewsAsync();
            if (fetched is null)
            {
                Logger.Warn("評価の登録の後に評価の一覧を取得できませんでした");
                return;
            }

            cache.Reviews = fetched;
        }

        // The new rating overwrites any earlier one for the work. Example: a cache of A=3 plus a
        // posted B=5 gives A=3 and B=5 without refetching.
        cache.Reviews[review.WorkId] = review.Rate;
        responder.Post(ReviewBridge.GetBridgeMessage(cache.Reviews));
    }
}
