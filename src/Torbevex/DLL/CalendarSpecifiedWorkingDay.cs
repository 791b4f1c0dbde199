/*
 * Wraps one native specified-day record through m_handle, exposing its date and work-day flag as
 * read/write properties backed by PPureStdDll.dll getters and setters. It is the element type of
 * the collection that Calendar.GetSpecifiedDays fills.
 */
using System;

namespace Torbevex.DLL
{
    #region CalendarSpecifiedWorkingDay

    /// <summary>
    /// Class for Torbevex specified working day type;
    /// i.e. a day where an individual rule applies
    /// </summary>
    public class CalendarSpecifiedWorkingDay : StandardTorbevexElement
    {
        #region External function definitions

        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CsdGetSpecifiedDate")]
        private static extern double /*real8*/ CsdGetSpecifiedDate(System.IntPtr /*HADEPTCALDAY*/ hSpDay);
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CsdSetSpecifiedDate")]
        private static extern void CsdSetSpecifiedDate(System.IntPtr /*HADEPTCALDAY*/ hSpDay, double /*real8*/ newValue);

        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CsdGetIsSpecifiedWorkDay")]
        private static extern int /*PRLONG*/ CsdGetIsSpecifiedWorkDay(System.IntPtr /*HADEPTCALDAY*/ hSpDay);
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CsdSetIsSpecifiedWorkDay")]
        private static extern void CsdSetIsSpecifiedWorkDay(System.IntPtr /*HADEPTCALDAY*/ hSpDay, int /*PRLONG*/ nNewValue);


        #endregion


        #region Constructor

        public CalendarSpecifiedWorkingDay()
        {
        }

        #endregion




        #region Access methods

        /// <summary>
        /// Dates cross as native doubles through Component's converters. With no handle, a read
        /// gives DateTime.MinValue and a write is dropped.
        /// </summary>
        public DateTime SpecifiedDate   { get { if (m_handle == System.IntPtr.Zero) return DateTime.MinValue; return Component.ConvertToDotNetDate(CsdGetSpecifiedDate(m_handle)); } set { if (m_handle == System.IntPtr.Zero) return; CsdSetSpecifiedDate(m_handle, Component.ConvertToDllDate(value)); } }
        /// <summary>
        /// The native flag is an int: reads treat any nonzero value as true, and writes send 1 or
        /// 0. With no handle, a read gives false and a write is dropped.
        /// </summary>
        public bool     IsSpecifiedWorkDay { get { if (m_handle == System.IntPtr.Zero) return false; return (CsdGetIsSpecifiedWorkDay(m_handle) != 0); } set { if (m_handle == System.IntPtr.Zero) return; CsdSetIsSpecifiedWorkDay(m_handle, value ? 1 : 0); } }

        #endregion
    }
    #endregion
}
