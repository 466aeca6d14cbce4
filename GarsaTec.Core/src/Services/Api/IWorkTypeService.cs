/*
 * Fetches work types for a locale that must be given; the result may be null.
 */
using System.Threading.Tasks;
using GarsaTec.Models.ApiResponses;

namespace GarsaTec.Services.Api;

public interface IWorkTypeService
{
    Task<WorkTypeResponse?> Execute(Constants.LanguageEnum.LanguageEvnelinEnum locale);
}
