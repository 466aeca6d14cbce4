/*
 * Message payload holding the WorkId of one product detail.
 */
namespace GarsaTec.Models.Messages
{
    public class ProductDetailMessage
    {
        public required string WorkId {get; set; }
    }
}
