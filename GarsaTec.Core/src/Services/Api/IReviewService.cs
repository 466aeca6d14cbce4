/*
 * Fetches one page of reviews, page 1 when none is given.
 */
using System.Threading.Tasks;
using GarsaTec.Models.ApiResponses;

namespace GarsaTec.Services.Api;

public interface IReviewService
{
    Task<ReviewResponse?> Execute(int page = 1);
}
