/*
 * Exposes a native table of resource allocation records. The outer class keeps the table handle
 * and supplies the count, bounds-checked indexing and date lookup. Indexing builds an Element,
 * which reads every scalar field of that row from the engine once in its constructor. Element also
 * keeps the table handle and row index, so GetTasks can fetch that row's task list later. The
 * handle is released in ReleaseTorbevexElementHandle.
 */
using System;
using System.Runtime.InteropServices;

namespace Torbevex.DLL
{
    public class ResourceAllocationInfomations : StandardTorbevexElement
    {
        /// <summary>
        /// A snapshot of one row. Its dates, resource ID and numeric values are copied when it is
        /// built, so they do not follow later changes in the engine.
        /// </summary>
        public struct Element
        {
            public DateTime m_tmPeriodStart;
            public DateTime m_tmPeriodEnd;
            public int m_nResourceID;
            public double m_dbUnits;
            public double m_dbAllocatedEffortSeconds;
            public double m_dbAvailableSeconds;
            public int m_nIndex;
            public IntPtr m_handle;

            /// <summary>
            /// Stores the handle and index first, because both the null check and every Rais call
            /// read them.
            /// </summary>
            public Element(int nIndex, IntPtr handle)
            {
                m_handle = handle;
                m_nIndex = nIndex;

                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    // With no handle the row is filled with sentinels (MinValue dates, resource ID
                    // -1, zero amounts) rather than left unassigned.
                    m_tmPeriodStart = DateTime.MinValue;
                    m_tmPeriodEnd = DateTime.MinValue;
                    m_nResourceID = -1;
                    m_dbUnits = m_dbAllocatedEffortSeconds = m_dbAvailableSeconds = 0.0;
                    return;
                }

                m_tmPeriodStart = Component.ConvertToDotNetDate(RaisGetPeriodStart(m_handle, m_nIndex));
                m_tmPeriodEnd = Component.ConvertToDotNetDate(RaisGetPeriodEnd(m_handle, m_nIndex));
                m_nResourceID = RaisGetResourceID(m_handle, m_nIndex);
                m_dbUnits = RaisGetUnits(m_handle, m_nIndex);
                m_dbAllocatedEffortSeconds = RaisGetAllocatedEffortSeconds(m_handle, m_nIndex);
                m_dbAvailableSeconds = RaisGetAvailableSeconds(m_handle, m_nIndex);
            }

            /// <summary>
            /// Fetches this row's task-list handle and passes it to rTasks through TransferHandle.
            /// It returns false when there is no table handle or the engine gives back no task
            /// list.
            /// </summary>
            public bool GetTasks(TypedAdeptElementCollection<Task> rTasks)
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return false;
                }
                // Get handles
                IntPtr hTasks = RaisGetTask(m_handle, m_nIndex);
                //Null check
                if (hTasks == IntPtr.Zero) return false;
                // Store it
                rTasks.TransferHandle(hTasks);
                return true;
            }

        }

        #region Implementation-defined DLL import function
        [DllImport("PPureStdDll.dll")]
        static extern int RaisGetCount(IntPtr hAll);

        [DllImport("PPureStdDll.dll")]
        static extern double RaisGetPeriodStart(IntPtr hAll,
            int nIndex);

        [DllImport("PPureStdDll.dll")]
        static extern double RaisGetPeriodEnd(IntPtr hAll,
            int nIndex);

        [DllImport("PPureStdDll.dll")]
        static extern int RaisGetResourceID(IntPtr hAll,
            int nIndex);

        [DllImport("PPureStdDll.dll")]
        static extern IntPtr RaisGetTask(IntPtr hAll,
            int nIndex);

        [DllImport("PPureStdDll.dll")]
        static extern bool RaisIsFree(IntPtr hAll,
            int nIndex);

        [DllImport("PPureStdDll.dll")]
        static extern double RaisGetUnits(IntPtr hAll,
            int nIndex);

        [DllImport("PPureStdDll.dll")]
        static extern double RaisGetAllocatedEffortSeconds(IntPtr hAll,
            int nIndex);

        [DllImport("PPureStdDll.dll")]
        static extern double RaisGetAvailableSeconds(IntPtr hAll,
            int nIndex);

        [DllImport("PPureStdDll.dll")]
        static extern int RaisFindDateIndex(IntPtr hAll,
            int nResID,
            double tmDate);

        [DllImport("PPureStdDll.dll")]
        static extern bool RaisReleaseItemHandle(IntPtr hAll);
        #endregion

        #region Accessor

        public int Length
        {
            get
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return -1;
                }

                // Returns -1 without a handle, or the engine's row count.
                return RaisGetCount(m_handle);
            }
        }

        /// <summary>
        /// 0 〜 Length-1の範囲でアクセスできる
        /// </summary>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        public Element this[int nIndex]
        {
            // Unlike the other accessors, this one throws instead of returning a sentinel, so
            // callers must handle a missing handle or a bad index as exceptions.
            get
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    throw new NullReferenceException();
                }

                // size Check
                int nSize = RaisGetCount(m_handle);
                if (nIndex < 0 || nIndex >= nSize)
                {
                    throw new IndexOutOfRangeException();
                }

                return new Element(nIndex, m_handle);
            }
        }

        /// <summary>
        /// 指定したリソースIDと年月日から、Elementのインデックスを返す
        /// 見つからなければ-1
        /// </summary>
        /// <param name="nResourceID"></param>
        /// <param name="tmTime"></param>
        /// <returns></returns>
        public int FindDateIndex(int nResourceID, DateTime tmTime)
        {
            // Null Check
            if (m_handle == IntPtr.Zero)
            {
                return -1;
            }

            // Converts the DateTime to the engine's double date form before the lookup. The -1 for
            // no handle matches the engine's not-found result.
            return RaisFindDateIndex(m_handle, nResourceID, Component.ConvertToDllDate(tmTime));
        }

        #endregion
        
        /// <summary>
        /// Frees the native table and then zeroes the handle. Any Element still holding the old
        /// handle should not be used after this.
        /// </summary>
        protected override void ReleaseTorbevexElementHandle()
        {
            if (m_handle != IntPtr.Zero)
            {
                // DLL側にあるデータを解放
                RaisReleaseItemHandle(m_handle);
            }
            m_handle = IntPtr.Zero;
        }
    }
}
