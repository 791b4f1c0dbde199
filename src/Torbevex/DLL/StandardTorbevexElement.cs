/*
 * A managed owner for one native item handle from PPureStdDll.dll exposes that item's error state
 * and releases the handle at most once. The handle starts as zero and is set only by
 * TransferHandle, which first releases any handle already held. Every error query returns -1, an
 * empty string or nothing while no handle is held. Dispose and the finalizer both go through
 * Dispose(bool), which calls the virtual ReleaseTorbevexElementHandle so derived types can change
 * how the handle is freed.
 */
using System;
using System.Runtime.InteropServices;

namespace Torbevex.DLL
{
    public class StandardTorbevexElement : IDisposable, TorbeVexElementWrapper
    {
        /// <summary>
        /// Strings from these entry points come back as raw pointers and are read as ANSI text by
        /// Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("PPureStdDll.dll", EntryPoint = "EeGetErrorCode", CharSet = CharSet.Ansi)]
        static extern int EeGetErrorCode(IntPtr handle);

        [DllImport("PPureStdDll.dll", EntryPoint = "EeGetErrorContext", CharSet = CharSet.Ansi)]
        static extern IntPtr EeGetErrorContext(IntPtr handle);

        [DllImport("PPureStdDll.dll", EntryPoint = "EeResetErrorCode", CharSet = CharSet.Ansi)]
        static extern void EeResetErrorCode(IntPtr handle);

        [DllImport("PPureStdDll.dll", EntryPoint = "EeGetErrorSrcFilename", CharSet = CharSet.Ansi)]
        static extern IntPtr EeGetErrorSrcFilename(IntPtr handle);

        [DllImport("PPureStdDll.dll", EntryPoint = "EeGetErrorSrcFileLine", CharSet = CharSet.Ansi)]
        static extern int EeGetErrorSrcFileLine(IntPtr handle);

        protected IntPtr m_handle = IntPtr.Zero;
        /// <summary>
        /// Set after the first release so later Dispose calls, or the finalizer, do nothing.
        /// </summary>
        protected bool m_bDisposed = false;
        public StandardTorbevexElement()
        {
            m_handle = IntPtr.Zero;
        }

        /// <summary>
        /// The disposing flag is not used, so the finalizer performs the same native release as an
        /// explicit Dispose.
        /// </summary>
        ~StandardTorbevexElement()
        {
            Dispose(false);
        }

        #region IDisposable Members

        /// <summary>
        /// C# dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer is skipped, since the handle is already
            // released.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// For the user, we try finalize the module handle.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!m_bDisposed)
            {
                ReleaseTorbevexElementHandle();
                m_bDisposed = true;
            }
        }
        #endregion

        /// <summary>
        /// m_handle is cleared even when it was already zero, so the release call is never made
        /// twice for one stored handle.
        /// </summary>
        protected virtual void ReleaseTorbevexElementHandle()
		{
            if (m_handle != IntPtr.Zero)
            {
                Component.ReleaseStdItemHandle(m_handle);
            }
            m_handle = IntPtr.Zero;
		}

        /// <summary>
        /// -1 means no handle is held, without calling into the native library.
        /// </summary>
        public int GetErrorCode()
        {
            if (m_handle == IntPtr.Zero)
            {
                return -1;
            }
            return EeGetErrorCode(m_handle);
        }

        public string GetErrorContext()
        {
            if (m_handle == IntPtr.Zero)
            {
                return "";
            }
            // A null pointer from the native call becomes null, not an empty string.
            return Marshal.PtrToStringAnsi(EeGetErrorContext(m_handle));
        }

        public void ResetError()
        {
            if (m_handle == IntPtr.Zero)
            {
                return;
            }
            EeResetErrorCode(m_handle);
        }

        public string GetErrorSrcFilename()
        {
            if (m_handle == IntPtr.Zero)
            {
                return "";
            }
            return Marshal.PtrToStringAnsi(EeGetErrorSrcFilename(m_handle));
        }

        public int GetErrorSrcFileLine()
        {
            if (m_handle == IntPtr.Zero)
            {
                return -1;
            }
            return EeGetErrorSrcFileLine(m_handle);
        }

        /// <summary>
        /// pass the handle of internal module wrapper to copy construction module.
        /// use TransferHandle to pass standard handle to inner related copy constructing module.
        /// </summary>
        /// <param name="handle"></param>
        public void TransferHandle(IntPtr handle)
        {
            // The object takes ownership of the passed handle: it is released later by Dispose,
            // the finalizer or the next TransferHandle.
            if (m_handle != IntPtr.Zero)
            {
                ReleaseTorbevexElementHandle();
            }
            m_handle = handle;
        }
    }
}
