/*
 * Keeps one shared list of DataSourceProxy items for the whole process, reached through
 * GetInstance. Unlike the printable object list, it keeps insertion order and exposes the list
 * through a public setter, so callers can replace or edit it directly.
 */
using System.Collections.Generic;
using PrinterDriverDLL.DataSources.Sources;

namespace PrinterDriverDLL.DataSources
{
    public class DataSourceManager
    {
        private static DataSourceManager _instance;

        private DataSourceManager()
        {
            SourceList = new List<DataSourceProxy>();
        }

        public List<DataSourceProxy> SourceList { get; set; }

        /// <summary>
        /// Indexes outside 0..Count-1 return null instead of throwing.
        /// </summary>
        public DataSourceProxy this[int index] => index < 0 || index >= SourceList.Count ? null : SourceList[index];

        public int Count => SourceList.Count;

        public static DataSourceManager GetInstance()
        {
            if (_instance == null)
                _instance = new DataSourceManager();
            return _instance;
        }

        public void Insert(DataSourceProxy newObj)
        {
            // The parameterless insert puts the new source first, so the latest insert sits at
            // index 0.
            SourceList.Insert(0, newObj);
        }
        public void Insert(int index, DataSourceProxy newObj)
        {
            SourceList.Insert(index, newObj);
        }
        public bool DeleteAll()
        {
            // True only if the list held sources before clearing.
            var ret = SourceList.Count > 0;
            SourceList.Clear();
            return ret;
        }
        public int GetObjectIndex(string sName)
        {
            var i = 0;
            var Idx = -1;
            var n = SourceList.Count;
            while (i < n)
            {
                if ((SourceList[i].Name == sName))
                {
                    Idx = i;
                    // Setting i past n stops at the first match, so duplicate names give the
                    // lowest index; -1 means not found.
                    i = n + 1;
                }
                i += 1;
            }
            return Idx;
        }
        public DataSourceProxy GetObjByName(string sName)
        {
            var i = 0;
            var n = SourceList.Count;
            DataSourceProxy oObj = null;
            while (i < n)
            {
                if ((SourceList[i].Name == sName))
                {
                    oObj = SourceList[i];
                    // Returns the first source with that name, or null; == compares names by
                    // exact, case-sensitive ordinal match.
                    i = n + 1;
                }
                i++;
            }
            return oObj;
        }
    }
}
