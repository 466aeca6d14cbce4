using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;

namespace GarsaTec.Utilities;

/// <summary>
/// Posts actions to the thread that the constructor's <c>post</c> delegate runs them on.
/// A delayed action waits on <see cref="DefaultScheduler.Instance"/> until its due time,
/// then is posted to that thread.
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
        // A negative due time becomes zero and is posted immediately.
        dueTime = Scheduler.Normalize(dueTime);

        if (dueTime == TimeSpan.Zero)
        {
            _post(() =>
            {
                // The check runs on the target thread, so disposing before the posted action
                // starts prevents it from running. Whatever the action returns is held in
                // scheduled and disposed with it.
                if (!cancel.IsDisposed)
                    scheduled.Disposable = action(this, state);
            });
            return new CompositeDisposable(cancel, scheduled);
        }

        // The pool-thread timer only posts. The action itself always runs through _post.
        var timerDisposable =
            DefaultScheduler.Instance.Schedule(
                dueTime,
                () => _post(() =>
                {
                    if (!cancel.IsDisposed)
                        scheduled.Disposable = action(this, state);
                })
            );

        // Disposing cancels a pending timer, suppresses a posted action that has not run yet, and
        // disposes the action's own result.
        return new CompositeDisposable(cancel, timerDisposable, scheduled);
    }
}
