/*
 * Exposes a native task-and-resource engine to .NET through P/Invoke, with one class per kind of
 * engine object: baselines, specified shift days of a calendar, and resource assignments. A static
 * Component class converts dates and exposes a few library-level calls. Each element class keeps
 * the engine's opaque handle in the inherited m_handle and forwards every property and method to
 * the matching exported function. It checks for a zero handle first and then returns a fixed
 * sentinel or does nothing. Calls that yield another engine object fill a wrapper created by the
 * caller, but only when the engine returns a non-zero pointer. Dates cross the boundary as doubles
 * built and split by Component, so every date member depends on those helpers.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Torbevex.DLL
{
    /// <summary>
    /// Wraps one baseline handle and reaches the tasks, resources, calendar, links, assignments and
    /// multi-project records inside it. Its members come in two shapes. Scalar members return the
    /// engine's value directly. Object members return false on failure, or fill the supplied
    /// wrapper and return true.
    /// </summary>
    public class Baseline : StandardTorbevexElement
    {
        // The engine keeps the text that it returns, so it comes back as a pointer and is copied
        // by the caller; a string return would have the marshaller free it.
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlGetName(IntPtr hBaseline);
        /// <summary>
        /// The setters marshal managed strings as ANSI, so characters outside the current ANSI code
        /// page are replaced on the way in and cannot round-trip through Name or Note.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern void BlSetName(IntPtr hBaseline, [MarshalAs(UnmanagedType.LPStr)]string lpszNewValue);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlGetNote(IntPtr hBaseline);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern void BlSetNote(IntPtr hBaseline, [MarshalAs(UnmanagedType.LPStr)]string lpszNewValue);

        /// <summary>
        /// A bool without MarshalAs is marshalled as a four-byte Win32 BOOL, so any non-zero value
        /// from the engine reads as true here and in every other bool import in this file.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern bool BlGetReadOnly(IntPtr hBaseline);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern void BlSetReadOnly(IntPtr hBaseline, bool bNewValue);

        /// <summary>
        /// FastFixMode and the two settings after it travel as raw ints. The wrapper neither
        /// validates nor maps them, so the engine alone decides which values mean anything.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern int BlGetFastFixMode(IntPtr hBaseline);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern void BlSetFastFixMode(IntPtr hBaseline, int nNewValue);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern int BlGetForceTaskRLStyle(IntPtr hBaseline);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern void BlSetForceTaskRLStyle(IntPtr hBaseline, int nNewValue);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern int BlGetResouceLevelingTimeSectionType(IntPtr hBaseline);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern void BlSetResouceLevelingTimeSectionType(IntPtr hBaseline, int nNewValue);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern int BlGetID(IntPtr hBaseline);
        /// <summary>
        /// These object getters return fresh engine handles. This class never dereferences them; it
        /// only hands them to a wrapper through TransferHandle.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlGetTasks(IntPtr hBaseline);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlGetRootTask(IntPtr hBaseline);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlGetResources(IntPtr hBaseline);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlGetBaseCalendar(IntPtr hBaseline);

        //添加一个作业
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlAddTask(IntPtr hBaseline, int nParentID);

        //移除任务
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern bool BlRemoveTask(IntPtr hBaseline, int nTaskID);

        //移除资源
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern bool BlRemoveResource(IntPtr hBaseline, int nResourceID);

        //添加一个资源对象
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlAddResource(IntPtr hBaseline);

        //获得某一个任务
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlGetTask(IntPtr hBaseline, int nTaskID);

        //获得某一个资源
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlGetResource(IntPtr hBaseline, int nResID);

        //更新基线
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern bool BlUpdateBaseline(IntPtr hBaseline);

        //获得根任务ID
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern int BlGetRootTaskID(IntPtr hBaseline);

        //查找任务，返回任务集合
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlFindTaskWithProperty(IntPtr hBaseline, string szPropertyName, string szValue, int onlyFindLeafTask);

        //查找资源，返回资源集合
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlFindResourceWithProperty(IntPtr hBaseline, string szPropertyName, string szValue);

        //获得所有资源的配置信息.nType值参看枚举
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlGetAllResourceAllocationInfo(IntPtr hBaseline, int nType);

        //获得某一资源的配置信息
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlGetResourceAllocationInfo(IntPtr hBaseline, int nResID, int nType);

        //必须在活动基线中，获得一个多项目对象
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlGetAllMPProjectInfo(IntPtr hBaseline);

        //必须在活动基线中，新增加一个多项目
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlAddMPProject(IntPtr hBaseline);

        //由任务获得其属于的多项目对象
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlGetMPProjectByTask(IntPtr hBaseline, int nTaskID);

        //获得所有的连接关系
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlGetAllTaskRelationship(IntPtr hBaseline);

        //在两个任务间建立连接
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlLinkTask(IntPtr hBaseline, int nPredecessorID, int nSuccessorID, int nRelationShipType, int nLagSeconds);

        //试一下任务是否能进行连接
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern bool BlCanLinkTask(IntPtr hBaseline, int nPredecessorID, int nSuccessorID, int nRelationShipType);

        //指取所有叶任务集合
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlGetAllLeafTask(IntPtr hBaseline);

        //获得所有的任务分配对象
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr BlGetAllResourceAssignments(IntPtr hBaseline);

        //指定一个本基线中分配信息进行快速分配
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern bool BlQuickAllocateResource(IntPtr hBaseline, int nTaskID, int nResourceID, double dbUnits);

        public string Name
        {
            get
            {
                // Without an engine handle the getter returns an empty string. A live handle whose
                // engine result is a null pointer yields null instead, because PtrToStringAnsi
                // returns null for IntPtr.Zero, so callers should expect both.
                if (m_handle == IntPtr.Zero)
                {
                    return "";
                }
                return Marshal.PtrToStringAnsi(BlGetName(m_handle));
            }
            set
            {
                // A value set on an unattached wrapper is silently dropped, not kept for later.
                // Assigning Name before a handle is transferred therefore has no effect.
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                // A null value reaches the engine as a null pointer, because string marshalling
                // maps null to IntPtr.Zero.
                BlSetName(m_handle, value);
            }
        }

        public string Note
        {
            get
            {
                // Note follows the same rules as Name: an empty string without a handle, and null
                // if the engine hands back a null pointer.
                if (m_handle == IntPtr.Zero)
                {
                    return "";
                }
                return Marshal.PtrToStringAnsi(BlGetNote(m_handle));
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                BlSetNote(m_handle, value);
            }
        }

        public bool ReadOnly
        {
            get
            {
                // False is also the answer for an unattached wrapper, so a false result does not
                // show that the baseline is writable.
                if (m_handle == IntPtr.Zero)
                {
                    return false;
                }
                return BlGetReadOnly(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                // The flag goes to the engine as a four-byte BOOL, 1 for true and 0 for false.
                BlSetReadOnly(m_handle, value);
            }
        }

        public int FastFixMode
        {
            get
            {
                // FastFixMode, ForceTaskRLStyle and ResouceLevelingTimeSectionType all use -1 when
                // there is no handle. A caller cannot tell that case apart from an engine that
                // reports -1 itself.
                if (m_handle == IntPtr.Zero)
                {
                    return -1;
                }
                return BlGetFastFixMode(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                // The int is passed through unchanged. Whether an out-of-range value is rejected
                // or stored depends on the engine, because this setter has no result to report
                // either way.
                BlSetFastFixMode(m_handle, value);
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
                return BlGetForceTaskRLStyle(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                BlSetForceTaskRLStyle(m_handle, value);
            }
        }

        public int ResouceLevelingTimeSectionType
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    return -1;
                }
                return BlGetResouceLevelingTimeSectionType(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                BlSetResouceLevelingTimeSectionType(m_handle, value);
            }
        }

        public int GetID()
        {
            if (m_handle == IntPtr.Zero)
            {
                // -1 stands for an unattached wrapper; any other value is the engine's own ID for
                // this baseline.
                return -1;
            }
            return BlGetID(m_handle);
        }

        /// <summary>
        /// The caller-supplied collection is written only on success. If the engine returns zero,
        /// vtTasks keeps whatever it held before, so callers must check the bool rather than the
        /// collection. A null argument is dereferenced only on the success path, where it throws
        /// NullReferenceException.
        /// </summary>
        public bool GetTasks(TypedAdeptElementCollection<Task> vtTasks)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hTasks = BlGetTasks(m_handle);
            if (hTasks == IntPtr.Zero)
            {
                return false;
            }
            vtTasks.TransferHandle(hTasks);
            return true;
        }

        /// <summary>
        /// Returns the root as a task object. GetRootTaskID returns only its number and needs no
        /// wrapper.
        /// </summary>
        public bool GetRootTask(Task rTask)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hTask = BlGetRootTask(m_handle);
            if (hTask == IntPtr.Zero)
            {
                return false;
            }
            rTask.TransferHandle(hTask);
            return true;
        }

        /// <summary>
        /// Same pattern as GetTasks: vtResource is attached only when the engine returns a non-zero
        /// collection handle.
        /// </summary>
        public bool GetResources(TypedAdeptElementCollection<Resource> vtResource)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hRes = BlGetResources(m_handle);
            if (hRes == IntPtr.Zero)
            {
                return false;
            }
            vtResource.TransferHandle(hRes);
            return true;
        }

        /// <summary>
        /// rCald receives the baseline's base calendar handle. On a false result it is left
        /// unattached or unchanged.
        /// </summary>
        public bool GetBaseCalendar(Calendar rCald)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hCald = BlGetBaseCalendar(m_handle);
            if (hCald == IntPtr.Zero)
            {
                return false;
            }
            rCald.TransferHandle(hCald);
            return true;
        }

        /// <summary>
        /// nParentID is passed to the engine unchanged and decides where the new task goes. A zero
        /// result from the engine gives false, and rNewTask is not touched.
        /// </summary>
        public bool AddTask(int nParentID, Task rNewTask)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hTask = BlAddTask(m_handle, nParentID);
            if (hTask == IntPtr.Zero)
            {
                return false;
            }
            rNewTask.TransferHandle(hTask);
            return true;
        }

        /// <summary>
        /// RemoveTask and RemoveResource return the engine's verdict directly and involve no
        /// wrapper. Any Task or Resource wrapper that still holds a handle to the removed item is
        /// not changed by this class.
        /// </summary>
        public bool RemoveTask(int nTaskID)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return BlRemoveTask(m_handle, nTaskID);
        }

        public bool RemoveResource(int nResourceID)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return BlRemoveResource(m_handle, nResourceID);
        }

        /// <summary>
        /// Takes no arguments besides the baseline handle. rNewRes receives the new resource's
        /// handle only when creation returns a non-zero pointer.
        /// </summary>
        public bool AddResource(Resource rNewRes)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hRes = BlAddResource(m_handle);
            if (hRes == IntPtr.Zero)
            {
                return false;
            }
            rNewRes.TransferHandle(hRes);
            return true;
        }

        /// <summary>
        /// GetTask and GetResource look up by ID. A zero pointer for the given ID becomes false,
        /// and the target wrapper keeps its previous state.
        /// </summary>
        public bool GetTask(int nTaskID, Task rTask)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hTask = BlGetTask(m_handle, nTaskID);
            if (hTask == IntPtr.Zero)
            {
                return false;
            }
            rTask.TransferHandle(hTask);
            return true;
        }

        public bool GetResource(int nResID, Resource rRes)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hRes = BlGetResource(m_handle, nResID);
            if (hRes == IntPtr.Zero)
            {
                return false;
            }
            rRes.TransferHandle(hRes);
            return true;
        }

        /// <summary>
        /// Forwards with no arguments and returns the engine's bool. False can also mean that this
        /// wrapper has no handle.
        /// </summary>
        public bool UpdateBaseline()
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return BlUpdateBaseline(m_handle);
        }

        /// <summary>
        /// Returns -1 when unattached. This matches GetID, so callers comparing IDs should check
        /// for -1 before using the value.
        /// </summary>
        public int GetRootTaskID()
        {
            if (m_handle == IntPtr.Zero)
            {
                return -1;
            }
            return BlGetRootTaskID(m_handle);
        }

        //查找任务，返回任务集合
        public bool FindTaskWithProperty(String szPropertyName, String szValue, int onlyFindLeafTask, TypedAdeptElementCollection<Task> vtResultTask)
        {
            // Both strings go to the engine as ANSI text, and onlyFindLeafTask is passed as an int
            // without interpretation. vtResultTask is attached only when the engine returns a
            // non-zero collection handle.
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hTasks = BlFindTaskWithProperty(m_handle, szPropertyName, szValue, onlyFindLeafTask);
            if (hTasks == IntPtr.Zero)
            {
                return false;
            }
            vtResultTask.TransferHandle(hTasks);
            return true;
        }

        //查找资源，返回资源集合
        public bool FindResourceWithProperty(String szPropertyName, String szValue, TypedAdeptElementCollection<Resource> vtResultRes)
        {
            // Works like FindTaskWithProperty but has no leaf flag. On a false result vtResultRes
            // is left unchanged.
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hRes = BlFindResourceWithProperty(m_handle, szPropertyName, szValue);
            if (hRes == IntPtr.Zero)
            {
                return false;
            }
            vtResultRes.TransferHandle(hRes);
            return true;
        }

        //获得所有资源的配置信息
        //nType值参看枚举
        public bool GetAllResourceAllocationInfo(int nType, ResourceAllocationInfomations rInfo)
        {
            // nType passes straight to the engine. rInfo receives the returned information handle
            // only when it is non-zero.
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hInfo = BlGetAllResourceAllocationInfo(m_handle, nType);
            if (hInfo == IntPtr.Zero)
            {
                return false;
            }
            rInfo.TransferHandle(hInfo);
            return true;
        }

        //获得某一资源的配置信息
        public bool GetResourceAllocationInfo(int nResID, int nType, ResourceAllocationInfomations rInfo)
        {
            // Takes the resource ID and type in the same order as the export, so swapping the two
            // ints would compile but query a different resource.
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hInfo = BlGetResourceAllocationInfo(m_handle, nResID, nType);
            if (hInfo == IntPtr.Zero)
            {
                return false;
            }
            rInfo.TransferHandle(hInfo);
            return true;
        }

        //必须在活动基线中，获得一个多项目对象
        public bool GetAllMPProjectInfo(TypedAdeptElementCollection<MultiprojectInfo> vtMpInfo)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            // The engine is asked for every multi-project record of this baseline as one
            // collection handle. vtMpInfo receives it only if it is non-zero.
            IntPtr hMPs = BlGetAllMPProjectInfo(m_handle);
            if (hMPs == IntPtr.Zero)
            {
                return false;
            }
            vtMpInfo.TransferHandle(hMPs);
            return true;
        }

        //必须在活动基线中，新增加一个多项目
        public bool AddMPProject(MultiprojectInfo rNewproject)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            // On success rNewproject is attached to the newly created multi-project record. On
            // failure it stays unattached.
            IntPtr hMP = BlAddMPProject(m_handle);
            if (hMP == IntPtr.Zero)
            {
                return false;
            }
            rNewproject.TransferHandle(hMP);
            return true;
        }

        //由任务获得其属于的多项目对象
        public bool GetMPProjectByTask(int nTaskID, MultiprojectInfo rNewproject)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            // The lookup key is a task ID. The wrapper receives whatever multi-project handle the
            // engine returns for that task, and nothing changes if it returns zero.
            IntPtr hMP = BlGetMPProjectByTask(m_handle, nTaskID);
            if (hMP == IntPtr.Zero)
            {
                return false;
            }
            rNewproject.TransferHandle(hMP);
            return true;
        }

        //获得所有的连接关系
        public bool GetAllTaskRelationship(TypedAdeptElementCollection<TaskRelationship> vtLinks)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            // Every relationship of the baseline comes back as one collection handle, attached to
            // vtLinks only when it is non-zero.
            IntPtr hLinks = BlGetAllTaskRelationship(m_handle);
            if (hLinks == IntPtr.Zero)
            {
                return false;
            }
            vtLinks.TransferHandle(hLinks);
            return true;
        }

        //在两个任务间建立连接
        public bool LinkTask(int nPredecessorID, int nSuccessorID, int nRelationShipType, int nLagSeconds, TaskRelationship rLink)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            // nLagSeconds is an int count of seconds, so the lag has whole-second resolution. Its
            // magnitude is capped by Int32 at 2,147,483,647 seconds, roughly 68 years. The
            // relationship type is passed unchanged.
            IntPtr hLink = BlLinkTask(m_handle, nPredecessorID, nSuccessorID, nRelationShipType, nLagSeconds);
            if (hLink == IntPtr.Zero)
            {
                return false;
            }
            rLink.TransferHandle(hLink);
            return true;
        }

        //试一下任务是否能进行连接
        public bool CanLinkTask(int nPredecessorID, int nSuccessorID, int nRelationShipType)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            // Takes the same predecessor, successor and type as LinkTask but no lag, and returns
            // no link object. A false result may also come from a missing handle.
            return BlCanLinkTask(m_handle, nPredecessorID, nSuccessorID, nRelationShipType);
        }

        //指取所有叶任务集合
        public bool GetAllLeafTask(TypedAdeptElementCollection<Task> vtTasks)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            // Fills vtTasks with the engine's leaf-task collection. It is written only when that
            // handle is non-zero.
            IntPtr hTasks = BlGetAllLeafTask(m_handle);
            if (hTasks == IntPtr.Zero)
            {
                return false;
            }
            vtTasks.TransferHandle(hTasks);
            return true;
        }

        //获得所有的任务分配对象
        public bool GetAllResourceAssignments(TypedAdeptElementCollection<ResourceAssigment> vtAss)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            // One collection handle holds every resource assignment of the baseline. Its items are
            // ResourceAssigment wrappers, defined below.
            IntPtr hAss = BlGetAllResourceAssignments(m_handle);
            if (hAss == IntPtr.Zero)
            {
                return false;
            }
            vtAss.TransferHandle(hAss);
            return true;
        }


        //指定一个本基线中分配信息进行快速分配
        public bool QuickAllocateResource(int nTaskID, int nResourceID, double dbUnits)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            // dbUnits is sent as a double without checks, and the engine's bool is returned as is.
            // No wrapper is filled, so nothing describing the result comes back.
            return BlQuickAllocateResource(m_handle, nTaskID, nResourceID, dbUnits);
        }
    }

    /// <summary>
    /// Wraps one specified day of a calendar together with its working sections. Every date it
    /// sends or receives goes through Component's converters.
    /// </summary>
    public class CalendarSpecifiedShiftDay : StandardTorbevexElement
    {
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern double CssdGetSpecifiedDate(IntPtr hSpsDay);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern void CssdSetSpecifiedDate(IntPtr hSpsDay, double newValue);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern IntPtr CssdGetWorkSections(IntPtr hSpsDay);
        
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern bool CssdSIAddWorkSection(IntPtr hSpsDay, double from, double to);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern void CssdSIRemoveAllWorkSection(IntPtr hSpsDay);

        public DateTime SpecifiedDate
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    // DateTime.MinValue is the unattached sentinel. It cannot come from a live
                    // handle through ConvertToDotNetDate unless the engine's fields happen to
                    // match it.
                    return DateTime.MinValue;
                }
                // If the engine returns date fields that do not form a valid DateTime, the
                // conversion throws ArgumentOutOfRangeException from this getter.
                return Component.ConvertToDotNetDate(CssdGetSpecifiedDate(m_handle));
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                // The date is rounded down to the whole second before it reaches the engine,
                // because ConvertToDllDate ignores milliseconds.
                CssdSetSpecifiedDate(m_handle, Component.ConvertToDllDate(value));
            }
        }

        public bool GetWorkSections(CalendarShiftSettings rShifts)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            // rShifts is attached to the engine's work-section settings only when that handle is
            // non-zero.
            IntPtr hRes = CssdGetWorkSections(m_handle);
            if (hRes == IntPtr.Zero)
            {
                return false;
            }
            rShifts.TransferHandle(hRes);
            return true;
        }

        public bool SIAddWorkSection(DateTime from, DateTime to)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            // Each endpoint is converted separately and loses its milliseconds. The order of from
            // and to is not checked here, so the engine alone decides what a reversed pair means.
            return CssdSIAddWorkSection(m_handle, Component.ConvertToDllDate(from), Component.ConvertToDllDate(to));
        }

        public void SIRemoveAllWorkSection()
        {
            if (m_handle == IntPtr.Zero)
            {
                return;
            }
            // Nothing is reported back. On an unattached wrapper the call is skipped silently.
            CssdSIRemoveAllWorkSection(m_handle);
        }
    }

    /// <summary>
    /// Static helpers that hold no handle. The date converters do no epoch arithmetic in managed
    /// code; they ask the engine to compose or split its double dates field by field.
    /// </summary>
    public class Component
    {
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        public static extern string GetTorbeVexLicenseInformation();

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        public static extern bool IsTorbeVexLicensedUser();

        /// <summary>
        /// The only import in this class that takes a handle. It returns the engine's bool
        /// unchanged.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        public static extern bool ReleaseStdItemHandle(IntPtr handle);

        /// <summary>
        /// Each BcvDtGet import extracts one field from an engine date double. ConvertToDotNetDate
        /// needs all six.
        /// </summary>
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern int BcvDtGetYear(double date);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern int BcvDtGetMonth(double date);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern int BcvDtGetDay(double date);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern int BcvDtGetHour(double date);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern int BcvDtGetMinute(double date);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern int BcvDtGetSecond(double date);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern double BcvDtSetDate(int nYear, int nMonth, int nDay);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern double BcvDtSetTime(int nHour, int nMinute, int nSecond);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern double BcvDtSetDateTime(int nYear, int nMonth, int nDay, int nHour, int nMinute, int nSecond);

        /// <summary>
        /// Only Year through Second are passed, so Millisecond and Kind are dropped. 10:15:30.900
        /// converts to the same double as 10:15:30.000, and a local and a UTC value with equal
        /// fields give the same number.
        /// </summary>
        public static double ConvertToDllDate(DateTime tmTime)
        {
            return BcvDtSetDateTime(tmTime.Year, tmTime.Month, tmTime.Day, tmTime.Hour, tmTime.Minute, tmTime.Second);
        }

        /// <summary>
        /// Makes six native calls on the same double. The result always has zero milliseconds and
        /// DateTimeKind.Unspecified. A round trip of 10:15:30.900 comes back as 10:15:30.000. A
        /// field the DateTime constructor rejects, such as month 0, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static DateTime ConvertToDotNetDate(double dllTime)
        {
            DateTime tm = new DateTime( BcvDtGetYear(dllTime), BcvDtGetMonth(dllTime),BcvDtGetDay(dllTime),
                BcvDtGetHour(dllTime),BcvDtGetMinute(dllTime),BcvDtGetSecond(dllTime));
            return tm;
        }
    }

    /// <summary>
    /// Wraps one assignment of a resource to a task. The resource, units and effort can be changed;
    /// the task and assignment IDs can only be read.
    /// </summary>
    public class ResourceAssigment : StandardTorbevexElement
    {
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern int AssGetResourceID(IntPtr hAss);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern void AssSetResourceID(IntPtr hAss, Int32 nNewValue);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern double AssGetUnits(IntPtr hAss);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern void AssSetUnits(IntPtr hAss, double newValue);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern void AssSetEffortHours(IntPtr hAss, double dbHours);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern double AssGetEffortHours(IntPtr hAss);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern int AssGetTaskID(IntPtr hAss);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern int AssGetAssignmentID(IntPtr hAss);

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        static extern bool AssAllocateResourceAtSpecifiedDate(IntPtr hAss, double tmStart);

        public Int32 ResourceID
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    // -1 marks an unattached wrapper. Int32 is the same type as int, so this
                    // matches the other ID getters.
                    return -1;
                }
                return AssGetResourceID(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                AssSetResourceID(m_handle, value);
            }
        }
        public double Units
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    // Units uses -1 as its sentinel even though it is a double, so a negative
                    // result is worth checking before the value is used in arithmetic.
                    return -1;
                }
                return AssGetUnits(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                AssSetUnits(m_handle, value);
            }
        }
        public double EffortHours
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                {
                    // Effort travels in hours as a double. -1 again signals that there is no
                    // handle.
                    return -1;
                }
                return AssGetEffortHours(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                AssSetEffortHours(m_handle, value);
            }
        }
        public Int32 GetTaskID()
        {
            if (m_handle == IntPtr.Zero)
            {
                // The task ID has no setter here. -1 means the wrapper is unattached.
                return -1;
            }
            return AssGetTaskID(m_handle);
        }
        public Int32 GetAssignmentID()
        {
            if (m_handle == IntPtr.Zero)
            {
                // -1 also marks the unattached case for the assignment's own ID, so it cannot be
                // used to tell assignments apart.
                return -1;
            }
            return AssGetAssignmentID(m_handle);
        }
        public bool AllocateResourceAtSpecifiedDate(DateTime tmStart)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            // The start is converted at whole-second precision before it is passed, and the
            // engine's bool is returned unchanged.
            return AssAllocateResourceAtSpecifiedDate(m_handle, Component.ConvertToDllDate(tmStart));
        }
    }
}
