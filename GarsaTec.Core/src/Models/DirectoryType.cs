/*
 * Picks the library or cache directory; the zero value, and so the default, is Library.
 */
namespace GarsaTec.Models
{
    public enum DirectoryType
    {
        Library,
        Cache,
    }
}
