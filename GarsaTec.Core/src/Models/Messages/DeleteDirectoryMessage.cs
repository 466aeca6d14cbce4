/*
 * Message naming a path and its work identifier, plus a required trial flag.
 */
namespace GarsaTec.Models.Messages;

public class DeleteDirectoryMessage
{
    public required string Path { get; set; }
    public required string WorkId { get; set; }
    public required bool IsTrial { get; set; }
}
