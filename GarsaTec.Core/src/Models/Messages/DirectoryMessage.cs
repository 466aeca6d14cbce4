/*
 * Message payload naming a directory by its Name.
 */
namespace GarsaTec.Models.Messages
{
    public class DirectoryMessage
    {
        public required string Name { get; set; }
    }
}
