/*
 * Wraps a native file handle from PPureStdDll.dll so managed code can open, create, save and close
 * a TorbeVex file and query or change its properties, baselines and critical-chain data. Every
 * query or edit method first checks m_handle and returns false, -1, an empty string or nothing
 * when no file is open; otherwise it passes the handle to the matching native export. Methods that
 * yield sub-objects hand the returned native pointer to a caller-supplied wrapper through
 * TransferHandle, and return false when the native call gives a null pointer. OpenFile or
 * CreateNewFile must succeed before the other calls reach the DLL, and CloseFile, Dispose or the
 * finalizer releases the handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace Torbevex.DLL
{
	public class Document:IDisposable
	{
		/// <summary>
		/// String parameters use the default DllImport character set, which is ANSI;
		/// GetErrorMessage reads the error context back as ANSI too.
		/// </summary>
		[DllImport("PPureStdDll.dll")]
		extern static IntPtr AFileOpenTorbeVexFile(String strFilename);
		[DllImport("PPureStdDll.dll")]
		extern static IntPtr AFileNewTorbeVexFile();
		[DllImport("PPureStdDll.dll")]
		extern static bool AFileSaveTorbeVexFile(IntPtr hFile,String strFilename);

		[DllImport("PPureStdDll.dll")]
		extern static bool AFileCloseTorbeVexFile(IntPtr hFile);
        [DllImport("PPureStdDll.dll")]
        extern static int AFileGetErrorCode(IntPtr hFile);
        [DllImport("PPureStdDll.dll")]
        extern static IntPtr AFileGetErrorContext(IntPtr hFile);
        [DllImport("PPureStdDll.dll")]
        extern static void AFileResetErrorCode(IntPtr hFile);

        [DllImport("PPureStdDll.dll")]
        extern static IntPtr AFileGetBaselines(IntPtr hFile);
        [DllImport("PPureStdDll.dll")]
        extern static bool AFileRemoveTaskUserDefinedProperty(IntPtr hFile, String szPropertyName);
        [DllImport("PPureStdDll.dll")]
        extern static bool AFileAddResourceUserDefinedProperty(IntPtr hFile, String szPropertyName, int nType);
        [DllImport("PPureStdDll.dll")]
        extern static bool AFileRemoveResUserDefinedProperty(IntPtr hFile, String szPropertyName);

        [DllImport("PPureStdDll.dll")]
        extern static IntPtr AFileGetCurrentPlan(IntPtr hFile);
        /// <summary>
        /// The fixed-cost flag crosses the boundary as an int, so the managed wrappers turn their
        /// bool into 1 or 0 before calling.
        /// </summary>
        [DllImport("PPureStdDll.dll")]
        extern static bool AFileAddTaskUserDefinedPropertyEx(IntPtr hFile, String szPropertyName, int bIsFixCost, int nType);
        [DllImport("PPureStdDll.dll")]
        extern static bool AFileAddTaskUserDefinedProperty(IntPtr hFile, String szPropertyName, int bIsFixCos);

        [DllImport("PPureStdDll.dll")]
        extern static IntPtr AFileGetAllTaskPropertiesInfo(IntPtr hFile);
        [DllImport("PPureStdDll.dll")]
        extern static IntPtr AFileGetAllResourcePropertiesInfo(IntPtr hFile);
        [DllImport("PPureStdDll.dll")]
        extern static IntPtr AFileFindTaskPropertyByName(IntPtr hFile, String szPropertyName);
        [DllImport("PPureStdDll.dll")]
        extern static IntPtr AFileFindResourcePropertyByName(IntPtr hFile, String szPropertyName);

        [DllImport("PPureStdDll.dll")]
        extern static bool AFileIsLocalModifyMode(IntPtr hFile);
        [DllImport("PPureStdDll.dll")]
        extern static void AFileSetLocalModifyMode(IntPtr hFile, bool bSet);

        [DllImport("PPureStdDll.dll")]
        extern static bool AFileDoCriticalChainAnalysis(IntPtr hFile);
        [DllImport("PPureStdDll.dll")]
        extern static bool AFileDoCriticalChainTrackBuffer(IntPtr hFile, double tmStatusDate);

        /// <summary>
        /// Zero means no file is open; every guard in the class tests this value, and it is
        /// protected so derived classes share it.
        /// </summary>
        protected IntPtr m_handle = IntPtr.Zero;

        public Document()
        {
            m_handle = IntPtr.Zero;
        }

        /// <summary>
        /// Runs only if Dispose was never called, and still closes the native file because
        /// Dispose(bool) ignores its flag.
        /// </summary>
        ~Document()
        {
            Dispose(false);
        }

        /// <summary>
        /// Makes repeated Dispose calls harmless, so the native close runs at most once through
        /// this path.
        /// </summary>
        private bool m_bDisposed = false;

        public void Dispose()
        {
            Dispose(true);
            // After an explicit release the finalizer would have nothing left to do, so it is
            // taken off the finalization queue.
            GC.SuppressFinalize(this);

        }
        private void Dispose(bool disposing)
        {
            if (!m_bDisposed)
            {
                // Both the disposing and finalizer paths close the handle; no managed members are
                // touched either way.
                if (m_handle != IntPtr.Zero)
                {
                    AFileCloseTorbeVexFile(m_handle);
                }
                m_handle = IntPtr.Zero;
                m_bDisposed = true;
            }
        }
        /// <summary>
        /// Returns true whether or not a file was open. It resets m_handle but not m_bDisposed, so
        /// the same object can open or create another file afterwards.
        /// </summary>
        public bool CloseFile()
        {
            if (m_handle != IntPtr.Zero)
            {
                AFileCloseTorbeVexFile(m_handle);
                m_handle = IntPtr.Zero;
                return true;
            }
            return true;
        }


        /// <summary>
        /// Any open file is closed first so its native handle is not lost when m_handle is
        /// overwritten. If the native open fails, m_handle stays zero and false is returned.
        /// </summary>
        public bool OpenFile(String strFilename)
        {
            if (m_handle != IntPtr.Zero)
            {
                CloseFile();
            }
            m_handle = AFileOpenTorbeVexFile(strFilename);
            return (m_handle != IntPtr.Zero);
        }

		/// <summary>
		/// Same close-then-replace order as OpenFile, but asks the DLL for an empty file.
		/// </summary>
		public bool CreateNewFile()
		{
			if(m_handle!=IntPtr.Zero)
			{
				CloseFile();
			}
			m_handle=AFileNewTorbeVexFile();
			return (m_handle!=IntPtr.Zero);
		}

        /// <summary>
        /// bsSet receives the native collection pointer only on success; on either failure it is
        /// left as it was.
        /// </summary>
        public bool GetBaselines(TypedAdeptElementCollection<Baseline> bsSet)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hBSSet = AFileGetBaselines(m_handle);
            if (hBSSet == IntPtr.Zero)
            {
                return false;
            }
            bsSet.TransferHandle(hBSSet);
            return true;
        }
		/// <summary>
		/// Saves under szFilename; with no open file nothing is written and false is returned.
		/// </summary>
		public bool SaveFile(String szFilename)
		{
			if(m_handle==IntPtr.Zero)
			{
				return false;
			}
			return AFileSaveTorbeVexFile(m_handle,szFilename);
		}
        /// <summary>
        /// Returns the DLL's own result, so false covers both "no file open" and a failed removal.
        /// </summary>
        public bool RemoveTaskUserDefinedProperty(String szPropertyName)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return AFileRemoveTaskUserDefinedProperty(m_handle, szPropertyName);
        }
		public bool AddResourceUserDefinedProperty(String szPropertyName, int nType)
		{
			if(m_handle==IntPtr.Zero)
			{
				return false;
			}
			return AFileAddResourceUserDefinedProperty(m_handle,szPropertyName,nType);
		}
		public bool RemoveResUserDefinedProperty(String szPropertyName)
		{
			if(m_handle==IntPtr.Zero)
			{
				return false;
			}
			return AFileRemoveResUserDefinedProperty(m_handle,szPropertyName);
		}
		/// <summary>
		/// Fills the caller's Baseline wrapper with the current plan's handle; bs is untouched when
		/// false is returned.
		/// </summary>
		public bool GetCurrentPlan(Baseline bs)
		{
			if(m_handle==IntPtr.Zero)
			{
				return false;
			}
			IntPtr hCurrentPlan = AFileGetCurrentPlan(m_handle);
			if (hCurrentPlan == IntPtr.Zero)
			{
				return false;
			}
			bs.TransferHandle(hCurrentPlan);
			return true;
		}
        /// <summary>
        /// Unlike AddTaskUserDefinedProperty, this passes a property type as well; for example
        /// (name, true, nType) reaches the DLL as (handle, name, 1, nType).
        /// </summary>
        public bool AddTaskUserDefinedPropertyEx(string szPropertyName, bool bIsFixCost, int nType)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            int nIsFixCost;
            if (bIsFixCost)
            {
                nIsFixCost = 1;
            }
            else
            {
                nIsFixCost = 0;
            }
            return AFileAddTaskUserDefinedPropertyEx(m_handle, szPropertyName, nIsFixCost, nType);
        }
        /// <summary>
        /// Same bool-to-int conversion as the Ex variant, but with no type argument.
        /// </summary>
        public bool AddTaskUserDefinedProperty(string szPropertyName, bool bIsFixCos)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            int nIsFixCost;
            if (bIsFixCos)
            {
                nIsFixCost = 1;
            }
            else
            {
                nIsFixCost = 0;
            }
            return AFileAddTaskUserDefinedProperty(m_handle, szPropertyName, nIsFixCost);
        }
        /// <summary>
        /// The collection is filled through TransferHandle only when the DLL returns a non-null
        /// list.
        /// </summary>
        public bool GetAllTaskPropertiesInfo(TypedAdeptElementCollection<PropertyInfo> vtProperties)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hVTProperties = AFileGetAllTaskPropertiesInfo(m_handle);
            if (hVTProperties == IntPtr.Zero)
            {
                return false;
            }
            vtProperties.TransferHandle(hVTProperties);
            return true;
        }
        /// <summary>
        /// Resource counterpart of GetAllTaskPropertiesInfo, with the same success and failure
        /// rules.
        /// </summary>
        public bool GetAllResourcePropertiesInfo(TypedAdeptElementCollection<PropertyInfo> vtProperties)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hVTProperties = AFileGetAllResourcePropertiesInfo(m_handle);
            if (hVTProperties == IntPtr.Zero)
            {
                return false;
            }
            vtProperties.TransferHandle(hVTProperties);
            return true;
        } 
        /// <summary>
        /// -1 is returned without consulting the DLL when no file is open; otherwise the native
        /// code is passed through unchanged.
        /// </summary>
        public int GetErrorCode()
        {
            if (m_handle == IntPtr.Zero)
            {
                return -1;
            }
            return AFileGetErrorCode(m_handle);
        }
        /// <summary>
        /// Without an open file the call is silently skipped.
        /// </summary>
        public void ResetError()
        {
            if (m_handle == IntPtr.Zero)
            {
                return;
            }
            AFileResetErrorCode(m_handle);
        }
        /// <summary>
        /// With no file open this gives an empty string. Otherwise the native pointer is read as a
        /// null-terminated ANSI string, and a null context pointer yields null rather than "".
        /// </summary>
        public String GetErrorMessage()
        {
            if (m_handle == IntPtr.Zero)
            {
                return "";
            }
            return Marshal.PtrToStringAnsi(AFileGetErrorContext(m_handle));
        }
        /// <summary>
        /// False means either no open file or no task property with that name; rInfo is only
        /// updated when a match is found.
        /// </summary>
        public bool FindTaskPropertyByName(string szPropertyName, Torbevex.DLL.PropertyInfo rInfo)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hPropertyInfo = AFileFindTaskPropertyByName(m_handle, szPropertyName);
            if (hPropertyInfo == IntPtr.Zero)
            {
                return false;
            }
            rInfo.TransferHandle(hPropertyInfo);
            return true;
        }
        /// <summary>
        /// Resource-side lookup with the same contract as FindTaskPropertyByName.
        /// </summary>
        public bool FindResourcePropertyByName(string szPropertyName, Torbevex.DLL.PropertyInfo rInfo)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            IntPtr hPropertyInfo = AFileFindResourcePropertyByName(m_handle, szPropertyName);
            if (hPropertyInfo == IntPtr.Zero)
            {
                return false;
            }
            rInfo.TransferHandle(hPropertyInfo);
            return true;
        } 


        /// <summary>
        /// Reports false when no file is open, which cannot be told apart from the mode being off.
        /// </summary>
        public bool IsLocalModifyMode()
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return AFileIsLocalModifyMode(m_handle);
        }
        /// <summary>
        /// Ignored when no file is open, so a later IsLocalModifyMode still returns false.
        /// </summary>
        public void SetLocalModifyMode(bool bSet)
        {
            if (m_handle == IntPtr.Zero)
            {
                return;
            }
            AFileSetLocalModifyMode(m_handle, bSet);
        }




        /// <summary>
        /// Returns the DLL's result; GetErrorCode and GetErrorMessage can then be read for details
        /// of a failure.
        /// </summary>
        public bool DoCriticalChainAnalysis()
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return AFileDoCriticalChainAnalysis(m_handle);
        }
        /// <summary>
        /// The status date is converted by Component.ConvertToDllDate into the double the native
        /// export takes before the buffer tracking runs.
        /// </summary>
        public bool DoCriticalChainTrackBuffer(DateTime tmStatusDate)
        {
            if (m_handle == IntPtr.Zero)
            {
                return false;
            }
            return AFileDoCriticalChainTrackBuffer(m_handle, Component.ConvertToDllDate(tmStatusDate));
        }

	}
}
