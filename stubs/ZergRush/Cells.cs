// Stand-in for the ZergRush reactive library: cells, the OR cell and connection helpers.
using System;
using System.Collections.Generic;
using Priority = ZergRush.Priority;

public interface ICell<T>
{
    T value { get; }
    object valueObject { get; }
    IDisposable ListenUpdates(Action<T> reaction, Priority p = Priority.Normal);
    IDisposable OnChanged(Action action, Priority p = Priority.Normal);
    IDisposable Bind(Action<T> action, Priority p = Priority.Normal);
}

// Sends an update only when the value changes.
public class Cell<T> : ICell<T>
{
    T value_;
    Stream<T> updates = new Stream<T>();

    public T value
    {
        get { return value_; }
        set
        {
            if (EqualityComparer<T>.Default.Equals(value_, value)) return;
            value_ = value;
            updates.Send(value);
        }
    }
    public object valueObject => value_;

    public IDisposable ListenUpdates(Action<T> reaction, Priority p = Priority.Normal) { return updates.Listen(reaction, p); }
    public IDisposable OnChanged(Action action, Priority p = Priority.Normal) { return updates.Listen(action, p); }
    public IDisposable Bind(Action<T> action, Priority p = Priority.Normal)
    {
        action(value_);
        return updates.Listen(action, p);
    }
}

public class BoolCell : Cell<bool> { }

// True while any of the cells it is affected by is true.
public class OrSubstance : ICell<bool>
{
    Cell<bool> cell = new Cell<bool>();
    List<ICell<bool>> affects = new List<ICell<bool>>();

    public IDisposable AffectUnsafe(ICell<bool> affect)
    {
        affects.Add(affect);
        var listening = affect.ListenUpdates(_ => Update());
        Update();
        return UniRx.Disposable.Create(() =>
        {
            listening.Dispose();
            affects.Remove(affect);
            Update();
        });
    }

    void Update() { cell.value = affects.Exists(c => c.value); }

    public bool value => cell.value;
    public object valueObject => cell.value;
    public IDisposable ListenUpdates(Action<bool> reaction, Priority p = Priority.Normal) { return cell.ListenUpdates(reaction, p); }
    public IDisposable OnChanged(Action action, Priority p = Priority.Normal) { return cell.OnChanged(action, p); }
    public IDisposable Bind(Action<bool> action, Priority p = Priority.Normal) { return cell.Bind(action, p); }
}

public class ConnectionCollector : IDisposable
{
    List<IDisposable> connections = new List<IDisposable>();

    public IDisposable add { set { connections.Add(value); } }

    public void DisconnectAll()
    {
        var all = connections.ToArray();
        connections.Clear();
        foreach (var c in all) c.Dispose();
    }

    public void Dispose() { DisconnectAll(); }
}

public static class CellUtils
{
    public class EmptyDisposable : IDisposable
    {
        public void Dispose() { }
    }

    public static void AddTo(this IDisposable disposable, ConnectionCollector collector)
    {
        collector.add = disposable;
    }
}

public static class CellReactiveApi
{
    class MappedCell<T, R> : ICell<R>
    {
        public ICell<T> source;
        public Func<T, R> map;
        public R value => map(source.value);
        public object valueObject => value;
        public IDisposable ListenUpdates(Action<R> reaction, Priority p = Priority.Normal) { return source.ListenUpdates(v => reaction(map(v)), p); }
        public IDisposable OnChanged(Action action, Priority p = Priority.Normal) { return source.OnChanged(action, p); }
        public IDisposable Bind(Action<R> action, Priority p = Priority.Normal)
        {
            action(value);
            return ListenUpdates(action, p);
        }
    }

    class FilteredStream<T> : IStream<T>
    {
        public IStream<T> source;
        public Func<T, bool> predicate;
        public IDisposable Listen(Action<T> action, Priority p = Priority.Normal) { return source.Listen(v => { if (predicate(v)) action(v); }, p); }
    }

    public static ICell<R> Select<T, R>(ICell<T> cell, Func<T, R> map)
    {
        return new MappedCell<T, R> { source = cell, map = map };
    }

    public static IStream<T> Filter<T>(this IStream<T> stream, Func<T, bool> predicate)
    {
        return new FilteredStream<T> { source = stream, predicate = predicate };
    }

    // Fires once with the first value, current or later, that satisfies the predicate.
    public static IOnceStream<T> WhenOnceResult<T>(this ICell<T> cell, Func<T, bool> predicate)
    {
        var once = new OnceStream<T>();
        if (predicate(cell.value))
        {
            once.Send(cell.value);
            return once;
        }
        IDisposable listening = null;
        listening = cell.ListenUpdates(v =>
        {
            if (!predicate(v)) return;
            once.Send(v);
            listening.Dispose();
        });
        return once;
    }
}
