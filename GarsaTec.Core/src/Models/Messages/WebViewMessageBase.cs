/*
 * Generic envelope pairing a Command string with a payload of type T.
 */
namespace GarsaTec.Models.Messages
{
    public sealed class WebViewMessageBase<T>
    {
        public required string Command { get; set; }
        public required T Data { get; set; }
    }
}
