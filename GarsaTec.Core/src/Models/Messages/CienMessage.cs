/*
 * Message carrying one required maker identifier string.
 */
namespace GarsaTec.Models.Messages;

public class CienMessage
{
    public required string MakerId { get; set; }
}
