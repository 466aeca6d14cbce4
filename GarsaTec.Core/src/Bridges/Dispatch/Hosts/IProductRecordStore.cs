/*
 * Record access for bridge handlers, keyed by work id; UnlinkHandler scans GetAll for a match,
 * then writes its changed record back through Upsert.
 */
using System.Collections.Generic;
using GarsaTec.Models.LiteDB;

namespace GarsaTec.Bridges.Dispatch.Hosts;

// Application-owned library data for the shared bridge dispatch.
public interface IProductRecordStore
{
    IReadOnlyList<ProductAdditionalInfo> GetAll();
    ProductAdditionalInfo? Find(string workId);
    ProductAdditionalInfo? GetReloaded(string workId);
    bool RepairMissingDownloadPath(string workId);
    bool CheckDownloaded(string workId);
    void Upsert(ProductAdditionalInfo record);
}
