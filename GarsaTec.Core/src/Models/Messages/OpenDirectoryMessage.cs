/*
 * Message payload carrying the directory Path to open.
 */
namespace GarsaTec.Models.Messages
{
    public class OpenDirectoryMessage
    {
        public required string Path { get; set; }
    }
}
