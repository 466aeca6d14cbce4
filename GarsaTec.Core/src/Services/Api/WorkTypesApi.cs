/*
 * Fetches work types in the current locale and turns them into a map from each value to its
 * category id passed through Capitalize.Execute.
 */
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.Http;
using GarsaTec.Services.Kvs;
using GarsaTec.Utilities;

namespace GarsaTec.Services.Api;

/// <summary>
/// 作品区分API のクライアント側共通ヘルパー
/// </summary>
public static class WorkTypesApi
{
    /// <summary>作品区分を取得(応答が無い場合は空のリスト)</summary>
    public static async Task<List<WorkType>?> Kick()
    {
        var languageService = new LanguageService();
        var response = await ApiClients.Get<IWorkTypeService>().Execute(languageService.GetLocale());
        // A null reply becomes an empty list, but a reply without data yields null; both end as an
        // empty dictionary after ToDictionary.
        return response == null ? new List<WorkType>() : response.Data?.AllWorkTypes;
    }

    /// <summary>value →作品区分名(先頭大文字)の辞書</summary>
    public static async Task<Dictionary<string, string>> GetWorkTypeDictionary()
        => ToDictionary(await Kick());

    internal static Dictionary<string, string> ToDictionary(List<WorkType>? workTypes)
    {
        var dictionary = new Dictionary<string, string>();
        if (workTypes != null)
        {
            foreach (var workType in workTypes)
            {
                // Entries with a null item, value or category id are skipped, and a repeated value
                // keeps the last category seen.
                if (workType != null && workType.Value != null && workType.CategoryId != null)
                {
                    dictionary[workType.Value] = Capitalize.Execute(workType.CategoryId);
                }
            }
        }

        return dictionary;
    }
}
