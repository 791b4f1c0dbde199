/*
 * Wraps a native calendar object held in m_handle, forwarding each call to an export of
 * PPureStdDll.dll. Every public member follows one pattern: when m_handle is zero it returns a
 * fallback (false, -1 or DateTime.MinValue) or does nothing, without calling the library.
 * Otherwise DateTime arguments become native doubles through Component.ConvertToDllDate, and
 * double results come back through Component.ConvertToDotNetDate. The reset methods set the
 * calendar up, the SI methods add or clear work sections and day rules, and the calc and query
 * methods evaluate times. The Get methods hand native collection handles to wrappers that the
 * caller supplies.
 */
using System;

namespace Torbevex.DLL
{
    #region Calendar

    /// <summary>
    /// Class for Torbevex calendar type
    /// </summary>
    public class Calendar : StandardTorbevexElement
    {
        #region External function definitions

        /// <summary>
        /// Each import names its export explicitly, and CharSet.Ansi matters only where a string
        /// such as a rule name is marshalled.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldResetStandardCalendar")]
        private static extern void CaldResetStandardCalendar(System.IntPtr /*HCALD*/ hCald);

        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldResetDefaultCalendar")]
        private static extern void CaldResetDefaultCalendar(System.IntPtr /*HCALD*/ hCald);

        /// <summary>
        /// A native BOOL declared here as a C# bool uses the default 4-byte BOOL marshalling, so
        /// any nonzero native value reads as true.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldSIAddWorkSection")]
        private static extern bool /*BOOL*/ CaldSIAddWorkSection(System.IntPtr /*HCALD*/ hCald, double /*real8*/ from, double /*real8*/ to);

        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldSIRemoveAllWorkSection")]
        private static extern void CaldSIRemoveAllWorkSection(System.IntPtr /*HCALD*/ hCald);
        
        /// <summary>
        /// The rule name crosses as an ANSI string, and the work-day flag is an int that the
        /// wrapper sets to 1 or 0 rather than a marshalled bool.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldSIAddMonthRule")]
        private static extern bool /*BOOL*/ CaldSIAddMonthRule(System.IntPtr /*HADEPTCAL*/ hCald, string /*PCTBSTR*/ szRuleName, int nMonthDay, int /*BOOL*/ bIsSpecifiedWorkDay, int nEffectMonth);
        
        /// <summary>
        /// Duration and second counts are a native PRLONG, a 32-bit int as everywhere else; the
        /// calc methods below take and give a long and convert it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldSICalcDuration")]
        private static extern int /*PRLONG*/ CaldSICalcDuration(System.IntPtr /*HCALD*/ hCald, double /*real8*/ from, double /*real8*/ to);

        /// <summary>
        /// The second count is the 32-bit native int, so the public wrapper narrows its long
        /// argument before this call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldSICalcStartTime")]
        private static extern double /*real8*/ CaldSICalcStartTime(System.IntPtr /*HCALD*/ hCald, double /*real8*/ tFinishTime, int /*PRLONG*/ nSeconds);
        
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldSICalcFinishTime")]
        private static extern double /*real8*/ CaldSICalcFinishTime(System.IntPtr /*HCALD*/ hCald, double /*real8*/ tStartTime, int /*PRLONG*/ nSeconds);
        
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldSIAddWeekRule")]
        private static extern bool /*BOOL*/ CaldSIAddWeekRule(System.IntPtr /*HADEPTCAL*/ hCald, string /*PCTBSTR*/ szRuleName, int nWeekDay, int /*BOOL*/ bIsSpecifiedWorkDay, int nEffectMonth, int nEffectWeek);
        
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldSISpecifyDay")]
        private static extern bool /*BOOL*/ CaldSISpecifyDay(System.IntPtr /*HCALD*/ hCald, double /*real8*/ date, int /*BOOL*/ bIsSpecifiedWorkDay);

        /// <summary>
        /// Returns a native collection handle that the wrapper passes on without reading it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldGetRules")]
        private static extern System.IntPtr /*HC_VTCLDRULE*/ CaldGetRules(System.IntPtr /*HCALD*/ hCald);
        
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldGetSpecifiedDays")]
        private static extern System.IntPtr /*HVTCALDAY*/ CaldGetSpecifiedDays(System.IntPtr /*HCALD*/ hCald);

