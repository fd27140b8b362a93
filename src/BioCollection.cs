/*
 * Holds organisms in an observable list and keeps each one at the same lifecycle stage as the
 * collection: Setup, WakeUp, Spread and ToSleep are forwarded to every current child, and an item
 * inserted or set later is brought up to whatever stage the collection has reached. Once alive,
 * the collection links each child's fellAsleep to Remove, and keeps those links and any other
 * collected disposables in tails until ToSleep or ClearItems disposes them. Each change except a
 * transplant arrival sends the updates stream, while the per-kind streams exist only after someone
 * asks for them, so their sends are null-checked. TransplantOrganTo moves a running organ between
 * collections by marking it in transplantTarget so that neither removal nor insertion touches its
 * lifecycle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UniRx;
using UnityEngine;
using Priority = ZergRush.Priority;


[Serializable]
public class BioCollection<T> : Collection<T>, ILiving, ZergRush.IObservableCollection<T>
        where T : class, IOrganism<IOrganism, IRoot> {
  /// <summary>
  /// Disposables released together when the collection sleeps or is cleared; the list is created on
  /// the first Collect.
  /// </summary>
  List<IDisposable> tails;

  Stream<ICollection<T>> updates = new Stream<ICollection<T>>();

  public BioCollection() { }

  public BioCollection(IEnumerable<T> collection)
  {
    if (collection == null) throw new ArgumentNullException("collection");

    foreach (T item in collection)
      Add(item);
  }
  
  /// <summary>
  /// Coroutines are not supported by a collection; any call throws.
  /// </summary>
  public IProcess Start(IEnumerator coroutine)
  {
    throw new Exception("Bio collection can't start coroutine");
  }

  public   IOnceEmptyStream fellAsleep =>  fellAsleep_ ?? ( fellAsleep_ = new OnceEmptyStream() );
  /// <summary>
  /// Handed disposables join tails, so they are disposed at the next ToSleep or ClearItems.
  /// </summary>
  public void             DisposeWhenAsleep(IDisposable disposable) => Collect(disposable);

  /// <summary>
  /// Stage flags read by InsertItem and SetItem to catch new items up; they are not serialized, so
  /// a deserialized collection starts with both false.
  /// </summary>
  [NonSerialized] bool            wokeUp = false;
  [NonSerialized] bool            alive = false;
  public bool isAlive => alive;
  
  
  [NonSerialized] IOrganism       carrier_;
  public IOrganism               carrier { get { return carrier_; } set { carrier_ = value; } }
  [NonSerialized] IRoot           root_;
  public IRoot                   root { get { return root_; } set { root_ = value; } }

  OnceEmptyStream fellAsleep_;

  
  public IOrganism Carrier() { return carrier; }

   
   /// <summary>
   /// Carrier and root are kept so that items inserted later get the same Setup; items added before
   /// this call get no Setup while carrier is null.
   /// </summary>
   public virtual void Setup(IOrganism c, IRoot r)
   {
     carrier = c;
     root = r;
     ForEach(child => { child.Setup(carrier, root); } );
   }
   public virtual void WakeUp()
   {
     ForEach(child => { child.WakeUp(); });
     wokeUp = true;
   }
   public virtual void Spread()
   {
     ForEach(child =>
     {
       child.Spread();
       Collect(child.fellAsleep.Listen(() => Remove(child)));
     });
     alive = true;
   }
   /// <summary>
   /// Tails are disposed first, so the fellAsleep-to-Remove links are released before the children
   /// are put to sleep below.
   /// </summary>
   public void ToSleep()
   {
     if (tails != null)
     {
       tails.ForEach(d => d.Dispose());
       tails.Clear();
     }
     
     ForEach(child => { child.ToSleep(); });
     wokeUp = false;
     alive = false;
   }

   /// <summary>
   /// Count is read on every pass, so the bound follows the list if the action changes it.
   /// </summary>
   public void ForEach(Action<T> action)
   {
     for (int i = 0; i < Count; i++)
       action(this[i]);
   }

   public void Collect(IDisposable tail)
   {
     if (tails == null) tails = new List<IDisposable>();
     tails.Add(tail);
   }

  protected override void ClearItems()
  {
    // Taken before clearing, so an already-empty collection sends no count change, though the
    // reset and updates still go out.
    var itemsToClear = Count;
    
    if (tails != null)
    {
      foreach (var aTail in tails)
      {
        aTail.Dispose();
      }
      tails.Clear();
    }

    // Children are put to sleep but no per-item remove events are sent; observers of changes see
    // only the reset.
    ForEach(child => { child.ToSleep(); });


    base.ClearItems();
    if (collectionReset != null)
      collectionReset.Send(new Unit());
    if (itemsToClear > 0 && countChanged != null)
      countChanged.Send(0);

    updates.Send(this);
  }

  protected override void InsertItem(int index, T item)
  {
    base.InsertItem(index, item);

    // An organ being transplanted arrives already set up and running, so it skips the lifecycle
    // calls and the events below, and only gets the link that removes it when it falls asleep.
    if (ReferenceEquals(transplantTarget, item))
    {
      if (alive) Collect(item.fellAsleep.Listen(() => Remove(item)));
      return;
    }
    
    if (carrier != null) item.Setup(carrier, root);
    if (wokeUp) item.WakeUp();
    if (alive)
    {
      item.Spread();
      Collect(item.fellAsleep.Listen(() => Remove(item)));
    }

    if (collectionAdd != null)
      collectionAdd.Send(new CollectionAddEvent<T>(index, item));

    if (countChanged != null)
      countChanged.Send(Count);

    updates.Send(this);
  }

  public void Move(int oldIndex, int newIndex)
  {
    MoveItem(oldIndex, newIndex);
  }

  /// <summary>
  /// The orphan is removed when the intruder falls asleep; the disposable for that listener is not
  /// kept in tails, so ToSleep does not release it.
  /// </summary>
  public void Implant(IOrganism intruder, T orphan)
  {
    Add(orphan);
    intruder.fellAsleep.Listen(() => Remove(orphan));
  }

  T transplantTarget;
  public void TransplantOrganTo(T organ, BioCollection<T> anotherBody)
  {
    // A carrier mismatch is only logged; the move still goes ahead.
    if (anotherBody.carrier != this.carrier)
      Debug.LogError("can not transplant to body with other carrier");

    // Marked here so RemoveItem skips ToSleep; if Remove finds nothing, the mark is cleared and
    // nothing moves.
    transplantTarget = organ;
    if (!Remove(organ))
    {
      Debug.LogError("is no an organ of this collection");
      transplantTarget = null;
      return;
    }
    transplantTarget = null;
    // The same mark on the target lets its InsertItem skip Setup, WakeUp and Spread.
    anotherBody.transplantTarget = organ;
    anotherBody.Add(organ);
    anotherBody.transplantTarget = null;
  }
  /// <summary>
  /// Uses the base list operations directly, so the item is neither put to sleep nor set up again
  /// and no count change is sent; for example, Move(0, 2) on [a, b, c] gives [b, c, a].
  /// </summary>
  protected virtual void MoveItem(int oldIndex, int newIndex)
  {
    var item = this[oldIndex];
    base.RemoveItem(oldIndex);
    base.InsertItem(newIndex, item);

    if (collectionMove != null)
      collectionMove.Send(new CollectionMoveEvent<T>(oldIndex, newIndex, item));

    updates.Send(this);
  }

  protected override void RemoveItem(int index)
  {
    var item = this[index];
    // Taken out before it sleeps: its fellAsleep link calls Remove again, which must find nothing.
    base.RemoveItem(index);
    if(!ReferenceEquals(transplantTarget, item))
      item.ToSleep();

    if (collectionRemove != null)
      collectionRemove.Send(new CollectionRemoveEvent<T>(index, item));

    if (countChanged != null)
      countChanged.Send(Count);

    updates.Send(this);
  }

  /// <summary>
  /// Count is unchanged, so no count change is sent, only the replace event and updates.
  /// </summary>
  protected override void SetItem(int index, T item)
  {
    var oldItem = this[index];
    base.SetItem(index, item);
    // The replaced item sleeps as a removed one does; the new one is brought along as an added one.
    oldItem.ToSleep();
    if (carrier != null) item.Setup(carrier, root);
    if (wokeUp) item.WakeUp();
    if (alive)
    {
      item.Spread();
      Collect(item.fellAsleep.Listen(() => Remove(item)));
    }

    if (collectionReplace != null)
      collectionReplace.Send(new CollectionReplaceEvent<T>(index, oldItem, item));

    updates.Send(this);
  }

  /// <summary>
  /// These streams are made on first request; until then the matching events are not sent.
  /// </summary>
  public IStream<int> ObserveCountChanged() { return countChanged ?? (countChanged = new Stream<int>()); }
  public IStream<Unit> ObserveReset() { return collectionReset ?? (collectionReset = new Stream<Unit>()); }
  public IStream<CollectionAddEvent<T>> ObserveAdd()
  {
    return collectionAdd ?? (collectionAdd = new Stream<CollectionAddEvent<T>>());
  }
  public IStream<CollectionMoveEvent<T>> ObserveMove()
  {
    return collectionMove ?? (collectionMove = new Stream<CollectionMoveEvent<T>>());
  }
  public IStream<CollectionRemoveEvent<T>> ObserveRemove()
  {
    return collectionRemove ?? (collectionRemove = new Stream<CollectionRemoveEvent<T>>());
  }
  public IStream<CollectionReplaceEvent<T>> ObserveReplace()
  {
    return collectionReplace ?? (collectionReplace = new Stream<CollectionReplaceEvent<T>>());
  }

  public IDisposable OnChanged(Action action, Priority p = Priority.Normal)
  {
    return updates.Listen(action, p);
  }
  
  [NonSerialized] Stream<int>                           countChanged;
  [NonSerialized] Stream<Unit>                          collectionReset;
  [NonSerialized] Stream<CollectionAddEvent<T>>      collectionAdd;
  [NonSerialized] Stream<CollectionMoveEvent<T>>    collectionMove;
  [NonSerialized] Stream<CollectionRemoveEvent<T>>   collectionRemove;
  [NonSerialized] Stream<CollectionReplaceEvent<T>>  collectionReplace;


  public ICell<object> AsCellObject()
  {
    // The collection maps to itself as an object and is exposed as a cell through
    // CellReactiveApi.Select.
    return CellReactiveApi.Select(this, (ICollection<T> collection) => {return (object)collection;});
  }

  /// <summary>
  /// Calls the action once with the current collection, then again on each update.
  /// </summary>
  public IDisposable Bind(Action<ICollection<T>> action, Priority p = Priority.Normal)
  {
    action(this);
    return updates.Listen(action, p);
  }

  public IDisposable ListenUpdates(Action<ICollection<T>> reaction, Priority p = Priority.Normal)
  {
    return updates.Listen(reaction, p);
  }

  public ICollection<T> value {
    get { return this; }
  }
  public object valueObject {
    get { return this; }
  }   
  }
