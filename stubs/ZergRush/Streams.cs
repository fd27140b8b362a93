// Stand-in for the ZergRush reactive library: priorities, streams and once-streams.
using System;
using System.Collections.Generic;

namespace ZergRush
{
    public enum Priority { Normal }
}

public interface IStream<T>
{
    IDisposable Listen(Action<T> action, ZergRush.Priority p = ZergRush.Priority.Normal);
}

public interface IOnceStream<T> : IStream<T> { }

public interface IOnceEmptyStream
{
    IDisposable Listen(Action action);
}

public class Stream<T> : IStream<T>
{
    class Listener : IDisposable
    {
        public Action<T> action;
        public Stream<T> owner;
        public void Dispose()
        {
            if (owner != null) owner.listeners.Remove(this);
            owner = null;
        }
    }

    List<Listener> listeners = new List<Listener>();

    // Listeners run in the order added.
    public IDisposable Listen(Action<T> action, ZergRush.Priority p = ZergRush.Priority.Normal)
    {
        var l = new Listener { action = action, owner = this };
        listeners.Add(l);
        return l;
    }

    public IDisposable Listen(Action action, ZergRush.Priority p = ZergRush.Priority.Normal)
    {
        return Listen(_ => action(), p);
    }

    public void Send(T value)
    {
        foreach (var l in listeners.ToArray())
            if (l.owner != null) l.action(value);
    }

    internal void Clear()
    {
        foreach (var l in listeners) l.owner = null;
        listeners.Clear();
    }
}

// Fires once; a listener added after that is called at once with the value sent.
public class OnceStream<T> : IOnceStream<T>
{
    Stream<T> stream = new Stream<T>();
    bool fired;
    T result;

    public void Send(T value)
    {
        if (fired) return;
        fired = true;
        result = value;
        stream.Send(value);
        stream.Clear();
    }

    public IDisposable Listen(Action<T> action, ZergRush.Priority p = ZergRush.Priority.Normal)
    {
        if (!fired) return stream.Listen(action, p);
        action(result);
        return new CellUtils.EmptyDisposable();
    }

    public IDisposable Listen(Action action, ZergRush.Priority p = ZergRush.Priority.Normal)
    {
        return Listen(_ => action(), p);
    }
}

public class OnceEmptyStream : IOnceEmptyStream
{
    OnceStream<bool> stream = new OnceStream<bool>();

    public void Send() { stream.Send(true); }

    public IDisposable Listen(Action action) { return stream.Listen(action); }
}
