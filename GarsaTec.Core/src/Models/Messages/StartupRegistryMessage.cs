/*
 * Message payload with one Enabled flag for the startup registry setting.
 */
namespace GarsaTec.Models.Messages
{
    public class StartupRegistryMessage
    {
        public required bool Enabled { get; set; }
    }
}
