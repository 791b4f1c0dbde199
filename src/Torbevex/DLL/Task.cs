/*
 * Wraps one native task object, identified by the inherited m_handle, in managed properties and
 * methods that each forward to a matching import from the native library. Every member first
 * compares m_handle with IntPtr.Zero. If it is zero, the member skips native code and either
 * returns a fixed fallback (empty string, -1, DateTime.MinValue, false, true or 0) or does
 * nothing. Dates cross the boundary as doubles through Component's two conversion helpers, and
 * booleans going in are passed as 1 or 0. Members that yield other engine objects take a wrapper
 * the caller has already made and call its TransferHandle with the returned pointer, only when
 * that pointer is non-zero.
 */
using System;
using System.Runtime.InteropServices;

namespace Torbevex.DLL
{
    /// <summary>
    /// Declares no fields of its own, so every call reads the handle held by the base class. A Task
    /// whose handle is still IntPtr.Zero is inert: its getters return fallbacks and its setters are
    /// ignored.
    /// </summary>
    public class Task : StandardTorbevexElement
    {
        #region DLL imports

        /// <summary>
        /// Every import uses CharSet.Ansi, so managed strings are converted to the system's ANSI
        /// code page on the way in and out. Characters with no mapping in that code page do not
        /// survive a round trip through names, notes or string properties. Text that the engine
        /// returns stays the engine's: it comes back as a pointer and is copied, not freed.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private IntPtr TaGetName(IntPtr hTask);

