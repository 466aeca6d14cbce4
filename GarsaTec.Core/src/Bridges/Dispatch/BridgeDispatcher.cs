/*
 * Routes web messages from one window to handlers registered by command name. DispatchAsync checks
 * the source, opens an outbound request, parses the command and requestId from the JSON text, and
 * runs the matching handler. Commands listed in BridgeResponsePolicy.Rules can get a timeout, and
 * on a timeout or exception a failure reply is posted through the outbound channel. The request is
 * ended only when the handler task finishes, even if dispatch already returned TimedOut.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Constants;
using GarsaTec.Services.WebView;
using GarsaTec.Utilities;

namespace GarsaTec.Bridges.Dispatch;

public sealed class BridgeDispatcher
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Keys compare ordinally, so "Products" and "products" are separate commands.
    /// </summary>
    private readonly Dictionary<string, ICommandHandler> _handlers =
        new Dictionary<string, ICommandHandler>(StringComparer.Ordinal);

    private readonly string _windowName;
    private readonly Func<string?, bool> _isTrustedSource;
    private readonly BridgeOutbound? _outbound;
    private readonly IScheduler _timeoutScheduler;

    /// <summary>
    /// A null timeoutScheduler falls back to DefaultScheduler.Instance. A null outbound means no
    /// request is opened and no failure reply is posted.
    /// </summary>
    public BridgeDispatcher(string windowName, Func<string?, bool> isTrustedSource,
        BridgeOutbound? outbound = null, IScheduler? timeoutScheduler = null)
    {
        _windowName = windowName;
        _isTrustedSource = isTrustedSource;
        _outbound = outbound;
        _timeoutScheduler = timeoutScheduler ?? DefaultScheduler.Instance;
    }

    public static BridgeDispatcher ForWindow(string windowName, BridgeOutbound? outbound = null)
    {
        return new BridgeDispatcher(windowName,
            source => WebMessageSourceGuard.IsTrusted(source, windowName), outbound);
    }

    public IReadOnlyCollection<string> Commands => _handlers.Keys;

    public BridgeDispatcher Register(ICommandHandler handler)
    {
        // A second handler for the same command throws instead of replacing the first one.
        if (!_handlers.TryAdd(handler.Command, handler))
        {
            throw new InvalidOperationException(
                $"Command '{handler.Command}' is already registered on {_windowName}");
        }

        return this;
    }

    public BridgeDispatcher Register(string command, Func<BridgeRequest, Task> handle)
    {
        return Register(new DelegateCommandHandler(command, handle));
    }

    public BridgeDispatcher Register(string command, Action<BridgeRequest> handle)
    {
        return Register(new DelegateCommandHandler(command, handle));
    }

    public BridgeDispatcher RegisterAll(IEnumerable<ICommandHandler> handlers)
    {
        foreach (var handler in handlers)
        {
            Register(handler);
        }

        return this;
    }

    public bool IsRegistered(string command)
    {
        return command != null && _handlers.ContainsKey(command);
    }

    public IDisposable Connect(IObservable<BridgeWebMessage> messages)
    {
        // SelectMany starts each dispatch as its message arrives, so handlers for consecutive
        // messages can overlap. Results are discarded, and a fault in the stream is only logged,
        // after which Rx ends the subscription.
        return messages
            .SelectMany(message => DispatchAsync(message.Source, message.ReadText).ToObservable())
            .Subscribe(
                result => { },
                ex => Logger.Error(ex, $"Web message stream failed on {_windowName}"));
    }

    public async Task<BridgeDispatchResult> DispatchAsync(string? source, Func<string?> readText)
    {
        string? command = null;
        string? requestId = null;
        BridgeResponseRule? rule = null;
        IDisposable? request = null;
        Task? handling = null;

        try
        {
            // Untrusted sources are rejected before any request is opened or any text is read.
            if (!_isTrustedSource(source))
            {
                return BridgeDispatchResult.RejectedSource;
            }

            request = _outbound?.BeginRequest();
            // The text is read after BeginRequest, so a throwing readText or malformed JSON still
            // reaches finally, which disposes the request.
            var text = readText();
            (command, requestId) = ReadMessage(text);

            if (command is null || !_handlers.TryGetValue(command, out var handler))
            {
                Logger.Warn($"Unknown web message command on {_windowName}: {LogSanitizer.Sanitize(command)}");
                return BridgeDispatchResult.UnknownCommand;
            }

            // Commands missing from Rules get a null rule, which means no timeout and no failure
            // reply.
            rule = BridgeResponsePolicy.Rules.GetValueOrDefault(command);
            handling = handler.HandleAsync(new BridgeRequest(command, text));

            // A false result implies a timeout was set, so rule is non-null below. For example, a
            // productDetail handler still running at 15 s posts a null-data productDetail reply
            // and returns TimedOut.
            if (await CompletesInTimeAsync(handling, rule?.Timeout))
            {
                return BridgeDispatchResult.Handled;
            }

            Logger.Warn($"Web message timed out on {_windowName}: {LogSanitizer.Sanitize(command)} ({rule!.Timeout})");
            PostFailure(rule!, requestId);
            return BridgeDispatchResult.TimedOut;
        }
        catch (Exception ex)
        {
            Logger.Error(ex, $"Failed to handle web message on {_windowName}: {LogSanitizer.Sanitize(command)}");
            // No reply is posted if the failure came before the rule lookup or if the command has
            // no rule.
            if (rule is not null)
            {
                PostFailure(rule, requestId);
            }

            return BridgeDispatchResult.Failed;
        }
        finally
        {
            EndRequest(request, handling, command);
        }
    }

    private async Task<bool> CompletesInTimeAsync(Task handling, TimeSpan? timeout)
    {
        // With no limit, or with a task that has already finished, the task is awaited directly so
        // that its exception reaches the catch in DispatchAsync.
        if (timeout is not { } limit || handling.IsCompleted)
        {
            await handling;
            return true;
        }

        // Completion maps to true, and the fallback yields false when the limit passes first. A
        // fault before the limit is thrown from ToTask.
        return await handling
            .ToObservable()
            .Select(_ => true)
            .Timeout(limit, Observable.Return(false), _timeoutScheduler)
            .ToTask();
    }

    private void EndRequest(IDisposable? request, Task? handling, string? command)
    {
        // Handling is null if dispatch stopped before the handler was called. In that case, or
        // once handling has finished, the request ends immediately.
        if (handling is null || handling.IsCompleted)
        {
            request?.Dispose();
            return;
        }

        // タイムアウトした処理も完了してからリクエストを終了する。完了後の失敗はここで記録しておく。
        _ = handling.ContinueWith(
            task =>
            {
                request?.Dispose();
                if (task.Exception is { } exception)
                {
                    Logger.Error(exception,
                        $"Failed to handle web message on {_windowName} after timeout: {LogSanitizer.Sanitize(command)}");
                }
            },
            CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
    }

    public static string? ReadCommand(string? text)
    {
        return ReadMessage(text).command;
    }

    /// <summary>
    /// Only a string requestId is kept. {"requestId":"a1"} gives "a1", while {"requestId":42} gives
    /// null, so the failure reply then omits requestId.
    /// </summary>
    private static (string? command, string? requestId) ReadMessage(string? text)
    {
        var message = JsonSerializer.Deserialize<IncomingMessage>(text!);
        return (
            message?.Command,
            message?.RequestId is { ValueKind: JsonValueKind.String } id ? id.GetString() : null);
    }

    private sealed class IncomingMessage
    {
        public required string Command { get; set; }

        public required JsonElement Data { get; set; }

        public JsonElement? RequestId { get; set; }
    }

    private void PostFailure(BridgeResponseRule rule, string? requestId)
    {
        _outbound?.Post(BridgeResponsePolicy.GetFailureMessage(rule.ResponseCommand, requestId));
    }
}
