using System;
using System.Runtime.InteropServices;

namespace Torbevex.DLL
{
    /// <summary>
    /// Wraps a native link handle in m_handle. Every getter tests for a zero handle first, so the
    /// native library is never called with it, and each returns a fixed value instead: -1 for the
    /// numeric getters, false for the task getters.
    /// </summary>
    public class TaskRelationship : StandardTorbevexElement
    {
        #region Natural Methods
        /// <summary>
        ///  Fetches the unique ID number associated with the predecessor task for this relationship.
        ///  If this value is queried for a relationship that is an ending aggregation - that is,
        ///  one that ends a sequence of two or more aggregated relationships of the same type - then
        ///  this ID number will correspond to the first link in the sequence.
        /// </summary>
        public int GetPredecessorTaskID()
        {
            if (m_handle == IntPtr.Zero)
            {
                // A zero handle yields -1, which falls in the negative range the task getters'
                // notes treat as unusable for looking up a task.
                return -1;
            }
            return LkGetPredecessorTaskID(m_handle);
        }

        /// <summary>
        ///  Returns the type of this relationship using this relationship class's own enumerated values.
        /// </summary>
        public int GetRelationshipType()
        {
            if (m_handle == IntPtr.Zero)
            {
                return -1;
            }
            return LkGetType(m_handle);
        }

        /// <summary>
        ///  Returns the lag of this relationship expressed in the number of seconds
        ///  between the core events of the two tasks involved in the relationship.
        ///  This value can be negative.
        /// </summary>
        public int GetLagSeconds()
        {
            if (m_handle == IntPtr.Zero)
            {
                // The lag itself may be negative, so callers should not read -1 here as meaning
                // there is no handle.
                return -1;
            }
            return LkGetLagSeconds(m_handle);
        }

        /// <summary>
        ///  If this relationship contains (or is associated with) a handle to its predecessor task, this
        ///  method will return the handle to that task in the provided task.  This method will return
        ///  true on success and will return false if this relationship does not contain or is not associated
        ///  with a predecessor task.
        ///   
        ///  Also note that a non-negative value returned by GetPredecessorTaskID can be used to retrieve detailed
        ///  information about the predecessor one is referring to in situations where this method fails.  In
        ///  general, the author recommends using GetPredecessorTaskID to determine if the predecessor is
        ///  directly linked or an aggregate, and then use the information returned frmo GetPredecessorTaskID
        ///  in conjunction with Project::OpenTask or an equivalent to retrieve an unsummarized predecessor,
        ///  since this method will only ever return a predecessor as a handle to a summary task in that case,
        ///  where the data is minimal to nonexistent.  The pitfall to using this method is that it will fail
        ///  in many situations and falling back on OpenTask or an equivalent results in less elegant, slower
        ///  code.
        /// </summary>
        /// <param name="rPred">Task object that receives a handle to the predecessor task.</param>
        public bool GetPredecessorTask(Task rPred)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr rtnValue = LkGetPredecessorTask(m_handle);
            // The native call returns zero when the link carries no predecessor handle. In that
            // case rPred is left unchanged.
            if (rtnValue == IntPtr.Zero)
            {
                return false;
            }
            // rPred is only dereferenced on this path. A null rPred passes the earlier checks and
            // throws only when a handle actually comes back.
            rPred.TransferHandle(rtnValue);
            return true;
        }

        /// <summary>
        ///  Fetches the unique ID number associated with the successor task for this relationship.
        ///  If this value is queried for a relationship that is an ending aggregation - that is,
        ///  one that ends a sequence of two or more aggregated relationships of the same type - then
        ///  this ID number will correspond to the end link in that sequence.
        /// </summary>
        public int GetSuccessorTaskID()
        {
            if (m_handle == IntPtr.Zero)
            {
                return -1;
            }
            // The ID comes straight from the native call. A relationship that ends an aggregated
            // sequence reports the end link, not the first one as the predecessor side does.
            return LkGetSuccessorTaskID(m_handle);
        }

        /// <summary>
        ///  If this relationship contains (or is associated with) a handle to its successor task, this
        ///  method will return the handle to that task in the provided task.  This method will return
        ///  true on success and will return false if this relationship does not contain or is not associated
        ///  with a successor task.
        ///   
        ///  Also note that a non-negative value returned by GetSuccessorTaskID can be used to retrieve detailed
        ///  information about the successor one is referring to in situations where this method fails.  In
        ///  general, the author recommends using GetSuccessorTaskID to determine if the successor is
        ///  directly linked or an aggregate, and then use the information returned frmo GetSuccessorTaskID
        ///  in conjunction with Project::OpenTask or an equivalent to retrieve an unsummarized successor,
        ///  since this method will only ever return a successor as a handle to a summary task in that case,
        ///  where the data is minimal to nonexistent.  The pitfall to using this method is that it will fail
        ///  in many situations and falling back on OpenTask or an equivalent results in less elegant, slower
        ///  code.
        /// </summary>
        /// <param name="rSucc">Task object that receives a handle to the successor task.</param>
        public bool GetSuccessorTask(Task rSucc)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr rtnValue = LkGetSuccessorTask(m_handle);
            // Same contract as GetPredecessorTask: a zero result means there is no successor
            // handle, and rSucc is not touched.
            if (rtnValue == IntPtr.Zero)
            {
                return false;
            }
            // rSucc is dereferenced only here, so a null argument throws only on success.
            rSucc.TransferHandle(rtnValue);
            return true;
        }

        #endregion
        #region Native Methods

        /// <summary>
        /// P/Invoke resolves PPureStdDll.dll on the first call to one of these entry points. A
        /// missing DLL therefore shows up as DllNotFoundException at that call, not when the class
        /// is loaded.
        /// </summary>
        [DllImport("PPureStdDll.dll", EntryPoint = "LkGetPredecessorTaskID", CharSet = CharSet.Ansi)]
        private static extern int LkGetPredecessorTaskID(IntPtr hLink);
        [DllImport("PPureStdDll.dll", EntryPoint = "LkGetType", CharSet = CharSet.Ansi)]
        private static extern int LkGetType(IntPtr hLink);
        [DllImport("PPureStdDll.dll", EntryPoint = "LkGetLagSeconds", CharSet = CharSet.Ansi)]
        private static extern int LkGetLagSeconds(IntPtr hLink);
        [DllImport("PPureStdDll.dll", EntryPoint = "LkGetPredecessorTask", CharSet = CharSet.Ansi)]
        private static extern IntPtr LkGetPredecessorTask(IntPtr hLink);
        [DllImport("PPureStdDll.dll", EntryPoint = "LkGetSuccessorTaskID", CharSet = CharSet.Ansi)]
        private static extern int LkGetSuccessorTaskID(IntPtr hLink);
        [DllImport("PPureStdDll.dll", EntryPoint = "LkGetSuccessorTask", CharSet = CharSet.Ansi)]
        private static extern IntPtr LkGetSuccessorTask(IntPtr hLink);
        #endregion
    }
}
