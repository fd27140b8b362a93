/*
 * Holds one value for its whole life, the constructor argument or the type's default, and since
 * nothing changes it, every listener gets an empty disposable and is never called.
 */
using System;
using UnityEngine;
using Priority = ZergRush.Priority;

[Serializable]
public class StaticCell<T> : ICell<T>  {

  [SerializeField]
  readonly T Value;

  public StaticCell() {}
  public StaticCell(T initial) { Value = initial; }

  public virtual T value {
    get { return Value; }
  }
  public IDisposable ListenUpdates(Action<T> reaction, Priority p = Priority.Normal)
  {
    return new CellUtils.EmptyDisposable();
  }
  public IDisposable OnChanged(Action action, Priority p = Priority.Normal)
  {
    return new CellUtils.EmptyDisposable();
  }
  public object valueObject {
    get { return value;}
  }

  /// <summary>
  /// Runs the action once, right away, with the fixed value.
  /// </summary>
  public IDisposable Bind(System.Action<T> action, Priority p = Priority.Normal)
  {
    action(Value);
    return new CellUtils.EmptyDisposable();
  }
}
