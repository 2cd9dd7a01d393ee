using System;
using System.Collections;
using System.Collections.Generic;

namespace Quavedex.APCAPI {
  public class ConcurrentQueue<T> : ICollection, IEnumerable<T> {
    #region Constructor

    public ConcurrentQueue() {
      _queue = new Queue<T>();
    }

    #endregion

    #region Properties

    private readonly Queue<T> _queue;

    /// <summary>
    ///   Returns the number of items in the queue.
    /// </summary>
    public int Count {
      get { return _queue.Count; }
    }

    /// <summary>
    /// Provides an object to use as a lock.
    /// </summary>
    public object SyncRoot {
      get { return ((ICollection) _queue).SyncRoot; }
    }

    /// <summary>
    /// Boolean indicator to advise whether the program should employ locks to try and prevent cross access. This value is hard coded to true.
    /// Interface member of ICollection
    /// </summary>
    public bool IsSynchronized {
      get { return true; }
    }

    #endregion

    #region Methods

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }


    public void CopyTo(Array array, int index) {
      lock (SyncRoot) {
        ((ICollection) _queue).CopyTo(array, index);
      }
    }

    /// <summary>
    /// Returns a custom enumerator over a snapshot of the queue taken while holding our lock object.
    /// </summary>
    public IEnumerator<T> GetEnumerator() {
      T[] items;
      lock (SyncRoot) {
        items = _queue.ToArray();
      }
      foreach (T item in items) {
        yield return item;
      }
    }

    public void Enqueue(T item) {
      lock (SyncRoot) {
        _queue.Enqueue(item);
      }
    }

    public T Dequeue() {
      lock (SyncRoot) {
        return _queue.Dequeue();
      }
    }

    public T Peek() {
      lock (SyncRoot) {
        return _queue.Peek();
      }
    }

    public void Clear() {
      lock (SyncRoot) {
        _queue.Clear();
      }
    }

    #endregion
  }
}
