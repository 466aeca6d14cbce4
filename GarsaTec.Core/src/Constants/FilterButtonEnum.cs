/*
 * Nests the filter enum in a static class; callers qualify it as
 * FilterButtonEnum.FilterButtonFieldEnum.
 */
namespace GarsaTec.Constants;

public static class FilterButtonEnum
{
    public enum FilterButtonFieldEnum
    {
        All,
        Game,
        Comic,
        Video,
        Voice,
        Etc,
        Null
    }
}
