/*
 * Wraps a native property record, exposing its name and type code through PPureStdDll calls on
 * m_handle. Each accessor returns "" or -1 when there is no handle, and each setter returns
 * without doing anything in that case.
 */
using System;
using System.Runtime.InteropServices;

namespace Torbevex.DLL
{
    public class PropertyInfo : StandardTorbevexElement
    {
        #region Implementation-defined DLL import function
        [DllImport("PPureStdDll.dll")]
        static extern IntPtr PropGetName(IntPtr hProp);

        [DllImport("PPureStdDll.dll")]
        static extern void PropSetName(IntPtr hProp,
            String lpszNewValue);

        [DllImport("PPureStdDll.dll")]
        static extern int PropGetType(IntPtr hProp);

        [DllImport("PPureStdDll.dll")]
        static extern void PropSetType(IntPtr hProp, int nNewValue);

        #endregion

        #region Accessor
        public string Name
        {
            get
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return "";
                }
                // The name is copied into a managed string as ANSI text, which mirrors how
                // PropSetName receives it.
                return Marshal.PtrToStringAnsi(PropGetName(m_handle));
            }
            set
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                PropSetName(m_handle, value);
            }
        }

        /// <summary>
        /// Passes the engine's integer type code through unchanged. -1 is returned only when there
        /// is no handle.
        /// </summary>
        public int PropertyType
        {
            get
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return -1;
                }
                return PropGetType(m_handle);
            }
            set
            {
                // Null Check
                if (m_handle == IntPtr.Zero)
                {
                    return;
                }
                PropSetType(m_handle, value);
            }
        }

        #endregion
    }
}
