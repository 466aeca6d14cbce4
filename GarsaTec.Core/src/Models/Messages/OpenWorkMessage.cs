/*
 * Message payload naming a work by WorkId together with its Trial flag.
 */
namespace GarsaTec.Models.Messages
{
    public class OpenWorkMessage
    {
        public required string WorkId { get; set; }
        public required bool Trial { get; set; }
    }
}
