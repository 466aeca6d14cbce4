/*
 * Maps each filter button field to its localized caption from the project resources, as an
 * extension method callable on the enum value itself.
 */
using GarsaTec.Properties;

namespace GarsaTec.Constants;

public static class FilterButtonText
{
    public static string GetText(this FilterButtonEnum.FilterButtonFieldEnum field)
    {
        // Comic shows the Images caption and Voice the Audio caption; any value outside the six
        // listed cases yields an empty string rather than an exception.
        return field switch
        {
            FilterButtonEnum.FilterButtonFieldEnum.All => Resources.All,
            FilterButtonEnum.FilterButtonFieldEnum.Game => Resources.Games,
            FilterButtonEnum.FilterButtonFieldEnum.Comic => Resources.Images,
            FilterButtonEnum.FilterButtonFieldEnum.Video => Resources.Video,
            FilterButtonEnum.FilterButtonFieldEnum.Voice => Resources.Audio,
            FilterButtonEnum.FilterButtonFieldEnum.Etc => Resources.Misc,
            _ => ""
        };
    }
}
