/*
 * Thins a stream selectively. Values the predicate marks as sampled are held, and only the newest
 * one is emitted on each timer tick; other values pass through at once. Before any unsampled
 * value, completion or error, the held value is flushed first, so output order follows input
 * order. One lock guards the held value and serializes observer calls from the source and the
 * timer.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace GarsaTec.Utilities;

/// <summary>
///     頻繁に来る値だけを間引くストリームの操作
/// </summary>
public static class ObservableSampling
{
    /// <summary>
    ///     <paramref name="isSampled"/> が true の値は間隔ごとに最新の 1 件だけを流し、それ以外の値はすぐに流す。
    ///     それ以外の値・完了・エラーの前には保留中の最新値を先に流す（順序を保つ）
    /// </summary>
    public static IObservable<T> SampleLatest<T>(IObservable<T> source, Func<T, bool> isSampled, TimeSpan interval,
        IScheduler scheduler)
    {
        return Observable.Create<T>(observer =>
        {
            // Shared by the source callbacks and the timer callback, which can run on different
            // threads.
            var gate = new object();
            var hasLatest = false;
            T latest = default!;

            void Flush()
            {
                // A tick with nothing held emits nothing, so a quiet stream produces no output.
                if (!hasLatest) return;
                // Clearing the flag before OnNext means a held value is emitted at most once.
                // Resetting latest releases the reference to it.
                hasLatest = false;
                var value = latest;
                latest = default!;
                observer.OnNext(value);
            }

            // The timer runs from subscription until disposal, whether or not values arrive.
            var timer = Observable.Interval(interval, scheduler).Subscribe(_ =>
            {
                lock (gate) Flush();
            });
            var subscription = source.Subscribe(
                value =>
                {
                    lock (gate)
                    {
                        // e.g. sampled a1 and a2, then unsampled b, all within one interval, emit
                        // a2 and then b; a1 is dropped.
                        if (isSampled(value))
                        {
                            latest = value;
                            hasLatest = true;
                            return;
                        }

                        Flush();
                        observer.OnNext(value);
                    }
                },
                error =>
                {
                    lock (gate)
                    {
                        Flush();
                        observer.OnError(error);
                    }
                },
                () =>
                {
                    lock (gate)
                    {
                        Flush();
                        observer.OnCompleted();
                    }
                });

            // Disposing the result stops both the source subscription and the timer.
            return new CompositeDisposable(subscription, timer);
        });
    }
}
