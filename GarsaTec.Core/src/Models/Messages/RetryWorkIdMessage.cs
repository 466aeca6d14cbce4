/*
 * Message payload holding the WorkId of the work to retry.
 */
namespace GarsaTec.Models.Messages
{
    public class RetryWorkIdMessage
    {
        public required string WorkId { get; set; }
    }
}
