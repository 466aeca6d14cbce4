/*
 * Holds a user's login and customer identifiers, language, and library and cache directory paths,
 * all optional.
 */
namespace GarsaTec.Models;

public class User
{
    public string? loginId { get; set; }
    public string? customerId { get; set; }
    public string? languageId { get; set; }
    public string? libraryDirectory { get; set; }
    public string? cacheDirectory { get; set; }
}
