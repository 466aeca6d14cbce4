/*
 * Base history entry recording one required web view URI string.
 */
namespace GarsaTec.Models;

public class WebViewHistory
{
    public required string WebViewUri;
}
