/*
 * Reads and writes one native resource in PPureStdDll.dll through its handle: name, note, type,
 * costs, ID, named typed properties and worktime calendars. Every member first checks m_handle,
 * which comes from StandardTorbevexElement, and calls the DLL only when it is nonzero. Otherwise
 * getters return a fallback ("", -1, DateTime.MinValue or false) and setters return without doing
 * anything. Strings come back as unmanaged ANSI pointers that Marshal.PtrToStringAnsi reads. Dates
 * pass through Component's conversion helpers as doubles. The calendar methods hand a native
 * handle from the DLL to a Calendar that the caller supplies.
 */
using System.Runtime.InteropServices;
using System;

namespace Torbevex.DLL
{
    public class Resource : StandardTorbevexElement
    {
        /// <summary>
        /// Each Reso* import below takes the resource handle as its first argument, and none is
        /// called unless that handle is nonzero.
        /// </summary>
        [DllImport("PPureStdDll.dll")]
        static extern IntPtr ResoGetName(IntPtr hRes);
        public string Name
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                    return "";
                // The DLL returns a pointer, not a managed string. PtrToStringAnsi copies the
                // characters into a new string, and if the returned pointer is zero the result is
                // null, not "".
                return Marshal.PtrToStringAnsi(ResoGetName(m_handle));
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                    return;
                // The import sets no CharSet, so the string argument is marshaled as ANSI, which
                // matches how the getter decodes it.
                ResoSetName(m_handle, value);
            }
        }
        [DllImport("PPureStdDll.dll")]
        static extern void ResoSetName(IntPtr hRes,string lpszNewValue);
        [DllImport("PPureStdDll.dll")]
        static extern IntPtr ResoGetNote(IntPtr hRes);
        public string Note
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                    return "";
                return Marshal.PtrToStringAnsi(ResoGetNote(m_handle));
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                    return;
                ResoSetNote(m_handle, value);
            }
        }
        [DllImport("PPureStdDll.dll")]
        static extern void ResoSetNote(IntPtr hRes, string lpszNewValue);
        [DllImport("PPureStdDll.dll")]
        static extern double ResoGetCost(IntPtr hRes);
        public double Cost
        {
            get
            {
                // A missing handle gives -1 here, and the other cost getters, GetID,
                // GetIntegerProperty and GetRealProperty use the same fallback.
                if (m_handle == IntPtr.Zero)
                    return -1;
                return ResoGetCost(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                    return;
                ResoSetCost(m_handle, (value));
            }
        }
        [DllImport("PPureStdDll.dll")]
        static extern void ResoSetCost(IntPtr hRes, double newValue);
        [DllImport("PPureStdDll.dll")]
        static extern double ResoGetOvertimeCost(IntPtr hRes);
        public double OvertimeCost
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                    return -1;
                return ResoGetOvertimeCost(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                    return;
                ResoSetOvertimeCost(m_handle,value);
            }
        }
        [DllImport("PPureStdDll.dll")]
        static extern void ResoSetOvertimeCost(IntPtr hRes, double newValue);
        [DllImport("PPureStdDll.dll")]
        static extern double ResoGetCostPerUse(IntPtr hRes);
        public double CostPerUse
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                    return -1;
                return ResoGetCostPerUse(m_handle);
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                    return;
                ResoSetCostPerUse(m_handle, value);
            }
        }
        [DllImport("PPureStdDll.dll")]
        static extern void ResoSetCostPerUse(IntPtr hRes, double newValue);
        [DllImport("PPureStdDll.dll")]
        static extern IntPtr ResoGetType(IntPtr hRes);
        [DllImport("PPureStdDll.dll")]
        static extern void ResoSetType(IntPtr hRes, string lpszNewValue);
        public string ResType
        {
            get
            {
                if (m_handle == IntPtr.Zero)
                    return "";
                return Marshal.PtrToStringAnsi(ResoGetType(m_handle));
            }
            set
            {
                if (m_handle == IntPtr.Zero)
                    return;
                ResoSetType(m_handle, value);
            }
        }
        [DllImport("PPureStdDll.dll")]
        static extern IntPtr ResoGetStringProperty(IntPtr hRes, string szPropertyName);
        [DllImport("PPureStdDll.dll")]
        static extern bool ResoSetStringProperty(IntPtr hRes, string szPropertyName, string szValue);
        /// <summary>
        /// The DLL decides which property names exist. The name is passed as an ANSI string, and
        /// the result is converted the same way as Name.
        /// </summary>
        public string GetStringProperty(string szPropertyName)
        {
            if (m_handle == IntPtr.Zero)
                return "";
            return Marshal.PtrToStringAnsi(ResoGetStringProperty(m_handle, szPropertyName));
        }
        //-------------------------------------------------------------------------------
        public bool SetStringProperty(string szPropertyName, string szValue)
        {
            // The result is whatever the DLL reports, marshaled by default from a four-byte Win32
            // BOOL. Because false also stands for a missing handle, a false return alone does not
            // say which case happened.
            if (m_handle == IntPtr.Zero)
                return false;
            return ResoSetStringProperty(m_handle, szPropertyName, szValue);
        }

        [DllImport("PPureStdDll.dll")]
        static extern int ResoGetID(IntPtr hRes);
        [DllImport("PPureStdDll.dll")]
        static extern int ResoGetIntegerProperty(IntPtr hRes, string szPropertyName);
        [DllImport("PPureStdDll.dll")]
        static extern bool ResoSetIntegerProperty(IntPtr hRes, string szPropertyName, int nValue);


        public int GetID()
        {
            if (m_handle == IntPtr.Zero)
                return -1;
            return ResoGetID(m_handle);
        }
        //-------------------------------------------------------------------------------
        public int GetIntegerProperty(string szPropertyName)
        {
            if (m_handle == IntPtr.Zero)
                return -1;
            return ResoGetIntegerProperty(m_handle, szPropertyName);
        }
        //-------------------------------------------------------------------------------
        public bool SetIntegerProperty(string szPropertyName, int nValue)
        {
            if (m_handle == IntPtr.Zero)
                return false;
            return ResoSetIntegerProperty(m_handle, szPropertyName, nValue);
        }


        [DllImport("PPureStdDll.dll")]
        static extern bool ResoSetRealProperty(IntPtr hRes, string szPropertyName, double dbValue);
        public bool SetRealProperty(string szPropertyName, double dbValue)
        {
            if (m_handle == IntPtr.Zero)
                return false;
            return ResoSetRealProperty(m_handle, szPropertyName, dbValue);
        }
        [DllImport("PPureStdDll.dll")]
        static extern double ResoGetRealProperty(IntPtr hRes, string szPropertyName);
        //-------------------------------------------------------------------------------

        public double GetRealProperty(string szPropertyName)
        {
            if (m_handle == IntPtr.Zero)
                return -1;
            return ResoGetRealProperty(m_handle, szPropertyName);
        }

        [DllImport("PPureStdDll.dll")]
        static extern double ResoGetDateProperty(IntPtr hRes, string szPropertyName);
        [DllImport("PPureStdDll.dll")]
        static extern bool ResoSetDateProperty(IntPtr hRes, string szPropertyName, double date);
        /// <summary>
        /// The DLL holds dates as doubles. Component.ConvertToDotNetDate turns the stored value
        /// into a DateTime, and SetDateProperty applies Component.ConvertToDllDate before the value
        /// is written.
        /// </summary>
        public DateTime GetDateProperty(string szPropertyName)
        {
            if (m_handle == IntPtr.Zero)
                return DateTime.MinValue;
            return Component.ConvertToDotNetDate(ResoGetDateProperty(m_handle, szPropertyName));
        }
        //-------------------------------------------------------------------------------
        public bool SetDateProperty(string szPropertyName, DateTime date)
        {
            if (m_handle == IntPtr.Zero)
                return false;
            return ResoSetDateProperty(m_handle, szPropertyName, Component.ConvertToDllDate(date));
        }

        [DllImport("PPureStdDll.dll")]
        static extern IntPtr ResoGetResourceWorktimeSettings(IntPtr hRes);
        /// <summary>
        /// Fills rCald with the resource's worktime settings. It returns false and leaves rCald
        /// untouched when the resource handle or the handle returned by the DLL is zero. rCald is
        /// used only after a nonzero handle comes back, so a null Calendar fails at TransferHandle
        /// rather than on entry.
        /// </summary>
        public bool GetResourceWorktimeSettings(Calendar rCald)
        {
          if (m_handle == IntPtr.Zero)
            return false;
          IntPtr handle = ResoGetResourceWorktimeSettings(m_handle);
          if (handle == IntPtr.Zero)
            return false;
          // The Calendar receives the native handle through TransferHandle, and this wrapper keeps
          // no reference to it.
          rCald.TransferHandle(handle);
          return true;
        }
        [DllImport("PPureStdDll.dll")]
        static extern IntPtr ResoInstanceWorktimeSettings(IntPtr hRes);
        /// <summary>
        /// Follows the same steps as GetResourceWorktimeSettings, but ResoInstanceWorktimeSettings
        /// supplies the handle. The two methods differ only in which DLL entry point is called.
        /// </summary>
        public bool InstanceWorktimeSettings(Calendar rCald)
          {
          if (m_handle == IntPtr.Zero)
            return false;
          IntPtr handle = ResoInstanceWorktimeSettings(m_handle);
          if (handle == IntPtr.Zero)
            return false;
          rCald.TransferHandle(handle);
          return true;
          }




    }
}