        /// <summary>
        /// This entry point declares its PRLONG as int, as the other calculations do.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldGetWorkSecondsOfStandardWorkDay")]
        private static extern int /*PRLONG*/ CaldGetWorkSecondsOfStandardWorkDay(System.IntPtr /*HCALD*/ hCald);

        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldGetWorkSections")]
        private static extern System.IntPtr /*HC_WORKSECTIONS*/ CaldGetWorkSections(System.IntPtr /*HCALD*/ hCald);
        
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldSIAddStandardRule")]
        private static extern bool /*BOOL*/ CaldSIAddStandardRule(System.IntPtr /*HCALD*/ hCald);
        
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldResetEmptyCalendar")]
        private static extern void  CaldResetEmptyCalendar(System.IntPtr /*HCALD*/ hCald);
        
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldIsWorkDay")]
        private static extern bool /*BOOL*/ CaldIsWorkDay(System.IntPtr /*HCALD*/ hCald, double /*real8*/ date);

        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldIsWorkTime")]
        private static extern bool /*BOOL*/ CaldIsWorkTime(System.IntPtr /*HCALD*/ hCald, double /*real8*/ time);
        
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "CaldGetSpecifiedShiftDays")]
        private static extern System.IntPtr /*HVTCALSHIFTDAY*/ CaldGetSpecifiedShiftDays(System.IntPtr /*HCALD*/ hCald);

        #endregion


        #region Constructor

        /// <summary>
        /// Adds no setup of its own: the instance has whatever m_handle the base class gives it,
        /// and every member below checks that handle against zero first.
        /// </summary>
        public Calendar()
        {
        }


        #endregion



        #region Handling

        #region Init

        #region C++

        /// <summary>
        /// As with every void member here, nothing happens and nothing is reported when m_handle is
        /// zero.
        /// </summary>
        public void ResetStandardCalendar() { if (m_handle == System.IntPtr.Zero) return; CaldResetStandardCalendar(m_handle); }

        /// <summary>
        /// Reset calendar to C++ default values.
        /// </summary>
        public void ResetDefaultCalendar() { if (m_handle == System.IntPtr.Zero) return; CaldResetDefaultCalendar(m_handle); }

        #endregion


        #region Standard

        #region Purer Standard

        /// <summary>
        /// Both ends are converted separately and passed as doubles. The native result is returned
        /// as it is, and false also stands for a missing handle.
        /// </summary>
        public bool SIAddWorkSection(System.DateTime from, System.DateTime to) { if (m_handle == System.IntPtr.Zero) return false; double f = Component.ConvertToDllDate(from); double t = Component.ConvertToDllDate(to); return CaldSIAddWorkSection(m_handle, f, t); }

        public void SIRemoveAllWorkSection() { if (m_handle == System.IntPtr.Zero) return; CaldSIRemoveAllWorkSection(m_handle);}
        
        /// <summary>
        /// No range check is done here on nMonthDay or nEffectMonth, so they reach the native rule
        /// as given; bIsSpecifiedWorkDay becomes 1 or 0.
        /// </summary>
        public bool SIAddMonthRule(string szRuleName, int nMonthDay, bool bIsSpecifiedWorkDay, int nEffectMonth) { if (m_handle == System.IntPtr.Zero) return false; return CaldSIAddMonthRule(m_handle, szRuleName, nMonthDay, bIsSpecifiedWorkDay ? 1 : 0, nEffectMonth); }
        
        /// <summary>
        /// The native int second count is widened to long, and -1 is returned when there is no
        /// handle.
        /// </summary>
        public long SICalcDuration(System.DateTime from, System.DateTime to) { if (m_handle == System.IntPtr.Zero) return -1; double f = Component.ConvertToDllDate(from); double t = Component.ConvertToDllDate(to); return CaldSICalcDuration(m_handle, f, t); }

        /// <summary>
        /// Converts tFinishTime to a native double, narrows nSeconds to the 32-bit native count,
        /// and converts the double result back. DateTime.MinValue marks a missing handle.
        /// </summary>
        public System.DateTime SICalcStartTime(System.DateTime tFinishTime, long nSeconds) { if (m_handle == System.IntPtr.Zero) return DateTime.MinValue; double t = Component.ConvertToDllDate(tFinishTime); double r = CaldSICalcStartTime(m_handle, t, (int)nSeconds); return Component.ConvertToDotNetDate(r); }
        /// <summary>
        /// Uses the same conversions and narrowing as SICalcStartTime, with tStartTime as the given
        /// instant and the finish-time export.
        /// </summary>
        public System.DateTime SICalcFinishTime(System.DateTime tStartTime, long nSeconds) { if (m_handle == System.IntPtr.Zero) return DateTime.MinValue; double t = Component.ConvertToDllDate(tStartTime); double r = CaldSICalcFinishTime(m_handle, t, (int)nSeconds); return Component.ConvertToDotNetDate(r); }
        
        /// <summary>
        /// Handles its arguments the same way as SIAddMonthRule, with a weekday and an effect week
        /// in place of a month day.
        /// </summary>
        public bool SIAddWeekRule(string szRuleName, int nWeekDay, bool bIsSpecifiedWorkDay, int nEffectMonth, int nEffectWeek) { if (m_handle == System.IntPtr.Zero) return false; return CaldSIAddWeekRule(m_handle, szRuleName, nWeekDay, bIsSpecifiedWorkDay ? 1 : 0, nEffectMonth, nEffectWeek); }
        
        /// <summary>
        /// Only the converted date and a 1 or 0 flag are sent, and the native BOOL result is
        /// returned directly.
        /// </summary>
        public bool SISpecifyDay(System.DateTime date, bool bIsSpecifiedWorkDay) { if (m_handle == System.IntPtr.Zero) return false; double t = Component.ConvertToDllDate(date); return CaldSISpecifyDay(m_handle, t, bIsSpecifiedWorkDay ? 1 : 0); }

        /// <summary>
        /// Whatever pointer CaldGetRules returns is passed to vtItems.TransferHandle, and true is
        /// returned once the calendar has a handle, whatever that pointer is.
        /// </summary>
        public bool GetRules(TypedAdeptElementCollection<CalendarRule> vtItems) { if (m_handle == System.IntPtr.Zero) return false; System.IntPtr r = CaldGetRules(m_handle); vtItems.TransferHandle(r); return true; }
        
        /// <summary>
        /// Hands off its handle the same way as GetRules, for the collection of specified days.
        /// </summary>
        public bool GetSpecifiedDays(TypedAdeptElementCollection<CalendarSpecifiedWorkingDay> vtItems) { if (m_handle == System.IntPtr.Zero) return false; System.IntPtr s = CaldGetSpecifiedDays(m_handle); vtItems.TransferHandle(s); return true; }

        /// <summary>
        /// Passes the work-sections handle to rShifts rather than to a typed collection. As with
        /// GetRules, true means only that the calendar had a handle.
        /// </summary>
        public bool GetWorkSections(CalendarShiftSettings rShifts) { if (m_handle == System.IntPtr.Zero) return false; System.IntPtr v = CaldGetWorkSections(m_handle); rShifts.TransferHandle(v); return true; }
        
        public bool SIAddStandardRule() { if (m_handle == System.IntPtr.Zero) return false; return CaldSIAddStandardRule(m_handle); }
        
        public void ResetEmptyCalendar() { if (m_handle == System.IntPtr.Zero) return; CaldResetEmptyCalendar(m_handle); }
        
        /// <summary>
        /// Returns false both for a missing handle and for a date the native side does not count as
        /// a work day.
        /// </summary>
        public bool IsWorkDay(DateTime date) { if (m_handle == System.IntPtr.Zero) return false; double t = Component.ConvertToDllDate(date); return CaldIsWorkDay(m_handle, t); }

        /// <summary>
        /// Returns false both for a missing handle and for an instant outside work time.
        /// </summary>
        public bool IsWorkTime(DateTime time) { if (m_handle == System.IntPtr.Zero) return false; double t = Component.ConvertToDllDate(time); return CaldIsWorkTime(m_handle, t); }
        
        /// <summary>
        /// Hands off its handle the same way as GetRules, for the collection of specified shift
        /// days.
        /// </summary>
        public bool GetSpecifiedShiftDays(TypedAdeptElementCollection<CalendarSpecifiedShiftDay> vtItems) { if (m_handle == System.IntPtr.Zero) return false; System.IntPtr s = CaldGetSpecifiedShiftDays(m_handle); vtItems.TransferHandle(s); return true; }

        /// <summary>
        /// Returns the native int as it is, and -1 stands for a missing handle.
        /// </summary>
        public int GetWorkSecondsOfStandardWorkDay() { if (m_handle == System.IntPtr.Zero) return -1; return CaldGetWorkSecondsOfStandardWorkDay(m_handle); }
        #endregion

        #endregion

        #endregion

        #endregion
    }
    #endregion
}
