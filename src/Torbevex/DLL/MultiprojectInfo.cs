/*
 * Reads and writes multi-project and critical-chain figures of a native object held in m_handle,
 * with each member calling one PPureStdDll.dll export. Without a handle, numeric getters return
 * -1, bool task getters return false, the status date is DateTime.MinValue and the empty check is
 * true, while setters do nothing. The task members check the returned task handle: when it is zero
 * they leave rTask untouched and return false, and only otherwise do they call
 * rTask.TransferHandle. Buffer sizes and chain lengths are native 32-bit ints, widened to long on
 * the way out and narrowed on the way in.
 */
using System;

namespace Torbevex.DLL
{
    public class MultiprojectInfo : StandardTorbevexElement
    {
        #region External function definitions

        /// <summary>
        /// The priority number crosses as a plain int, with no conversion in either direction.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpGetPriorityNumber")]
        private static extern int MpGetPriorityNumber(System.IntPtr /*HMPINFO*/ hMpInfo);
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpSetPriorityNumber")]
        private static extern void MpSetPriorityNumber(System.IntPtr /*HMPINFO*/ hMpInfo, int nNewValue);

        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpGetCCMDefaultDifferenceRate")]
        private static extern double /*real8*/ MpGetCCMDefaultDifferenceRate(System.IntPtr /*HMPINFO*/ hMpInfo);
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpSetCCMDefaultDifferenceRate")]
        private static extern void MpSetCCMDefaultDifferenceRate(System.IntPtr /*HMPINFO*/ hMpInfo, double /*real8*/ newValue);

        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpGetCCMCapacitySizeRatio")]
        private static extern double /*real8*/ MpGetCCMCapacitySizeRatio(System.IntPtr /*HMPINFO*/ hMpInfo);
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpSetCCMCapacitySizeRatio")]
        private static extern void MpSetCCMCapacitySizeRatio(System.IntPtr /*HMPINFO*/ hMpInfo, double /*real8*/ newValue);

        /// <summary>
        /// Returns a plain int ID, unlike MpGetRootTask, which returns a task handle.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpGetRootTaskID")]
        private static extern int MpGetRootTaskID(System.IntPtr /*HMPINFO*/ hMpInfo);

        /// <summary>
        /// Both critical-chain measures come back as raw native doubles with no conversion.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpGetCCProjectBufferIncursion")]
        private static extern double /*real8*/ MpGetCCProjectBufferIncursion(System.IntPtr /*HMPINFO*/ hMpInfo);
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpGetCCCriticalChainCompleted")]
        private static extern double /*real8*/ MpGetCCCriticalChainCompleted(System.IntPtr /*HMPINFO*/ hMpInfo);

        /// <summary>
        /// PRLONG is the native 32-bit long, declared as a C# int; both sides must agree on this
        /// width or the returned values are misread.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpGetCCProjectBufferSize")]
        private static extern int /*PRLONG*/ MpGetCCProjectBufferSize(System.IntPtr /*HMPINFO*/ hMpInfo);
        /// <summary>
        /// These exports return native task handles, and the wrappers below take a zero handle to
        /// mean no task.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpCCGetProjectBufferTask")]
        private static extern System.IntPtr /*ADEPTTASKCONTROL*/ MpCCGetProjectBufferTask(System.IntPtr /*HMPINFO*/ hMpInfo);
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpCCGetCriticalChainLength")]
        private static extern int /*PRLONG*/ MpCCGetCriticalChainLength(System.IntPtr /*HMPINFO*/ hMpInfo);
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpCCInsertOrUpdateProjectBuffer")]
        private static extern System.IntPtr /*ADEPTTASKCONTROL*/ MpCCInsertOrUpdateProjectBuffer(System.IntPtr /*HMPINFO*/ hMpInfo, int /*PRLONG*/ nBufferSize);
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpGetRootTask")]
        private static extern System.IntPtr /*ADEPTTASKCONTROL*/ MpGetRootTask(System.IntPtr /*HMPINFO*/ hMpInfo);
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpCCGetStatusDate")]
        private static extern double /*real8*/ MpCCGetStatusDate(System.IntPtr /*HMPINFO*/ hMpInfo);
        /// <summary>
        /// The status date is held as a native double, and emptiness is reported through this
        /// separate BOOL export.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPureStdDll.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "MpCCIsStatusDateEmpty")]
        private static extern bool /*BOOL*/ MpCCIsStatusDateEmpty(System.IntPtr /*HMPINFO*/ hMpInfo);

        #endregion


