/*
 * Provides a process-wide service locator whose container is built on the first Get call and
 * reused afterwards.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using GarsaTec.Services.Extract;
using GarsaTec.Services.Processes;

namespace GarsaTec.Services.App;

public static class AppServices
{
    /// <summary>
    /// Lazy's default mode is thread-safe, so concurrent first calls still build only one provider.
    /// </summary>
    private static readonly Lazy<ServiceProvider> Provider = new(Build);
    /// <summary>
    /// GetRequiredService throws when T is not registered rather than returning null.
    /// </summary>
    public static T Get<T>() where T : notnull => Provider.Value.GetRequiredService<T>();
    private static ServiceProvider Build()
    {
        var services = new ServiceCollection();

        services.AddSingleton<TimeProvider>(TimeProvider.System);
        services.AddSingleton<IProcessRunner, ProcessRunner>();
        // Each Get of an extraction service returns a new instance, while the time provider and
        // process runner are shared.
        services.AddTransient<UnzipService>();
        services.AddTransient<UnrarService>();
        return services.BuildServiceProvider();
    }
}
