// Stand-in for the ZergRush reactive library: the living-object lifecycle and observable collections.
using System;
using System.Collections.Generic;
using UniRx;

public interface IRoot { }

public interface IProcess { }

// Lifecycle: Setup, then WakeUp, then Spread; ToSleep ends it.
public interface ILiving
{
    void Setup(IOrganism carrier, IRoot root);
    void WakeUp();
    void Spread();
    void ToSleep();
}

public interface IOrganism : ILiving
{
    IOnceEmptyStream fellAsleep { get; }
}

public interface IOrganism<TCarrier, TRoot> : IOrganism { }

namespace ZergRush
{
    public interface IObservableCollection<T> : ICell<ICollection<T>>
    {
        IStream<int> ObserveCountChanged();
        IStream<Unit> ObserveReset();
        IStream<CollectionAddEvent<T>> ObserveAdd();
        IStream<CollectionMoveEvent<T>> ObserveMove();
        IStream<CollectionRemoveEvent<T>> ObserveRemove();
        IStream<CollectionReplaceEvent<T>> ObserveReplace();
    }
}
