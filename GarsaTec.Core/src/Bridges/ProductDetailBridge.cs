/*
 * Bundles a work id, its product detail and an optional upgrade date into a ProductDetailMessage
 * sent under "productDetail". A null upgradeDate is passed through as null.
 */
using System;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Models.ToClient;

namespace GarsaTec.Bridges;

public static class ProductDetailBridge
{
    public static string GetBridgeMessage(string workId, ProductDetail productDetail, DateTime? upgradeDate)
    {
        return BridgeMessage<ProductDetailMessage>.serialize("productDetail", new ProductDetailMessage
        {
            WorkId = workId,
            ProductDetail = productDetail,
            UpgradeDate = upgradeDate
        });
    }
}
