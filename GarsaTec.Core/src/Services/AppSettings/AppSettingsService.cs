/*
 * Holds the Vite, HTTP URL and Firebase settings in one shared instance, created on the first read
 * of Instance. Assigning Instance swaps the object that every later read returns.
 */
using GarsaTec.Services.AppSettings.Models;

namespace GarsaTec.Services.AppSettings;

/// <summary>
/// Process-wide app settings, exposed as a singleton.
/// </summary>
public class AppSettingsService
{
    private static AppSettingsService? _instance;

    public static AppSettingsService Instance
    {
        get => _instance ??= new AppSettingsService();
        set => _instance = value;
    }

    public ViteModel Vite { get; set; } = new();
    public HttpUrlModel Http { get; set; } = new();
    public FirebaseConfigModel? Firebase { get; set; }
}
