/*
 * Fetches the purchased product list and posts it, records each listed work in the product record
 * store, and posts the resulting additional info map. Requests run through an AsyncRelayCommand,
 * which by default refuses a second execution while one is running. A request that arrives during
 * a fetch waits for it and reposts the cached result instead of starting another fetch.
 * _lastResult is shared by both paths and is cleared at the start of each fetch, so it only ever
 * holds the outcome of a completed fetch.
 */
using CommunityToolkit.Mvvm.Input;
using NLog;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Models.LiteDB;
using GarsaTec.Models.Messages;
using Logger = NLog.Logger;

namespace GarsaTec.Bridges.Dispatch.Handlers;

/// <summary>商品一覧を返す。</summary>
public sealed class ProductsHandler(
    IBridgeResponder responder,
    IBridgeApi api,
    IProductRecordStore records,
    ILibraryWindowHost host,
    TimeProvider timeProvider) : ICommandHandler
{
    /// <summary>商品一覧の取得の結果(購入済み作品一覧と、コマンドの戻り値となる追加情報)。</summary>
    private sealed record FetchResult(
        List<Product> Products,
        bool HasFetchError,
        Dictionary<string, ProductAdditionalInfo> AdditionalInfos);

    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public string Command => "products";

    private AsyncRelayCommand<BridgeRequest>? _fetchCommand;

    /// <summary>
    /// Created on first use and then kept, so every request sees the same command and its running
    /// state.
    /// </summary>
    private AsyncRelayCommand<BridgeRequest> FetchCommand => _fetchCommand ??= new(FetchAsync);

    private FetchResult? _lastResult;

    public async Task HandleAsync(BridgeRequest request)
    {
        if (FetchCommand.CanExecute(request))
        {
            await FetchCommand.ExecuteAsync(request);
        }
        else
        {
            // 取得中: 取得の終了を待ち、その結果を返す
            ProductsMessage message = request.GetData<ProductsMessage>();
            try
            {
                // ExecutionTask is the fetch already running. If it throws, the exception is only
                // logged here and _lastResult stays null, so this waiting request posts nothing.
                if (FetchCommand.ExecutionTask is { } task)
                {
                    await task;
                }
            }
            catch (Exception e)
            {
                Logger.Debug(e, "取得中の購入一覧の取得が例外で終わりました");
            }

            if (_lastResult is { } result)
            {
                // Uses this request's KeepPage, not the one from the request that started the
                // fetch.
                Post(result, message.KeepPage);
            }
        }
    }

    private async Task FetchAsync(BridgeRequest request)
    {
        host.ShowSyncProgress();
        try
        {
            ProductsMessage message = request.GetData<ProductsMessage>();
            _lastResult = null;

            List<Product>? products = await api.GetPurchasedProductsAsync();
            // A null list marks a fetch error: an empty list is posted with the error flag set.
            // The record pass below still runs on the empty list, so all stored records are still
            // returned and posted.
            responder.Post(ProductsBridge.GetBridgeMessage(products ?? [], message.KeepPage, products is null));

            Dictionary<string, ProductAdditionalInfo> additionalInfos = UpsertProductRecords(products ?? []);
            responder.Post(SyncAdditionalBridge.GetBridgeMessage(additionalInfos));
            _lastResult = new FetchResult(products ?? [], products is null, additionalInfos);
        }
        finally
        {
            host.HideSyncProgress();
        }
    }

    private void Post(FetchResult result, bool keepPage)
    {
        responder.Post(ProductsBridge.GetBridgeMessage(result.Products, keepPage, result.HasFetchError));
        responder.Post(SyncAdditionalBridge.GetBridgeMessage(result.AdditionalInfos));
    }

    /// <summary>取得できた作品について ProductRecord を登録・更新する。</summary>
    private Dictionary<string, ProductAdditionalInfo> UpsertProductRecords(List<Product> products)
    {
        try
        {
            Dictionary<string, ProductAdditionalInfo> existing = new();
            foreach (ProductAdditionalInfo a in records.GetAll())
            {
                // A later record with the same WorkId overwrites an earlier one in the map.
                existing[a.WorkId] = a;
            }

            // Taken once per pass, so every record created or renamed here gets the same
            // timestamp.
            DateTime now = timeProvider.GetUtcNow().LocalDateTime;
            foreach (Product p in products)
            {
                string workId = p.WorkId;
                if (workId is null)
                {
                    continue; // WorkId が null の行は保存しない
                }

                // Example: stored A and B, fetched A under a new name plus C. A is renamed and
                // saved, C is created, and the returned map holds A, B and C, so works missing
                // from the fetch stay in it.
                if (existing.TryGetValue(workId, out ProductAdditionalInfo? record))
                {
                    if (record.WorkName != p.WorkName)
                    {
                        record.WorkName = p.WorkName;
                        record.UpdatedAt = now;
                        records.Upsert(record);
                    }
                }
                else
                {
                    record = new ProductAdditionalInfo
                    {
                        WorkId = workId,
                        WorkName = p.WorkName,
                        Favorite = false,
                        Hidden = false,
                        CreatedAt = now,
                        UpdatedAt = now,
                    };
                    records.Upsert(record);
                    existing[record.WorkId] = record;
                }
            }

            return existing;
        }
        catch (Exception e)
        {
            // Records upserted before the exception stay stored, but an empty map is returned and
            // posted.
            Logger.Warn(e);
            return [];
        }
    }
}
