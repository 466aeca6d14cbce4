/*
 * Two ways to fetch one page of the purchase list, plain or with retry; both default to ja_JP and
 * page 1, and either may return null.
 */
using System.Threading.Tasks;
using GarsaTec.Models.ApiResponses;

namespace GarsaTec.Services.Api;

public interface IPurchaseListService
{
    Task<PurchaseListResponse?> Execute(
        Constants.LanguageEnum.LanguageEvnelinEnum locale = Constants.LanguageEnum.LanguageEvnelinEnum.ja_JP,
        int page = 1);

    Task<PurchaseListResponse?> ExecuteWithRetry(
        Constants.LanguageEnum.LanguageEvnelinEnum locale = Constants.LanguageEnum.LanguageEvnelinEnum.ja_JP,
        int page = 1);
}
