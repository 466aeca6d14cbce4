namespace GarsaTec.Services.AppSettings.Models;

// Google Analytics 4 config, read from the `firebase` section of the
// configuration. There are deliberately no defaults for the keys.
public class FirebaseConfigModel
{
    public string MeasurementId { get; set; } = string.Empty;
    public string ApiSecret { get; set; } = string.Empty;

    // Optional proxy endpoint for collect requests.
    public string ProxyEndpoint { get; set; } = string.Empty;

    /// <summary>
    /// Enabled defaults to true, but the service still disables itself when no endpoint can be
    /// built.
    /// </summary>
    public bool Enabled { get; set; } = true;

    // "Hashed" (default) or "Raw".
    public string ClientIdMode { get; set; } = "Hashed";

    // Whether search keywords may be sent. Off by default.
    public bool SendSearchQuery { get; set; }
}