        /// <summary>
        /// The managed string is marshaled into a temporary native buffer that lasts only for the
        /// call, so a pointer to it kept past the call would not stay valid.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private void TaSetName(IntPtr hTask, string lpszNewValue);


        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private IntPtr TaGetNote(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private void TaSetNote(IntPtr hTask, string lpszNewValue);


        /// <summary>
        /// Percent complete travels as a double with no range check in this wrapper; whatever the
        /// caller sets or the engine returns passes through unchanged.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private double TaGetPercentComplete(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private void TaSetPercentComplete(IntPtr hTask, double nNewValue);


        /// <summary>
        /// Mode values are plain ints whose meanings belong to the engine; nothing here checks or
        /// maps them.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private int TaGetTimeManagementMode(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private void TaSetTimeManagementMode(IntPtr hTask, int nNewValue);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private int TaGetForceTaskRLStyle(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private void TaSetForceTaskRLStyle(IntPtr hTask, int nNewValue);

        /// <summary>
        /// A bool return with no MarshalAs attribute is read as a 4-byte Win32 BOOL, so any
        /// non-zero value the engine returns becomes true.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaGetAllowResourceLeveling(IntPtr hTask);

        /// <summary>
        /// The setter side takes an int rather than a bool, so the AllowResourceLeveling setter
        /// turns true and false into 1 and 0 itself.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private void TaSetAllowResourceLeveling(IntPtr hTask, int bNewValue);


        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private int TaGetPriorityNumber(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private void TaSetPriorityNumber(IntPtr hTask, int nNewValue);


        /// <summary>
        /// Dates are exchanged as doubles in the engine's own form, so every date member in this
        /// class goes through Component.ConvertToDotNetDate or ConvertToDllDate and never passes a
        /// raw double.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private double TaGetStartDate(IntPtr hTask);

        /// <summary>
        /// This setter reports success, but the StartDate setter discards the result, so a date the
        /// engine rejects goes unnoticed by the caller.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaSetStartDate(IntPtr hTask, double date);


        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private int TaGetID(IntPtr hTask);

        /// <summary>
        /// Returns a pointer to an engine-side collection rather than data. GetPredecessors passes
        /// that pointer to a wrapper instead of reading it here.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private IntPtr TaGetPredecessors(IntPtr hTask);

        /// <summary>
        /// The property name is any string the caller chooses; this class keeps no list of valid
        /// names and does not check them.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private IntPtr TaGetStringProperty(IntPtr hTask, string szPropertyName);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaSetStringProperty(IntPtr hTask, string szPropertyName, string szValue);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaRemovePredecessor(IntPtr hTask, int nPredecessorTaskID);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private double TaGetRealProperty(IntPtr hTask, string szPropertyName);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaSetRealProperty(IntPtr hTask, string szPropertyName, double dbValue);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private IntPtr TaGetAssignments(IntPtr hTask);

        /// <summary>
        /// Units and effort hours are both forwarded unchanged together with the resource ID;
        /// neither the ID nor the number is checked on the managed side.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaAssignResourceWithUnits(IntPtr hTask, int nResourceID, double dbUnits);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaAssignResourceWithEffortHours(IntPtr hTask, int nResourceID, double dbEffortHours);

        /// <summary>
        /// No EntryPoint is given, so the extern's name is the symbol looked up in the native
        /// library. Renaming this method, or TaSettaskBarType, breaks the lookup on the first call.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaRemoveAssigmentByResourceID(IntPtr hTask, int nResourceID);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private IntPtr TaGetParentTask(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private int TaGetParentTaskID(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private IntPtr TaGetSubTask(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private double TaGetDateProperty(IntPtr hTask, string szPropertyName);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaSetDateProperty(IntPtr hTask, string szPropertyName, double date);

        /// <summary>
        /// Returns the link object's pointer, or zero on failure. The lag is a signed int of
        /// seconds, so a negative lag passes through as given.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private IntPtr TaAddOrUpdatePredecessor(IntPtr hTask, int nPredecessorTaskID, int nRelationShipType, int nLagSeconds);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaIsRootTask(IntPtr hTask);


        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private double TaGetFinishDate(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaSetFinishDate(IntPtr hTask, double date);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaIsMilestone(IntPtr hTask);

        /// <summary>
        /// The duration is a 64-bit count of seconds, matching nSeconds on the setter.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private long TaGetDuration(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaSetDuration(IntPtr hTask, long nSeconds);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private IntPtr TaGetAllLeafSubTasks(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaHasChild(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaCanSetPredecessor(IntPtr hTask, int nPredecessorTaskID, int nLinkerType);

        /// <summary>
        /// Takes the flag as an int, which SetMilestone fills with 1 or 0.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaSetMilestone(IntPtr hTask, int isMilestone);

        /// <summary>
        /// onlyFindLeafTask crosses as an int, and FindSubTaskWithProperty sets it to 1 or 0 from
        /// its bool.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private IntPtr TaFindSubTaskWithProperty(IntPtr hTask, string szPropertyName, string szValue, int onlyFindLeafTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaMoveOutlineTaskStartTime(IntPtr hTask, double date);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private IntPtr TaGetWBSCode(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private int TaGetWBSOrder(IntPtr hTask);


        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private int TaGetIntegerProperty(IntPtr hTask, string szPropertyName);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaSetIntegerProperty(IntPtr hTask, string szPropertyName, int nValue);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaMPUpgradeToProject(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaMPDowngradeToNormalTask(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private IntPtr TaGetMPProjectInfo(IntPtr hTask);


        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaAllocateResourceAtSpecifiedDate(IntPtr hTask, double tmStart);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private int TaGetTaskBarType(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private void TaSettaskBarType(IntPtr hTask, int nType);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaIsUseDefaultBarColor(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private void TaSetUseDefaultBarColor(IntPtr hTask, int bUseDefault);

        /// <summary>
        /// The colour is a 32-bit unsigned value passed through untouched; its byte layout is set
        /// by the engine.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private uint TaGetUserDefinedBarColor(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private void TaSetUserDefinedBarColor(IntPtr hTask, uint cr);

        /// <summary>
        /// Returns a pointer that AddChildTask hands to the caller's Task, or zero if the engine
        /// gives none.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private IntPtr TaAddChildTask(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaIsCCMBuffer(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaIsCCMProjectBuffer(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaIsCCMFeedingBuffer(IntPtr hTask);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        extern static private bool TaIsCCMCapacityBuffer(IntPtr hTask); 
        #endregion

        #region Public Properties

        /// <summary>
        /// A zero handle yields an empty string. A null pointer from the engine yields null,
        /// because Marshal.PtrToStringAnsi returns null for IntPtr.Zero, so callers can receive
        /// either.
        /// </summary>
        public string Name
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    return "";
                }
                // The text is copied into a new managed string, so later changes inside the engine
                // do not reach the value already returned.
                return Marshal.PtrToStringAnsi(TaGetName(m_handle));
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                // A null value is marshaled as a null pointer; this setter does not check for it.
                TaSetName(m_handle, value);
            }
        }
        /// <summary>
        /// Follows the same rules as Name: an empty string for a zero handle, null if the engine
        /// returns a null pointer, and no check on null input.
        /// </summary>
        public string Note
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    return "";
                }
                return Marshal.PtrToStringAnsi(TaGetNote(m_handle));
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                TaSetNote(m_handle, value);
            }
        }
        /// <summary>
        /// Returns -1.0 for a zero handle instead of calling the engine.
        /// </summary>
        public Double PercentComplete
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    return -1.0;
                }
                return TaGetPercentComplete(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                TaSetPercentComplete(m_handle, value);
            }
        }
        /// <summary>
        /// Returns -1 without a native call when there is no handle; the setter passes any int
        /// straight through.
        /// </summary>
        public int TimeManagementMode
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    return -1;
                }
                return TaGetTimeManagementMode(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                TaSetTimeManagementMode(m_handle, value);
            }
        }
        public int ForceTaskRLStyle
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    return -1;
                }
                return TaGetForceTaskRLStyle(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                TaSetForceTaskRLStyle(m_handle, value);
            }
        }
        /// <summary>
        /// This is the only boolean getter here whose zero-handle fallback is true, so a task
        /// without a handle reports leveling as allowed.
        /// </summary>
        public bool AllowResourceLeveling
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    return true;
                }
                return TaGetAllowResourceLeveling(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                // true and false become 1 and 0 for the int parameter of the import.
                TaSetAllowResourceLeveling(m_handle, (value ? 1 : 0));
            }
        }

        /// <summary>
        /// Returns -1 for a zero handle; any int the caller sets goes to the engine unchecked.
        /// </summary>
        public int PriorityNumber
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    return -1;
                }
                return TaGetPriorityNumber(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                TaSetPriorityNumber(m_handle, value);
            }
        }
        /// <summary>
        /// 设置或会获取.net的日期
        /// </summary>
        public DateTime StartDate
        {
            // Returns DateTime.MinValue for a zero handle; otherwise the engine's double is turned
            // into a DateTime by Component.ConvertToDotNetDate.
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    return DateTime.MinValue;
                }
                return Component.ConvertToDotNetDate(TaGetStartDate(m_handle));
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                // The bool from TaSetStartDate is dropped here; SetDateProperty is the member that
                // returns a result for a date write.
                TaSetStartDate(m_handle, Component.ConvertToDllDate(value));
            }
        }
        /// <summary>
        /// Delegates in both directions to GetFinishDate and SetFinishDate, where the zero-handle
        /// checks live. The setter drops the bool that SetFinishDate returns.
        /// </summary>
        public DateTime FinishDate
        {
            get
            {
                return GetFinishDate();
            }
            set
            {
                SetFinishDate(value);
            }
        }
        #endregion

        #region public methods

        #region common methods

        /// <summary>
        /// Returns -1 for a zero handle without calling the engine; otherwise returns whatever int
        /// the engine reports.
        /// </summary>
        public int GetID()
        {
            if (m_handle == IntPtr.Zero)
            {
                return -1;
            }
            return TaGetID(m_handle);
        }

        /// <summary>
        /// Fills the caller's collection instead of returning one. A non-zero pointer is passed to
        /// vtRef.TransferHandle and true comes back. A zero handle or a zero pointer returns false
        /// and leaves vtRef as it was. vtRef is dereferenced only on success.
        /// </summary>
        public bool GetPredecessors(TypedAdeptElementCollection<TaskRelationship> vtRef)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr ret = TaGetPredecessors(m_handle);
            if (ret == IntPtr.Zero)
            {
                return false;
            }
            // Reached only with a non-zero pointer, so the collection never receives a zero handle
            // from this method.
            vtRef.TransferHandle(ret);
            return true;
        }

        /// <summary>
        /// Returns an empty string for a zero handle, or null if the engine returns a null pointer
        /// for the property name.
        /// </summary>
        public string GetStringProperty(string szPropertyName)
        {
            if (m_handle == IntPtr.Zero)
            {
                return "";
            }
            return Marshal.PtrToStringAnsi(TaGetStringProperty(m_handle, szPropertyName));
        }

        /// <summary>
        /// The bool returned is the engine's own answer once a handle exists; false without a
        /// handle means no call was made.
        /// </summary>
        public bool SetStringProperty(string szPropertyName, string szValue)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaSetStringProperty(m_handle, szPropertyName, szValue);
        }
        public bool RemovePredecessor(int nPredecessorTaskID)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaRemovePredecessor(m_handle, nPredecessorTaskID);
        }
        /// <summary>
        /// Returns -1.0 for a zero handle; otherwise returns the engine's double for the named
        /// property.
        /// </summary>
        public double GetRealProperty(string szPropertyName)
        {
            if (m_handle == IntPtr.Zero)
            {
                return -1.0;
            }
            return TaGetRealProperty(m_handle, szPropertyName);
        }
        /// <summary>
        /// The value is sent as a double whatever the property is; this method does no conversion
        /// or range check.
        /// </summary>
        public bool SetRealProperty(string szPropertyName, double dbValue)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaSetRealProperty(m_handle, szPropertyName, dbValue);
        }

        /// <summary>
        /// Uses the same fill-the-wrapper pattern as GetPredecessors. false covers both a missing
        /// handle and a zero pointer from the engine, and in either case vtAss is left untouched.
        /// </summary>
        public bool GetAssignments(TypedAdeptElementCollection<ResourceAssigment> vtAss)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }

            IntPtr ret = TaGetAssignments(m_handle);
            if (ret == IntPtr.Zero)
            {
                return false;
            }

            vtAss.TransferHandle(ret);
            return true;
        }

        /// <summary>
        /// Forwards the resource ID and unit figure unchanged and returns the engine's result.
        /// </summary>
        public bool AssignResourceWithUnits(int nResourceID, double dbUnits)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaAssignResourceWithUnits(m_handle, nResourceID, dbUnits);
        }

        /// <summary>
        /// Like AssignResourceWithUnits, but the number passed is effort in hours.
        /// </summary>
        public bool AssignResourceWithEffortHours(int nResourceID, double dbEffortHours)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaAssignResourceWithEffortHours(m_handle, nResourceID, dbEffortHours);
        }

        /// <summary>
        /// The public name mirrors the import's spelling, so both change together if renamed.
        /// </summary>
        public bool RemoveAssigmentByResourceID(int nResourceID)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaRemoveAssigmentByResourceID(m_handle, nResourceID);
        }

        /// <summary>
        /// The caller passes an existing Task to receive the parent's handle. When the engine
        /// returns zero, rTask keeps its old handle and the method returns false.
        /// </summary>
        public bool GetParentTask(Task rTask)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr ret = TaGetParentTask(m_handle);
            if (ret == IntPtr.Zero)
            {
                return false;
            }
            rTask.TransferHandle(ret);
            return true;
        }

        /// <summary>
        /// Returns -1 for a zero handle; otherwise returns the engine's int for the parent.
        /// </summary>
        public int GetParentTaskID()
        {
            if (m_handle == IntPtr.Zero)
            {
                return -1;
            }
            return TaGetParentTaskID(m_handle);
        }

        /// <summary>
        /// Despite the singular name, this fills a collection of Task wrappers through
        /// TransferHandle, using the same success and failure rules as GetPredecessors.
        /// </summary>
        public bool GetSubTask(TypedAdeptElementCollection<Task> vtTask)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }

            IntPtr ret = TaGetSubTask(m_handle);
            if (ret == IntPtr.Zero)
            {
                return false;
            }

            vtTask.TransferHandle(ret);
            return true;
        }

        /// <summary>
        /// Returns DateTime.MinValue for a zero handle; otherwise converts the engine's double for
        /// the named property with Component.ConvertToDotNetDate.
        /// </summary>
        public DateTime GetDateProperty(string szPropertyName)
        {
            if (m_handle == IntPtr.Zero)
            {
                return DateTime.MinValue;
            }
            return Component.ConvertToDotNetDate(TaGetDateProperty(m_handle, szPropertyName));
        }

        /// <summary>
        /// Converts the date with Component.ConvertToDllDate before the call and returns the
        /// engine's bool.
        /// </summary>
        public bool SetDateProperty(string szPropertyName, DateTime date)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaSetDateProperty(m_handle, szPropertyName, Component.ConvertToDllDate(date));
        }

        /// <summary>
        /// rNewLink receives the handle only when the engine returns one. For example, nLagSeconds
        /// = 86400 sends a lag of 24 × 3600 seconds. The relationship type is passed through as an
        /// int without any check.
        /// </summary>
        public bool AddOrUpdatePredecessor(int nPredecessorTaskID, int nRelationShipType, int nLagSeconds, TaskRelationship rNewLink)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }

            IntPtr ret = TaAddOrUpdatePredecessor(m_handle, nPredecessorTaskID, nRelationShipType, nLagSeconds);
            if (ret == IntPtr.Zero)
            {
                return false;
            }

            rNewLink.TransferHandle(ret);
            return true;
        }

        public bool IsRootTask()
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaIsRootTask(m_handle);
        }

        /// <summary>
        /// Also backs the FinishDate getter. Returns DateTime.MinValue when there is no handle.
        /// </summary>
        public DateTime GetFinishDate()
        {
            if (m_handle == IntPtr.Zero)
            {
                return DateTime.MinValue;
            }
            return Component.ConvertToDotNetDate(TaGetFinishDate(m_handle));
        }

        /// <summary>
        /// Also backs the FinishDate setter, which ignores the bool returned here.
        /// </summary>
        public bool SetFinishDate(DateTime date)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaSetFinishDate(m_handle, Component.ConvertToDllDate(date));
        }

        /// <summary>
        /// Returns false both for a zero handle and for a non-milestone, so the result alone does
        /// not show which case applies.
        /// </summary>
        public bool IsMilestone()
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaIsMilestone(m_handle);
        }

        /// <summary>
        /// Returns -1 for a zero handle. For example, a value of 3600 means 3600 seconds. The
        /// setter drops the bool that TaSetDuration returns.
        /// </summary>
        public Int64 Duration
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    return -1;
                }
                return TaGetDuration(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                TaSetDuration(m_handle, value);
            }
        }
        /// <summary>
        /// Fills vtTasks from a separate engine call from GetSubTask, using the same TransferHandle
        /// pattern, and returns false if the pointer is zero.
        /// </summary>
        public bool GetAllLeafSubTasks(TypedAdeptElementCollection<Task> vtTasks)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }

            IntPtr ret = TaGetAllLeafSubTasks(m_handle);
            if (ret == IntPtr.Zero)
            {
                return false;
            }

            vtTasks.TransferHandle(ret);
            return true;
        }

        /// <summary>
        /// Returns false for a zero handle as well as for a task the engine says has no child.
        /// </summary>
        public bool HasChild()
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }

            return TaHasChild(m_handle);
        }
        /// <summary>
        /// Forwards both ints unchanged and returns the engine's answer; false also means there was
        /// no handle.
        /// </summary>
        public bool CanSetPredecessor(int nPredecessorTaskID, int nLinkerType)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }

            return TaCanSetPredecessor(m_handle, nPredecessorTaskID, nLinkerType);
        }

        /// <summary>
        /// The bool is passed as 1 or 0 because the import takes an int.
        /// </summary>
        public bool SetMilestone(bool isMilestone)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }

            return TaSetMilestone(m_handle, isMilestone ? 1 : 0);
        }
        /// <summary>
        /// Property name and value are both sent as strings, and the leaf flag as 1 or 0. Any
        /// result goes to rResult through TransferHandle only when the engine returns a non-zero
        /// pointer.
        /// </summary>
        public bool FindSubTaskWithProperty(string szPropertyName, string szValue, bool onlyFindLeafTask, TypedAdeptElementCollection<Task> rResult)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }

            IntPtr ret = TaFindSubTaskWithProperty(m_handle, szPropertyName, szValue, onlyFindLeafTask ? 1 : 0);
            if (ret == IntPtr.Zero)
            {
                return false;
            }
            rResult.TransferHandle(ret);
            return true;
        }

        /// <summary>
        /// Converts the date with Component.ConvertToDllDate and returns the engine's bool.
        /// </summary>
        public bool MoveOutlineTaskStartTime(DateTime date)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaMoveOutlineTaskStartTime(m_handle, Component.ConvertToDllDate(date));
        }
        /// <summary>
        /// Returns an empty string for a zero handle, or null if the engine returns a null pointer.
        /// </summary>
        public string GetWBSCode()
        {
            if (m_handle == IntPtr.Zero)
            {
                return "";
            }
            return Marshal.PtrToStringAnsi(TaGetWBSCode(m_handle));
        }
        /// <summary>
        /// Returns -1 for a zero handle; otherwise returns the engine's int.
        /// </summary>
        public int GetWBSOrder()
        {
            if (m_handle == IntPtr.Zero)
            {
                return -1;
            }
            return TaGetWBSOrder(m_handle);
        }

        /// <summary>
        /// Returns -1 for a zero handle; otherwise returns the engine's int for the named property.
        /// </summary>
        public int GetIntegerProperty(string szPropertyName)
        {
            if (m_handle == IntPtr.Zero)
            {
                return -1;
            }
            return TaGetIntegerProperty(m_handle, szPropertyName);
        }

        /// <summary>
        /// Forwards the name and int unchanged and returns the engine's bool.
        /// </summary>
        public bool SetIntegerProperty(string szPropertyName, int nValue)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaSetIntegerProperty(m_handle, szPropertyName, nValue);
        }

        /// <summary>
        /// Takes no arguments beyond the handle; the result is the engine's bool, and false also
        /// means there was no handle.
        /// </summary>
        public bool MPUpgradeToProject()
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaMPUpgradeToProject(m_handle);
        }
        public bool MPDowngradeToNormalTask()
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaMPDowngradeToNormalTask(m_handle);
        }

        /// <summary>
        /// Passes a non-zero result to rInfo.TransferHandle. On a zero handle or a zero pointer it
        /// returns false and leaves rInfo unchanged.
        /// </summary>
        public bool GetMPProjectInfo(MultiprojectInfo rInfo)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr ret = TaGetMPProjectInfo(m_handle);
            if (ret == IntPtr.Zero)
            {
                return false;
            }
            rInfo.TransferHandle(ret);
            return true;
        }

        /// <summary>
        /// Converts tmStart with Component.ConvertToDllDate before the call.
        /// </summary>
        public bool AllocateResourceAtSpecifiedDate(DateTime tmStart)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaAllocateResourceAtSpecifiedDate(m_handle, Component.ConvertToDllDate(tmStart));
        }

        /// <summary>
        /// Returns -1 for a zero handle. The setter calls TaSettaskBarType, whose name differs in
        /// case from the getter's import.
        /// </summary>
        public int TaskBarType
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    return -1;
                }
                return TaGetTaskBarType(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                TaSettaskBarType(m_handle, value);
            }
        }

        /// <summary>
        /// Returns false for a zero handle. The setter sends 1 or 0 because the import takes an
        /// int.
        /// </summary>
        public bool UseDefaultBarColor
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    return false;
                }
                return TaIsUseDefaultBarColor(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                TaSetUseDefaultBarColor(m_handle, value ? 1 : 0);
            }
        }
        /// <summary>
        /// Returns 0 for a zero handle; the setter passes the uint through unchanged.
        /// </summary>
        public UInt32 UserDefinedBarColor
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    return 0;
                }
                return TaGetUserDefinedBarColor(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                TaSetUserDefinedBarColor(m_handle, value);
            }
        }
        /// <summary>
        /// rNewTask receives the handle only when the engine returns a non-zero pointer; otherwise
        /// the method returns false and rNewTask keeps its old handle.
        /// </summary>
        public bool AddChildTask(Task rNewTask)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr ret = TaAddChildTask(m_handle);
            if (ret == IntPtr.Zero)
            {
                return false;
            }
            rNewTask.TransferHandle(ret);
            return true;
        }

        /// <summary>
        /// This and the three buffer queries after it share one shape: false without a handle,
        /// otherwise the engine's bool.
        /// </summary>
        public bool IsCCMBuffer()
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }

            return TaIsCCMBuffer(m_handle);
        }

        public bool IsCCMProjectBuffer()
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }

            return TaIsCCMProjectBuffer(m_handle);
        }

        public bool IsCCMFeedingBuffer()
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return TaIsCCMFeedingBuffer(m_handle);
        }

        public bool IsCCMCapacityBuffer()
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }

            return TaIsCCMCapacityBuffer(m_handle);
        }

        #endregion
        #endregion
    }
    
}
