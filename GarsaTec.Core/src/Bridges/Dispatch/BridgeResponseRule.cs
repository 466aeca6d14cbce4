/*
 * Maps each incoming command to the command its failure reply uses and to how long the dispatcher
 * waits. "products" has no timeout, the other three wait 15 seconds, and each replies under its
 * own name.
 */
using System;
using System.Collections.Generic;

namespace GarsaTec.Bridges.Dispatch;

public sealed record BridgeResponseRule(string ResponseCommand, TimeSpan? Timeout);

public static class BridgeResponsePolicy
{
    public static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(15);

    public static IReadOnlyDictionary<string, BridgeResponseRule> Rules { get; } =
        new Dictionary<string, BridgeResponseRule>(StringComparer.Ordinal)
        {
            ["products"] = new("products", null),
            ["productDetail"] = new("productDetail", DefaultTimeout),
            ["cien"] = new("cien", DefaultTimeout),
            ["workTypes"] = new("workTypes", DefaultTimeout)
        };

    /// <summary>
    /// With requestId "r1" and command "cien" this yields
    /// {"command":"cien","data":null,"requestId":"r1"}. Without a requestId, that key is left out
    /// entirely.
    /// </summary>
    public static string GetFailureMessage(string responseCommand, string? requestId)
    {
        if (requestId is not null)
        {
            return System.Text.Json.JsonSerializer.Serialize(new
            {
                command = responseCommand,
                data = (object?)null,
                requestId
            });
        }

        return System.Text.Json.JsonSerializer.Serialize(new
        {
            command = responseCommand,
            data = (object?)null
        });
    }
}
