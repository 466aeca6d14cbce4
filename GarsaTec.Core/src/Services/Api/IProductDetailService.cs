/*
 * Fetches details for a work id as a nullable array; an omitted locale is ja_JP, and fields and
 * isAna may be omitted too.
 */
using System.Threading.Tasks;
using GarsaTec.Models.ApiResponses;

namespace GarsaTec.Services.Api;

public interface IProductDetailService
{
    Task<ProductDetail[]?> Execute(string workId,
        Constants.LanguageEnum.LanguageEvnelinEnum locale = Constants.LanguageEnum.LanguageEvnelinEnum.ja_JP,
        string fields = "", bool isAna = false);
}
