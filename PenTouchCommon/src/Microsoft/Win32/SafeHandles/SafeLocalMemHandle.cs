/*
 * Wraps memory from the local heap, such as the security descriptor produced by the
 * string-to-descriptor conversion, in a SafeHandle so that LocalFree releases it when the handle
 * is disposed or finalized.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
namespace Microsoft.Win32.SafeHandles
{
    [SuppressUnmanagedCodeSecurity]
    [HostProtection(SecurityAction.LinkDemand, MayLeakOnAbort = true)]
    internal sealed class SafeLocalMemHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        // Methods
        [DllImport("advapi32.dll", EntryPoint = "ConvertStringSecurityDescriptorToSecurityDescriptor", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false)]
        internal static extern bool ConvertStringSecurityDescriptorToSecurityDescriptor(string StringSecurityDescriptor, int StringSDRevision, out SafeLocalMemHandle pSecurityDescriptor, IntPtr SecurityDescriptorSize);
        [DllImport("kernel32.dll")]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        private static extern IntPtr LocalFree(IntPtr hMem);
        /// <summary>
        /// The interop marshaller uses this constructor to build the out handle, and true makes the
        /// wrapper own the memory and free it.
        /// </summary>
        internal SafeLocalMemHandle() : base(true)
        {
        }
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        internal SafeLocalMemHandle(IntPtr existingHandle, bool ownsHandle)
            : base(ownsHandle)
        {
            this.SetHandle(existingHandle);
        }
        protected override bool ReleaseHandle()
        {
            // LocalFree returns null on success, so any non-zero result reports a failed release.
            return (LocalFree(this.handle) == IntPtr.Zero);
        }
    }
}
