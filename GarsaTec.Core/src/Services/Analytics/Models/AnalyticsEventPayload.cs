/*
 * Shapes one analytics post: a client id and an array of named events with parameter maps, using
 * snake-case JSON names and non-null defaults.
 */
using System.Text.Json.Serialization;

namespace GarsaTec.Services.Analytics.Models;

public class AnalyticsEventPayload
{
    [JsonPropertyName("client_id")] public string ClientId { get; set; } = string.Empty;

    [JsonPropertyName("events")] public AnalyticsEvent[] Events { get; set; } = Array.Empty<AnalyticsEvent>();
}

public class AnalyticsEvent
{
    [JsonPropertyName("name")] public string Name { get; set; } = string.Empty;

    [JsonPropertyName("params")]
    public Dictionary<string, object> Params { get; set; } = new();
}
