/*
 * Message payload for an unlink request, holding only a WorkId.
 */
namespace GarsaTec.Models.Messages
{
    public class UnlinkMessage
    {
        public required string WorkId { get; set; }
    }
}
