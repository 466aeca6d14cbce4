/*
 * Message carrying one required work identifier that must be set in its object initializer.
 */
namespace GarsaTec.Models.Messages;

public class ChangeFileLinkMessage
{
    public required string WorkId { get; set; }
}
