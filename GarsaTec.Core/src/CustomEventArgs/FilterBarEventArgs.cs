/*
 * Carries the filter bar's chosen categories and search text from JSON keys categories and
 * searchQuery. Both start empty, so a missing key leaves an empty array or string.
 */
using System.Text.Json.Serialization;
using static GarsaTec.Constants.FilterButtonEnum;

namespace GarsaTec.CustomEventArgs;
public class FilterBarEventArgs
{
    [JsonPropertyName("categories")]
    public FilterButtonFieldEnum[] Categories { get; set; } = [];


    [JsonPropertyName("searchQuery")]
    public string SearchQuery { get; set; } = "";
}
