/*
 * Returns the last '/'- or '.'-separated URL segment that contains a work ID pattern match, as the
 * whole segment, or null.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace GarsaTec.Utilities;

public static partial class ParseWorkIdFromUrl
{
    [GeneratedRegex(@"[RVB][JE]\d+")]
    private static partial Regex WorkIdRegex();
    
    public static string? Execute(string url)
    {
        var split = url.Split('/', '.');
        return split.LastOrDefault(word => WorkIdRegex().Match(word).Success);
    }
}
