/*
 * Message payload carrying a language Code.
 */
namespace GarsaTec.Models.Messages
{
    public class LanguageMessage
    {
        public required string Code { get; set; }
    }
}
