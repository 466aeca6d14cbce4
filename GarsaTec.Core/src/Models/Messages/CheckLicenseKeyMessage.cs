/*
 * Message pairing a required site identifier with a required work identifier.
 */
namespace GarsaTec.Models.Messages;

public class CheckLicenseKeyMessage
{
    public required string SiteId { get; set; }
    public required string WorkId { get; set; }
}
