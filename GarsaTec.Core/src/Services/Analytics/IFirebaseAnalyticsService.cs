/*
 * Sends an analytics event by name with optional key-value parameters; IsEnabled reports whether
 * it is switched on.
 */
using System.Collections.Generic;
using GarsaTec.Constants;
using GarsaTec.Models;

namespace GarsaTec.Services.Analytics;

public interface IFirebaseAnalyticsService
{
    void LogEvent(string eventName, Dictionary<string, object>? parameters = null);

    bool IsEnabled { get; }
}
