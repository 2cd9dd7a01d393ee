/*
 * Keeps one shared list of PrintableObject items for the whole process, reached through
 * GetInstance. Every read of the internal list sorts it by Y first. Indexing, counting,
 * enumeration, inserts and name lookups therefore all see objects ordered top to bottom, and
 * positions shift whenever Y values change. Name lookups scan the list and stop at the first
 * match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrinterDriverDLL.DataSources.ViewLayer;

namespace PrinterDriverDLL.DataSources
{
    public class PrintableObjectManager : IEnumerable
    {
        /// <summary>
        /// Created on the first GetInstance call and kept in this static field from then on.
        /// </summary>
        private static PrintableObjectManager myInstance;

        private List<PrintableObject> _printableObjList;

        private PrintableObjectManager()
        {
            PrintableObjList = new List<PrintableObject>();
        }

        internal List<PrintableObject> PrintableObjList
        {
            get {
                // List.Sort is not stable, so objects with equal Y may change places between
                // reads.
                _printableObjList.Sort(delegate (PrintableObject x, PrintableObject y) { return x.Y.CompareTo(y.Y); });
                return _printableObjList;
            }
            set => _printableObjList = value;
        }

        /// <summary>
        /// Indexes outside 0..Count-1 return null instead of throwing.
        /// </summary>
        public PrintableObject this[int index] => index < 0 || index >= PrintableObjList.Count ? null : PrintableObjList[index];

        public int Count => PrintableObjList.Count;

        public IEnumerator GetEnumerator()
        {
            return PrintableObjList.GetEnumerator();
        }

        public static PrintableObjectManager GetInstance()
        {
            if (myInstance == null)
                myInstance = new PrintableObjectManager();
            return myInstance;
        }

        public void Insert(PrintableObject newObj)
        {
            // Inserts at position 0 of the sorted list, but the next read sorts again, so the
            // object ends up at its Y position.
            PrintableObjList.Insert(0, newObj);
        }
        public void Insert(int index, PrintableObject newObj)
        {
            // The index counts in Y order; an index equal to Count appends, and a larger one makes
            // List.Insert throw.
            PrintableObjList.Insert(index, newObj);
        }
        public bool DeleteAll()
        {
            // True only if the list held objects before clearing.
            var ret = PrintableObjList.Count > 0;
            PrintableObjList.Clear();
            return ret;
        }
        public int GetObjectIndex(string sName)
        {
            var i = 0;
            var Idx = -1;
            var n = PrintableObjList.Count;
            while (i < n)
            {
                if ((PrintableObjList[i].Name == sName))
                {
                    Idx = i;
                    // Setting i past n ends the loop after the first match, so duplicate names
                    // give the lowest index in Y order; -1 means no match.
                    i = n + 1;
                }
                i += 1;
            }
            return Idx;
        }
        public PrintableObject GetObjByName(string sName)
        {
            var i = 0;
            var n = PrintableObjList.Count;
            PrintableObject oObj = null;
            while (i < n)
            {
                if ((PrintableObjList[i].Name == sName))
                {
                    oObj = PrintableObjList[i];
                    // Returns the first match in Y order, or null if no name matches.
                    i = n + 1;
                }
                i++;
            }
            return oObj;
        }
    }
}
