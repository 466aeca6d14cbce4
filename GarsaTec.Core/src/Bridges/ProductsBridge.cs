/*
 * Sends a product list under the "products" command, together with the keepPage and hasFetchError
 * flags exactly as given.
 */
using System.Collections.Generic;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Models.ToClient;

namespace GarsaTec.Bridges;

public static class ProductsBridge
{
    public static string GetBridgeMessage(List<Product> products, bool keepPage, bool hasFetchError)
    {
        return BridgeMessage<ProductsMessage>.serialize("products", new ProductsMessage
        {
            Products = products,
            KeepPage = keepPage,
            HasFetchError = hasFetchError
        });
    }
}
