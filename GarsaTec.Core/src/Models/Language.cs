/*
 * Holds one nullable language identifier string in a settable property.
 */
namespace GarsaTec.Models;

public class Language
{
    public string? languageId { get; set; }
}
