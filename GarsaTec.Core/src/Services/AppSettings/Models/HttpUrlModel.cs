namespace GarsaTec.Services.AppSettings.Models;

// Base URLs and well-known endpoints, read from the `http` section of the
// configuration. There are deliberately no defaults, so a missing key
// surfaces as a blank URL rather than a hardcoded host.
public class HttpUrlModel
{
    /// <summary>
    /// TrialDomain is the only nullable URL. The others default to empty strings and
    /// ExternalLoginHosts to an empty array.
    /// </summary>
    public string? TrialDomain { get; set; }
    public string LoginDomain { get; set; } = string.Empty;
    public string ApiDomain { get; set; } = string.Empty;
    public string ProductWebDomain { get; set; } = string.Empty;
    public string WebDomain { get; set; } = string.Empty;
    public string ChannelDomain { get; set; } = string.Empty;
    public string CienDomain { get; set; } = string.Empty;
    public string ViewerDomain { get; set; } = string.Empty;
    public string DownloadDomain { get; set; } = string.Empty;
    public string CustomerDomain { get; set; } = string.Empty;
    public string[] ExternalLoginHosts { get; set; } = System.Array.Empty<string>();
}
