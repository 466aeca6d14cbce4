/*
 * Pairs a message source with a deferred reader for its text.
 */
using System;

namespace GarsaTec.Bridges.Dispatch;

public sealed record BridgeWebMessage(string? Source, Func<string?> ReadText);