        /// <summary>
        /// -1 is the fallback when there is no handle, and the setter passes value through without
        /// a range check.
        /// </summary>
        public int    PriorityNumber { get { if (m_handle == System.IntPtr.Zero) return -1; return MpGetPriorityNumber(m_handle); } set { if (m_handle == System.IntPtr.Zero) return; MpSetPriorityNumber(m_handle, value); } }

        /// <summary>
        /// Both ratio properties use -1.0 as the fallback when there is no handle and forward any
        /// double the caller sets.
        /// </summary>
        public double CCMDefaultDifferenceRate { get { if (m_handle == System.IntPtr.Zero) return -1; return MpGetCCMDefaultDifferenceRate(m_handle); } set { if (m_handle == System.IntPtr.Zero) return;  MpSetCCMDefaultDifferenceRate(m_handle, value); } }
        public double CCMCapacitySizeRatio { get { if (m_handle == System.IntPtr.Zero) return -1; return MpGetCCMCapacitySizeRatio(m_handle); } set { if (m_handle == System.IntPtr.Zero) return;  MpSetCCMCapacitySizeRatio(m_handle, value); } }

        /// <summary>
        /// Returns only the root task's ID, while GetRootTask fills a Task wrapper instead.
        /// </summary>
        public int GetRootTaskID() { if (m_handle == System.IntPtr.Zero) return -1; return MpGetRootTaskID(m_handle); }

        /// <summary>
        /// Only the case with no handle is mapped, to -1; every other value is the native double
        /// unchanged.
        /// </summary>
        public double GetCCProjectBufferIncursion() { if (m_handle == System.IntPtr.Zero) return -1; return MpGetCCProjectBufferIncursion(m_handle); }
        public double GetCCCriticalChainCompleted() { if (m_handle == System.IntPtr.Zero) return -1; return MpGetCCCriticalChainCompleted(m_handle); }

        /// <summary>
        /// Widens the native 32-bit buffer size to long without loss, so an int result of 5 becomes
        /// 5L; the result with no handle is -1.
        /// </summary>
        public long GetCCProjectBufferSize() { if (m_handle == System.IntPtr.Zero) return -1; return MpGetCCProjectBufferSize(m_handle); }

        /// <summary>
        /// A zero task handle from the library gives false and leaves rTask as it was, so false
        /// here covers both a missing info handle and no buffer task.
        /// </summary>
        public bool CCGetProjectBufferTask(Task rTask) { if (m_handle == System.IntPtr.Zero) return false; System.IntPtr h = MpCCGetProjectBufferTask  (m_handle);                if (h == System.IntPtr.Zero) return false; rTask.TransferHandle(h); return true; }
        /// <summary>
        /// Widens its result the same way as GetCCProjectBufferSize, with -1 for a missing handle.
        /// </summary>
        public long CCGetCriticalChainLength()         { if (m_handle == System.IntPtr.Zero) return -1;    return MpCCGetCriticalChainLength(m_handle);                }
        /// <summary>
        /// Narrows nBufferSize to the 32-bit native parameter before the insert-or-update call. The
        /// returned buffer task handle, when nonzero, is transferred into rTask and true is
        /// returned.
        /// </summary>
        public bool CCInsertOrUpdateProjectBuffer(long nBufferSize, Task rTask) { if (m_handle == System.IntPtr.Zero) return false; System.IntPtr h = MpCCInsertOrUpdateProjectBuffer(m_handle, (int)nBufferSize);  if (h == System.IntPtr.Zero) return false; rTask.TransferHandle(h); return true; }
        /// <summary>
        /// Uses the same zero check and hand-off as CCGetProjectBufferTask, for the root task.
        /// </summary>
        public bool GetRootTask(Task rTask) { if (m_handle == System.IntPtr.Zero) return false; System.IntPtr h = MpGetRootTask(m_handle);                         if (h == System.IntPtr.Zero) return false; rTask.TransferHandle(h); return true; }

        /// <summary>
        /// Converts the native double date back as it is; only CCIsStatusDateEmpty reports whether
        /// the status date is empty.
        /// </summary>
        public System.DateTime CCGetStatusDate() { if (m_handle == System.IntPtr.Zero) return DateTime.MinValue; return Component.ConvertToDotNetDate(MpCCGetStatusDate(m_handle)); }
        /// <summary>
        /// Answers true when there is no handle, so a missing info object reads as having no status
        /// date.
        /// </summary>
        public bool CCIsStatusDateEmpty() { if (m_handle == System.IntPtr.Zero) return true; return MpCCIsStatusDateEmpty(m_handle); }
    }
}
