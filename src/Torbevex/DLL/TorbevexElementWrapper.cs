/*
 * Contract for wrappers that take over a native handle from a collection.
 */
using System;

namespace Torbevex.DLL
{
    /// <summary>
    /// これを実装してくれていないとコレクションのTransferHandleができません
    /// </summary>
    public interface TorbeVexElementWrapper
    {
        void TransferHandle(IntPtr handle);
    }
}
