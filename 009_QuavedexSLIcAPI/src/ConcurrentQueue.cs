/*
 * Provides a queue that several threads can share: it wraps a Queue<T> and locks on that queue's
 * SyncRoot around each operation. Enqueuing an array, dequeuing a count, CopyTo and enumeration
 * each run under a single lock, so each one sees or changes the queue in one step. SyncRoot is
 * public, so a caller can hold the same lock across several calls, for example Peek followed by
 * Dequeue, to stop other threads removing the item in between.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace Quavedex.SLIcAPI
{
    /// <summary>
    ///     Class for defining a concurrent queue.
    /// </summary>
    /// <typeparam name="T">Type of queue.</typeparam>
    public class ConcurrentQueue<T> : ICollection, IEnumerable<T>
    {
        /// <summary>
        ///     The queue.
        /// </summary>
        private readonly Queue<T> _queue;

      

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConcurrentQueue{T}" /> class.
        /// </summary>
        public ConcurrentQueue()
        {
            // The inner queue is the only storage, and its SyncRoot is the lock object for every
            // method.
            this._queue = new Queue<T>();
        }

        #region IEnumerable Interface

        /// <summary>
        ///     Interface implementation for <see cref="IEnumerable" />.
        /// </summary>
        /// <returns>Enumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
        #region ICollection Interface

        /// <summary>
        /// 	<para>
        /// 		Implements <see cref="ICollection" />. Copies the elements of the <see cref="ConcurrentQueue{T}" /> to an Array, starting
        /// 		at a particular Array index.</para>
        /// </summary>
        /// <param name="array">
        ///     The one-dimensional <see cref="Array" /> that is the destination of the elements copied from
        ///     <see cref="ConcurrentQueue{T}" />. The <see cref="Array" /> must have zero-based indexing.
        /// </param>
        /// <param name="index">The zero-based index in <paramref name="array" /> at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            // Copies a snapshot in queue order, oldest first. As with Queue<T>, the array must
            // have room from index onward.
            lock (this.SyncRoot)
            {
                ((ICollection)this._queue).CopyTo(array, index);
            }
        }

        /// <summary>
        ///     Gets the number of elements contained in the <see cref="X:System.Collections.ICollection" />.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                return this._queue.Count;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether access to the <see cref="X:System.Collections.ICollection" /> is synchronized
        ///     (thread safe).
        /// </summary>
        /// <value><c>true</c> if this instance is synchronized; otherwise, <c>false</c>.</value>
        /// <value><c>true</c> if access to the <see cref="ICollection" /> is synchronized (thread safe); otherwise, <c>false</c>.</value>
        public bool IsSynchronized
        {
            get
            {
                // Always true.
                return true;
            }
        }

        #endregion
        #region IEnumerable<T> Interface

        /// <summary>
        ///     Implements <see cref="IEnumerable{T}" />. Returns an <see cref="IEnumerator{T}" /> that iterates through a
        ///     collection.
        /// </summary>
        /// <returns>
        ///     An <see cref="IEnumerator{T}" /> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<T> GetEnumerator()
        {
            // The lock is taken at the first MoveNext and held until the enumeration finishes or
            // the enumerator is disposed, so other threads block on every queue operation in the
            // meantime. foreach disposes the enumerator, so an early exit from the loop still
            // releases the lock. The lock is reentrant, so the same thread can still change the
            // queue during enumeration, which makes the inner enumerator throw
            // InvalidOperationException.
            lock (this.SyncRoot)
            {
                foreach (var item in this._queue)
                {
                    yield return item;
                }
            }
        }

        #endregion
        #region Operations

        public object SyncRoot {
            // Returns the inner queue's own sync object, the same one every method here locks.
            get { return ((ICollection)_queue).SyncRoot; }
        }
        /// <summary>
        ///  Adds an array of items to the end of the <see cref="ConcurrentQueue{T}" />.
        /// </summary>
        /// <param name="items">Items to add.</param>
        public void Enqueue(T[] items)
        {
            // All items are added under one lock, so other threads see them together and in array
            // order. A null array throws.
            lock (this.SyncRoot)
            {
                foreach (var i in items)
                {
                    this._queue.Enqueue(i);
                }
            }
        }

        /// <summary>
        ///     Adds an item to the end of the <see cref="ConcurrentQueue{T}" />.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void Enqueue(T item)
        {
            lock (this.SyncRoot)
            {
                this._queue.Enqueue(item);
            }
        }

        /// <summary>
        ///     Removes and returns the item at the beginning of the <see cref="ConcurrentQueue{T}" />.
        /// </summary>
        /// <returns>The item at the beginning of the <see cref="ConcurrentQueue{T}" />.</returns>
        public T Dequeue()
        {
            lock (this.SyncRoot)
            {
                // Throws InvalidOperationException when the queue is empty.
                return this._queue.Dequeue();
            }
        }

        /// <summary>
        /// Discards count items from the front; zero or a negative count removes nothing. If fewer
        /// items are queued, the call throws after the available ones have already been removed.
        /// </summary>
        internal void Dequeue(int count)
        {
            lock (this.SyncRoot)
            {
                for (var i = 0; i < count; i++)
                {
                    this._queue.Dequeue();
                }
            }
        }

        /// <summary>
        ///     Returns the item at the beginning of the <see cref="ConcurrentQueue{T}" /> without removing it.
        /// </summary>
        /// <returns>The item at the beginning of the <see cref="ConcurrentQueue{T}" />.</returns>
        public T Peek()
        {
            lock (this.SyncRoot)
            {
                // Throws InvalidOperationException when the queue is empty, like Dequeue.
                return this._queue.Peek();
            }
        }

        /// <summary>
        ///     Clears this instance.
        /// </summary>
        public void Clear()
        {
            lock (this.SyncRoot)
            {
                this._queue.Clear();
            }
        }

        #endregion
    }
}
