/*
 * Delays an action until Post has not been called for the given interval, and then runs it once.
 * Each Post disposes the current timer and starts a new one-shot timer. When a timer fires, Run
 * checks under the lock that it is still the current one, clears it, then runs the action outside
 * the lock and logs any exception instead of throwing it. Cancel drops whatever is pending.
 */
using System;
using System.Threading;
using NLog;

namespace GarsaTec.Utilities;

/// <summary>
/// 最後に投稿された処理を、一定時間ほかの投稿がなければ一度だけ実行する。
/// </summary>
public sealed class Debouncer
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    private readonly TimeSpan _interval;
    private readonly object _sync = new();
    private Timer? _timer;

    public Debouncer(TimeSpan interval)
    {
        _interval = interval;
    }

    /// <summary>処理を予約し直す。それまでに予約していた処理は実行しない。</summary>
    public void Post(Action action)
    {
        lock (_sync)
        {
            _timer?.Dispose();
            Timer? timer = null;
            // The single-argument Timer constructor does not start the timer, so it begins
            // counting only after it is stored in _timer. The closure captures it so Run can
            // compare identity.
            timer = new Timer(_ => Run(timer!, action));
            _timer = timer;
            timer.Change(_interval, Timeout.InfiniteTimeSpan);
        }
    }

    /// <summary>予約中の処理を取り消す。</summary>
    public void Cancel()
    {
        lock (_sync)
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    private void Run(Timer timer, Action action)
    {
        lock (_sync)
        {
            // A callback that was already queued can still run after its timer was replaced or
            // cancelled; this identity check discards it.
            if (_timer != timer)
                return;
            _timer = null;
        }
        timer.Dispose();
        try
        {
            action();
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "遅延実行した処理に失敗しました");
        }
    }
}
