/*
 * Message payload setting the RunAsAdmin flag for the work with that WorkId.
 */
namespace GarsaTec.Models.Messages
{
    public class SetRunAsAdminMessage
    {
        public required string WorkId { get; set; }
        public required bool RunAsAdmin { get; set; }
    }
}
