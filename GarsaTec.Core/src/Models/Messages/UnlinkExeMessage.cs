/*
 * Message payload for unlinking an exe, holding only its WorkId.
 */
namespace GarsaTec.Models.Messages
{
    public class UnlinkExeMessage
    {
        public required string WorkId { get; set; }
    }
}
