/*
 * Message with a single required work identifier string property.
 */
namespace GarsaTec.Models.Messages;

public class ChannelMessage
{
    public required string WorkId { get; set; }
}
