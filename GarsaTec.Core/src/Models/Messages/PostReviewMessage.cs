/*
 * Message payload pairing a WorkId with a numeric Rate, whose range is not checked here.
 */
namespace GarsaTec.Models.Messages
{
    public class PostReviewMessage
    {
        public required string WorkId { get; set; }
        public required int Rate { get; set; }
    }
}
