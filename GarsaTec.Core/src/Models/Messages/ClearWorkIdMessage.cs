/*
 * Message whose sole required property is a work identifier string.
 */
namespace GarsaTec.Models.Messages;

public class ClearWorkIdMessage
{
    public required string WorkId { get; set; }
}
