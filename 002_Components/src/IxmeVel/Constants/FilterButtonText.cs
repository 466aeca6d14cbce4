using GarsaTec.Properties;

namespace GarsaTec.Constants;

public static class FilterButtonText
{
    public static string GetText(this FilterButtonEnum.FilterButtonFieldEnum field)
    {
        return field switch
        {
            FilterButtonEnum.FilterButtonFieldEnum.All => Resources.All,
            FilterButtonEnum.FilterButtonFieldEnum.Games => Resources.Games,
            FilterButtonEnum.FilterButtonFieldEnum.Images => Resources.Images,
            FilterButtonEnum.FilterButtonFieldEnum.Video => Resources.Video,
            FilterButtonEnum.FilterButtonFieldEnum.Audio => Resources.Audio,
            FilterButtonEnum.FilterButtonFieldEnum.Others => Resources.Misc,
            _ => ""
        };
    }
}
