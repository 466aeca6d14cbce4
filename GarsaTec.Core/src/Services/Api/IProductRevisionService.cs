/*
 * Fetches one page of a work's revisions as a nullable response.
 */
using System.Threading.Tasks;
using GarsaTec.Models.ApiResponses;

namespace GarsaTec.Services.Api;

public interface IProductRevisionService
{
    Task<ProductRevisionResponse?> Execute(string workId, int page);
}
