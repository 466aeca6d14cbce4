/*
 * Message payload with a single flag, KeepPage, and no other data.
 */
namespace GarsaTec.Models.Messages
{
    public class ProductsMessage
    {
        public required bool KeepPage { get; set; }
    }
}
