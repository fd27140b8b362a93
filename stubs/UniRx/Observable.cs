// Stand-in for UniRx: timers and per-frame streams that run on the engine's frames and time.
using System;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// Unit has no members here, while UniRx's Unit offers Unit.Default.
    /// </summary>
    public struct Unit { }

    public static class Observable
    {
        class AnonymousObservable<T> : IObservable<T>
        {
            Func<IObserver<T>, IDisposable> subscribe;
            public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
            public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer); }
        }

        // Calls tick after every frame until disposed.
        static IDisposable EachFrame(Action tick)
        {
            bool stopped = false;
            Action hook = () => { if (!stopped) tick(); };
            Host.afterUpdate += hook;
            return Disposable.Create(() =>
            {
                stopped = true;
                Host.afterUpdate -= hook;
            });
        }

        // Fires once when engine time reaches now + dueTime, then completes.
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return new AnonymousObservable<long>(observer =>
            {
                float due = Time.time + (float)dueTime.TotalSeconds;
                IDisposable frames = null;
                frames = EachFrame(() =>
                {
                    // The margin absorbs float drift of the summed frame steps.
                    if (Time.time + 0.0001f < due) return;
                    frames.Dispose();
                    observer.OnNext(0);
                    observer.OnCompleted();
                });
                return frames;
            });
        }

        // Subscribes to source again each time it completes.
        public static IObservable<T> Repeat<T>(IObservable<T> source)
        {
            // Repeat is a plain static method here, called as Observable.Repeat(source), not the
            // UniRx extension method called as source.Repeat(). An error from the source is not
            // forwarded to the observer.
            return new AnonymousObservable<T>(observer =>
            {
                bool stopped = false;
                IDisposable current = null;
                Action subscribe = null;
                subscribe = () => current = source.Subscribe(new AnonymousObserver<T>(observer.OnNext, () => { if (!stopped) subscribe(); }));
                subscribe();
                return Disposable.Create(() =>
                {
                    stopped = true;
                    current.Dispose();
                });
            });
        }

        public static IObservable<long> EveryUpdate()
        {
            return new AnonymousObservable<long>(observer =>
            {
                long frame = 0;
                return EachFrame(() => observer.OnNext(frame++));
            });
        }
    }

    class AnonymousObserver<T> : IObserver<T>
    {
        Action<T> onNext;
        Action onCompleted;
        public AnonymousObserver(Action<T> onNext, Action onCompleted)
        {
            this.onNext = onNext;
            this.onCompleted = onCompleted;
        }
        public void OnNext(T value) { onNext(value); }
        public void OnError(Exception error) { throw error; }
        public void OnCompleted() { if (onCompleted != null) onCompleted(); }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new AnonymousObserver<T>(onNext, null));
        }
    }

    public static class Disposable
    {
        class ActionDisposable : IDisposable
        {
            Action action;
            public ActionDisposable(Action action) { this.action = action; }
            public void Dispose()
            {
                var a = action;
                action = null;
                if (a != null) a();
            }
        }

        // The action runs on the first Dispose only.
        public static IDisposable Create(Action dispose) { return new ActionDisposable(dispose); }
    }
}
