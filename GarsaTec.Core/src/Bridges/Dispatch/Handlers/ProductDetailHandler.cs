/*
 * Answers a product detail request by posting the fetched detail with the newest release date
 * among revisions that are not price-only changes. It then asks the record store to repair a
 * missing download path and posts the saved additional info when a record exists.
 */
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.Messages;

namespace GarsaTec.Bridges.Dispatch.Handlers;

/// <summary>商品詳細(および追加情報)を返す。</summary>
public sealed class ProductDetailHandler(IBridgeResponder responder, IBridgeApi api, IProductRecordStore records) : ICommandHandler
{
    public string Command => "productDetail";

    public async Task HandleAsync(BridgeRequest request)
    {
        ProductDetailMessage message = request.GetData<ProductDetailMessage>();
        GarsaTec.Models.ApiResponses.ProductDetail detail = await api.GetProductDetailAsync(message.WorkId);

        // 価格改定だけの配信は最終更新日に含めない
        IEnumerable<DateTime> releaseDates = (await api.GetProductRevisionsAsync(message.WorkId) ?? [])
            .Where(x => !(x.ContentUpdateType ?? []).Any(type => type == "価格改定"))
            .Select(x => x.ReleaseDate)
            .OfType<string>()
            .Select(releaseDate => DateTime.ParseExact(releaseDate, "yyyy年MM月dd日", null));

        // When every revision was filtered out, the message carries null instead of a date.
        DateTime? latestReleaseDate = releaseDates.Any() ? releaseDates.Max() : null;

        responder.Post(ProductDetailBridge.GetBridgeMessage(message.WorkId, detail, latestReleaseDate));

        records.RepairMissingDownloadPath(message.WorkId);

        // 保存済みなら追加情報も返す
        GarsaTec.Models.LiteDB.ProductAdditionalInfo? info = records.GetReloaded(message.WorkId);
        if (info is not null)
        {
            responder.Post(AdditionalInfoBridge.GetBridgeMessage(info));
        }
    }
}
