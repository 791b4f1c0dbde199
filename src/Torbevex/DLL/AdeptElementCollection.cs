/*
 * Wraps a native array handle from PPureStdDll.dll and owns it until disposal or until it is
 * replaced. A handle arrives through TransferHandle, after which GetCount and GetItem query the
 * native array. GetItem hands each item handle it gets to another wrapper's TransferHandle, so
 * items follow the same ownership hand-off.
 */
using System;
using System.Runtime.InteropServices;

namespace Torbevex.DLL
{
    /// <summary>
    /// AdeptElementCollection class:  represents an array collecion of an array of adept tracker
    /// elements
    /// </summary>
    public class AdeptElementCollection : IDisposable, TorbeVexElementWrapper
    {
        private bool m_bDisposed;

        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        private static extern bool ReleaseStdArrayHandle(IntPtr handle);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        private static extern int ArrGetStdArrayItemCount(IntPtr handle);
        [DllImport("PPureStdDll.dll", CharSet = CharSet.Ansi)]
        private static extern IntPtr ArrGetStdArrayItem(IntPtr handle, int nIndex);

        protected IntPtr m_handle = IntPtr.Zero;

        ~AdeptElementCollection()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs from both Dispose and the finalizer; zeroing the handle and setting the flag makes
        /// any later call do nothing, so the native array is released at most once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.m_bDisposed)
            {
                if (this.m_handle != IntPtr.Zero)
                {
                    ReleaseStdArrayHandle(this.m_handle);
                }
                this.m_handle = IntPtr.Zero;

                this.m_bDisposed = true;
            }
        }

        public AdeptElementCollection()
        {
            this.m_handle = IntPtr.Zero;
        }

        public int GetCount()
        {
            if (this.m_handle == IntPtr.Zero)
            {
                // Returns -1 rather than 0, so a missing array can be told apart from an empty
                // one.
                return -1;
            }

            return ArrGetStdArrayItemCount(this.m_handle);
        }

        public bool GetItem(int nIndex, TorbeVexElementWrapper element)
        {
            if (this.m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hElement = ArrGetStdArrayItem(this.m_handle, nIndex);
            // Range checks on nIndex are left to the native side; a zero handle from it is
            // reported as false.
            if (hElement == IntPtr.Zero)
            {
                return false;
            }

            // Transfer ownership of the handle to the caller's object...
            element.TransferHandle(hElement);

            return true;
        }

        public void TransferHandle(IntPtr handle)
        {
            if (this.m_handle != IntPtr.Zero)
            {
                // An array already held is released before the new handle is stored, so replacing
                // it does not leak.
                ReleaseStdArrayHandle(this.m_handle);
            }
            this.m_handle = handle;
        }

    }
}
