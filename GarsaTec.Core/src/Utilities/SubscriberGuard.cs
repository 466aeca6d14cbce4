/*
 * Wraps an observable so that an exception thrown by a subscriber's OnNext goes to a callback
 * instead of back into the source. Each subscriber gets its own wrapping observer, so with a
 * Subject the other subscribers still receive the value and the subscriber that threw stays
 * subscribed. Errors and completion from the source pass through without the guard.
 */
using System;
using System.Reactive;

namespace GarsaTec.Utilities;

/// <summary>
///     購読者の例外から Subject を守る拡張
/// </summary>
public static class SubscriberGuard
{
    /// <summary>
    ///     購読者の OnNext が投げた例外を <paramref name="onSubscriberError"/> へ渡し、
    ///     元の Subject とほかの購読者へ伝えない（投げた購読者も購読を続ける）
    /// </summary>
    public static IObservable<T> GuardSubscribers<T>(this IObservable<T> source, Action<Exception> onSubscriberError) =>
        new GuardedObservable<T>(source, onSubscriberError);

    private sealed class GuardedObservable<T>(IObservable<T> source, Action<Exception> onSubscriberError)
        : IObservable<T>
    {
        public IDisposable Subscribe(IObserver<T> observer) =>
            source.Subscribe(Observer.Create<T>(
                value =>
                {
                    try
                    {
                        observer.OnNext(value);
                    }
                    catch (Exception e)
                    {
                        onSubscriberError(e);
                    }
                },
                observer.OnError,
                observer.OnCompleted));
    }
}
