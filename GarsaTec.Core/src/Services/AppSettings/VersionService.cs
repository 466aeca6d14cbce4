using System;
using System.Reflection;

namespace GarsaTec.Services.AppSettings;

public static class VersionService
{
    public static string Get()
    {
        var version = Assembly.GetExecutingAssembly().GetName().Version;
        return version != default ? version.ToString(3) : "";
    }
}
