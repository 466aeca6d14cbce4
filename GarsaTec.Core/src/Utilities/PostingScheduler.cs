using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;

namespace GarsaTec.Utilities;

/// <summary>
/// Posts actions to the thread identified by <paramref name="post"/>.
/// When the due time is reached, it falls back From a delay <see cref="DefaultScheduler.Instance"/>
/// to the "post" thread for execution.
/// </summary>
public sealed class PostingScheduler : LocalScheduler
{
    private readonly Func<Action, bool> _post;

    public PostingScheduler(Func<Action, bool> post)
    {
        _post = post;
    }

    public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
    {
        var cancel = new BooleanDisposable();
        var scheduled = new SingleAssignmentDisposable();
        dueTime = Scheduler.Normalize(dueTime);

        if (dueTime == TimeSpan.Zero)
        {
            _post(() =>
            {
                if (!cancel.IsDisposed)
                    scheduled.Disposable = action(this, state);
            });
            return new CompositeDisposable(cancel, scheduled);
        }

        var timerDisposable =
            DefaultScheduler.Instance.Schedule(
                dueTime,
                () => _post(() =>
                {
                    if (!cancel.IsDisposed)
                        scheduled.Disposable = action(this, state);
                })
            );

        return new CompositeDisposable(cancel, timerDisposable, scheduled);
    }
}
