namespace GarsaTec.Services.AppSettings.Models;

// Dev-server configuration: whether to load the UI from a Vite dev server,
// and on which port.
public class ViteModel
{
    public bool UseVite { get; set; }
    /// <summary>
    /// Nullable, so an unset port differs from any configured number.
    /// </summary>
    public int? Port { get; set; }
}
