/*
 * Registers a rating for a work id and returns a nullable response.
 */
using System.Threading.Tasks;

namespace GarsaTec.Services.Api;

public interface IReviewRegisterService
{
    Task<GarsaTec.Models.ApiResponses.ReviewRegisterResponse?> Execute(string workId, int rate);
}
