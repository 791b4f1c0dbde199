/*
 * Wraps a calendar rule held by the native engine, reading and writing its fields through
 * PPureStdDll entry points on the handle in m_handle. Every accessor first checks for a zero
 * handle, then asks the engine for the rule type. Type 1 goes to the weekly (Cwru) calls and type
 * 0 to the monthly (Cmru) calls. A getter whose field does not apply to the current type returns a
 * sentinel (-1, false or an empty string). A setter in that case returns without doing anything.
 */
using System;
using System.Runtime.InteropServices;

namespace Torbevex.DLL
{
    public class CalendarRule : StandardTorbevexElement
    {

        #region Implementation-defined DLL import function
        // Common
        [DllImport("PPureStdDll.dll")]
        private static extern int CruGetRuleType(IntPtr hRule);
        // The engine keeps the text that it returns, so it comes back as a pointer and is copied
        // by the caller; a string return would have the marshaller free it.
        [DllImport("PPureStdDll.dll")]
        static extern IntPtr CruGetName(IntPtr hRule);
        /// <summary>
        /// DllImport's default CharSet passes the new name as an ANSI string, which matches the
        /// PtrToStringAnsi read in Name.
        /// </summary>
        [DllImport("PPureStdDll.dll")]
        static extern void CruSetName(IntPtr hRule, String lpszNewValue);

        // Weekly
        [DllImport("PPureStdDll.dll")]
        private static extern int CwruGetRuleWeekDay(IntPtr hRule);
        [DllImport("PPureStdDll.dll")]
        private static extern void CwruSetRuleWeekDay(IntPtr hRule, int nNewValue);

        [DllImport("PPureStdDll.dll")]
        private static extern int CwruGetIsSpecifiedWorkDay(IntPtr hRule);
        /// <summary>
        /// The engine takes this flag as an int, so IsSpecifiedWorkDay converts its bool to 1 or 0
        /// before the call.
        /// </summary>
        [DllImport("PPureStdDll.dll")]
        private static extern void CwruSetIsSpecifiedWorkDay(IntPtr hRule, int nNewValue);

        [DllImport("PPureStdDll.dll")]
        private static extern int CwruGetEffectMonth(IntPtr hRule);
        [DllImport("PPureStdDll.dll")]
        private static extern void CwruSetEffectMonth(IntPtr hRule, int nNewValue);

        [DllImport("PPureStdDll.dll")]
        private static extern int CwruGetEffectWeek(IntPtr hRule);
        [DllImport("PPureStdDll.dll")]
        private static extern void CwruSetEffectWeek(IntPtr hRule, int nNewValue);

        // Monthly
        [DllImport("PPureStdDll.dll")]
        private static extern int CmruGetRuleMonthDay(IntPtr hRule);
        [DllImport("PPureStdDll.dll")]
        private static extern void CmruSetRuleMonthDay(IntPtr hRule, int nNewValue);

        [DllImport("PPureStdDll.dll")]
        private static extern int CmruGetIsSpecifiedWorkDay(IntPtr hRule);
        [DllImport("PPureStdDll.dll")]
        private static extern void CmruSetIsSpecifiedWorkDay(IntPtr hRule, int nNewValue);

        [DllImport("PPureStdDll.dll")]
        private static extern int CmruGetEffectMonth(IntPtr hRule);
        [DllImport("PPureStdDll.dll")]
        private static extern void CmruSetEffectMonth(IntPtr hRule, int nNewValue);


        #endregion


        /// <summary>
        /// Returns -1 when there is no handle, and otherwise the engine's type code. The properties
        /// below act only on codes 1 and 0.
        /// </summary>
        public int GetRuleType()
        {
            // Null Check
            if (m_handle == IntPtr.Zero)
            {
                return -1;
            }

            return CruGetRuleType(m_handle);
        }

