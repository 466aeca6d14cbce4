/*
 * Holds one enabled flag, which is false when not assigned.
 */
namespace GarsaTec.Models;

public class StartupRegistryModel
{
    public bool enabled { get; set; }
}
