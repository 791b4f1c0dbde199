/*
 * Gives indexed, read-only access to a native list of shifts. Each entry's start and end are read
 * as engine date values and turned into DateTime through Component.ConvertToDotNetDate. The handle
 * is freed by ReleaseTorbevexElementHandle.
 */
using System;
using System.Runtime.InteropServices;

namespace Torbevex.DLL
{
    public class CalendarShiftSettings : StandardTorbevexElement
    {
        #region Implementation-defined DLL import function
        [DllImport("PPureStdDll.dll")]
        static extern int CshiGetCount(IntPtr hShifts);

        [DllImport("PPureStdDll.dll")]
        static extern double CshiGetItemStart(IntPtr hShifts,
            int nIndex);

        [DllImport("PPureStdDll.dll")]
        static extern double CshiGetItemEnd(IntPtr hShifts,
            int nIndex);

        [DllImport("PPureStdDll.dll")]
        static extern bool CshiReleaseItemHandle(IntPtr handle);
        #endregion

        #region Structure definition
        /// <summary>
        /// A value copy of one shift. Later changes on the native side do not affect a Shift that
        /// has already been read.
        /// </summary>
        public struct Shift
        {
            public DateTime m_tmShiftStart;
            public DateTime m_tmShiftEnd;
            public Shift(double start, double end)
            {
                m_tmShiftStart = Component.ConvertToDotNetDate(start);
                m_tmShiftEnd = Component.ConvertToDotNetDate(end);
            }
        }
        #endregion

        /// <summary>
        /// The index is not checked here and goes straight to the engine. Use Length to stay within
        /// 0 to Length-1.
        /// </summary>
        public Shift this[int nIndex]
        {
            get
            {
                // NULL check
                if (m_handle == IntPtr.Zero)
                {
                    // Without a handle, both times come from converting 0.0, so they are whatever
                    // ConvertToDotNetDate makes of zero.
                    return new Shift(0.0, 0.0);
                }

                // Acquire value
                double dbStart = CshiGetItemStart(m_handle, nIndex);
                double dbEnd = CshiGetItemEnd(m_handle, nIndex);

                return new Shift(dbStart, dbEnd);
            }
        }

        /// <summary>
        /// Returns -1 when there is no handle, so a loop written as i &lt; Length simply runs zero
        /// times.
        /// </summary>
        public int Length
        {
            get
            {
                // NULL check.
                if (m_handle == IntPtr.Zero) return -1;

                return CshiGetCount(m_handle);
            }
        }

        /// <summary>
        /// Zeroes m_handle after freeing it, so a repeated call skips the native release.
        /// </summary>
        protected override void ReleaseTorbevexElementHandle()
        {
            if (m_handle != IntPtr.Zero)
            {
                // DLL側にあるデータを解放
                CshiReleaseItemHandle(m_handle);
            }
            m_handle = IntPtr.Zero;
        }
    }
}
