/*
 * Keeps a lock-guarded list of CMIOB objects in which each incoming element is either merged into
 * a stored element that DBEqual matches or appended as new. FillFromList and Signal feed the list,
 * while ToArray and Count read it under the same lock. GotList only records that an input array
 * was received, which is separate from whether the list holds items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fendavel.MInfraIS2.Info;

namespace MCommon
{
    internal class ListCMIOBs<T> : IDisposable where T : CMIOB_BaseOb, IDBHelper<T>
    {
        #region Member

        private List<T> privateList = new List<T>();

        /// <summary>
        /// Flag nicht die Liste selber!
        /// </summary>
        public bool GotList;

        #endregion Member

        #region Konstruktion

        public ListCMIOBs()
        {
            GotList = false;
        }

        /// <summary>
        /// Copies the array as it is, without DBEqual matching, so duplicates in it stay as
        /// separate entries; a null array adds nothing and leaves GotList false.
        /// </summary>
        public ListCMIOBs(T[] list)
        {
            if (list != null)
            {
                GotList = true;
                lock (privateList)
                {
                    foreach (T element in list)
                    {
                        privateList.Add(element);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the constructor, this sends each element through Signal, so an element matching a
        /// stored one is merged into it rather than added a second time.
        /// </summary>
        public void FillFromList(T[] list)
        {
            if ((list == null))
                return;

            GotList = true;
            foreach (T element in list)
            {
                Signal(element);
            }
        }

        public void Dispose()
        {
            privateList = null;
        }

        public void ClearList()
        {
            if (privateList == null)
                return;
            lock (privateList)
            {
                privateList.Clear();
            }
        }

        #endregion Konstruktion

        #region Aktion

        /// <summary>
        /// Scans in order for the first stored element that is DBEqual to source and merges source
        /// into it. Only when nothing matches is source itself added, so the list then holds the
        /// caller's reference. Each call costs one pass over the list.
        /// </summary>
        public void Signal(T source)
        {
            bool bIsKnown = false;

            lock (privateList)
            {
                foreach (T dest in privateList)
                {
                    if (dest.DBEqual(source))
                    {
                        bIsKnown = true;

                        if (dest.Merge(source) == 0)
                            break;

                        break;
                    }
                }

                if (!bIsKnown)
                    privateList.Add(source);
            }
        }

        /// <summary>
        /// Unlike ClearList, this also resets GotList, so the object again reports that no list was
        /// received.
        /// </summary>
        public void Clear()
        {
            GotList = false;
            lock (privateList)
            {
                privateList.Clear();
            }
        }

        public T[] ToArray()
        {
            lock (privateList)
            {
                return privateList.ToArray();
            }
        }

        public int Count
        {
            get { lock (privateList) return privateList.Count; }
        }        

        #endregion Aktion
    }
}
