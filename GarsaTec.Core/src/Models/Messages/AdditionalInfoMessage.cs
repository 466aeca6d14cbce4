/*
 * Message object carrying only a required work identifier string.
 */
namespace GarsaTec.Models.Messages;

public class AdditionalInfoMessage
{
    public required string WorkId { get; set; }
}
