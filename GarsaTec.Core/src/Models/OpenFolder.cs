/*
 * Holds a folder path that must be assigned yet may be null.
 */
namespace GarsaTec.Models;

public class OpenFolder
{
    public required string? Path { get; set; }
}
