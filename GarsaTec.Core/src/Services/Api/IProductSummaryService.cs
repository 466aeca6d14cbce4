/*
 * Fetches a work's summary by site id and work id, or null.
 */
using System.Threading.Tasks;
using GarsaTec.Models.ApiResponses;

namespace GarsaTec.Services.Api;

public interface IProductSummaryService
{
    Task<ProductSummary?> Execute(string siteId, string workId);
}