        /// <summary>
        /// Both the getter and the setter work for any rule type, because the name calls are shared
        /// rather than split into weekly and monthly versions.
        /// </summary>
        public string Name
        {
            get
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return "";
                }
                // The text is copied into a managed string right away, so the returned string does
                // not depend on the engine's buffer.
                return Marshal.PtrToStringAnsi(CruGetName(m_handle));
            }
            set
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                CruSetName(m_handle, value);
            }
        }

        /// <summary>
        /// Applies only to type 1 rules. For a type 0 rule the getter returns -1, and setting
        /// WeekDay = 3 does nothing and reports no error.
        /// </summary>
        public int WeekDay
        {
            get
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return -1;
                }
                // The type is read from the engine on every access and is not cached here.
                if (CruGetRuleType(m_handle) != 1)
                {
                    return -1;
                }
                return CwruGetRuleWeekDay(m_handle);
            }
            set
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                if (CruGetRuleType(m_handle) != 1)
                {
                    return;
                }
                CwruSetRuleWeekDay(m_handle, value);
            }
        }

        /// <summary>
        /// Used by both rule types. A missing handle or an unknown type also reads as false, so a
        /// caller cannot tell those cases apart from a flag that is really off.
        /// </summary>
        public bool IsSpecifiedWorkDay
        {
            get
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return false;
                }
                int nRuleType = CruGetRuleType(m_handle);

                switch (nRuleType)
                {
                    case 1:
                        // Any nonzero int from the engine counts as true.
                        return CwruGetIsSpecifiedWorkDay(m_handle) != 0;
                    case 0:
                        return CmruGetIsSpecifiedWorkDay(m_handle) != 0;
                    default:
                        return false;
                }
            }
            set
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }

                int nRuleType = CruGetRuleType(m_handle);
                switch (nRuleType)
                {
                    case 1:
                        // Encodes the bool as 1 or 0 for the int parameter. For unknown types the
                        // default branch drops the value silently.
                        CwruSetIsSpecifiedWorkDay(m_handle, (value ? 1 : 0));
                        break;
                    case 0:
                        CmruSetIsSpecifiedWorkDay(m_handle, (value ? 1 : 0));
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Shared by the weekly and monthly rules through separate entry points. -1 means there is
        /// no handle or the type is neither 0 nor 1.
        /// </summary>
        public int EffectMonth
        {
            get
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return -1;
                }

                int nRuleType = CruGetRuleType(m_handle);
                switch (nRuleType)
                {
                    case 1:
                        return CwruGetEffectMonth(m_handle);
                    case 0:
                        return CmruGetEffectMonth(m_handle);
                    default:
                        return -1;
                }
            }
            set
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }

                int nRuleType = CruGetRuleType(m_handle);
                switch (nRuleType)
                {
                    case 1:
                        CwruSetEffectMonth(m_handle, value);
                        break;
                    case 0:
                        CmruSetEffectMonth(m_handle, value);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Applies only to weekly (type 1) rules. Otherwise the getter returns -1 and the setter is
        /// a no-op.
        /// </summary>
        public int EffectWeek
        {
            get
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return -1;
                }
                if (CruGetRuleType(m_handle) != 1)
                {
                    return -1;
                }
                return CwruGetEffectWeek(m_handle);
            }
            set
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                if (CruGetRuleType(m_handle) != 1)
                {
                    return;
                }
                CwruSetEffectWeek(m_handle, value);
            }
        }

        /// <summary>
        /// The monthly counterpart of WeekDay. It applies only when the type is 0, and for any
        /// other type it returns -1 or ignores the assignment.
        /// </summary>
        public int MonthDay
        {
            get
            {

                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return -1;
                }
                if (CruGetRuleType(m_handle) != 0)
                {
                    return -1;
                }
                return CmruGetRuleMonthDay(m_handle);
            }
            // A write to a non-monthly rule is discarded without notice, so check GetRuleType
            // first if the write must take effect.
            set
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                if (CruGetRuleType(m_handle) != 0)
                {
                    return;
                }
                CmruSetRuleMonthDay(m_handle, value);
            }
        }
    }

}
