/*
 * Message payload for starting a game: a Path, its WorkId and the chosen ProfileGuid.
 */
namespace GarsaTec.Models.Messages
{
    public class StartGameMessage
    {
        public required string Path { get; set; }
        public required string WorkId { get; set; }
        public required string ProfileGuid { get; set; }
    }
}
