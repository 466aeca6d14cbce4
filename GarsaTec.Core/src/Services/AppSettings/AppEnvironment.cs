using System;

namespace GarsaTec.Services.AppSettings;

/// <summary>
/// The runtime environment. While <see cref="IsFixed"/> is true the
/// <c>DOTNET_ENVIRONMENT</c> variable is ignored; flipping it back to
/// false restores the variable-driven behaviour.
/// </summary>
public static class AppEnvironment
{
    public const string Variable = "DOTNET_ENVIRONMENT";

    // Set to false to restore reading DOTNET_ENVIRONMENT.
    public const bool IsFixed = true;

    /// <summary>
    /// While IsFixed is true, Name is always null and IsDevelopment is always false. A blank
    /// variable also gives null.
    /// </summary>
    public static string? Name => Resolve(Environment.GetEnvironmentVariable(Variable), IsFixed);

    // Any name starting with `Development` counts as development.
    public static bool IsDevelopment => Name?.StartsWith("Development", StringComparison.Ordinal) ?? false;

    // Pure resolution of the fixed and variable-driven paths.
    public static string? Resolve(string? variable, bool isFixed) =>
        isFixed || string.IsNullOrWhiteSpace(variable) ? null : variable;
}
