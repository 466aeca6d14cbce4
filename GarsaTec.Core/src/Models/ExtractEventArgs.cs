/*
 * Event argument carrying one settable integer progress value to event handlers.
 */
namespace GarsaTec.Models;

public class ExtractEventArgs : EventArgs
{
    public int progress { get; set; }
}
