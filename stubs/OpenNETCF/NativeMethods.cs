// Stand-in for OpenNETCF.Threading.NativeMethods, the Windows CE kernel event calls (coredll) behind the
// vendored EventWaitHandle. The work is done in managed code: each handle is the handle of a
// System.Threading event kept in a table; named events are shared by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace OpenNETCF.Threading
{
    public static class NativeMethods
    {
        public const int ERROR_ALREADY_EXISTS = 183;
        public const int WAIT_OBJECT_0 = 0;
        public const int WAIT_TIMEOUT = 0x102;
        public const int WAIT_FAILED = -1;
        public const int INVALID_HANDLE_VALUE = -1;

        public enum EVENT
        {
            PULSE = 1,
            RESET = 2,
            SET = 3
        }

        static readonly Dictionary<IntPtr, System.Threading.EventWaitHandle> _events =
            new Dictionary<IntPtr, System.Threading.EventWaitHandle>();

        /// <summary>
        /// Keeps the event in the table under its native handle. The caller's WaitHandle takes that
        /// handle over, so the event here stops owning it.
        /// </summary>
        static IntPtr Add(System.Threading.EventWaitHandle e)
        {
            IntPtr handle = e.SafeWaitHandle.DangerousGetHandle();
            e.SafeWaitHandle.SetHandleAsInvalid();
            e.SafeWaitHandle = new SafeWaitHandle(handle, false);
            lock (_events)
                _events[handle] = e;
            return handle;
        }

        static System.Threading.EventWaitHandle Find(IntPtr handle)
        {
            System.Threading.EventWaitHandle e;
            lock (_events)
                return _events.TryGetValue(handle, out e) ? e : null;
        }

        /// <summary>
        /// Sets what Marshal.GetLastWin32Error returns next, as the kernel call would.
        /// </summary>
        static void SetLastError(int error)
        {
            typeof(Marshal).GetMethod("SetLastWin32Error", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { error });
        }

        public static IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName)
        {
            bool createdNew;
            var e = new System.Threading.EventWaitHandle(bInitialState,
                bManualReset ? EventResetMode.ManualReset : EventResetMode.AutoReset, lpName, out createdNew);
            SetLastError(createdNew ? 0 : ERROR_ALREADY_EXISTS);
            return Add(e);
        }

        public static IntPtr OpenEvent(int dwDesiredAccess, bool bInheritHandle, string lpName)
        {
            System.Threading.EventWaitHandle e;
            if (lpName == null || !System.Threading.EventWaitHandle.TryOpenExisting(lpName, out e))
                return IntPtr.Zero;
            return Add(e);
        }

        public static bool EventModify(IntPtr hEvent, EVENT ef)
        {
            var e = Find(hEvent);
            if (e == null)
                return false;
            switch (ef)
            {
                case EVENT.SET: return e.Set();
                case EVENT.RESET: return e.Reset();
                default: return e.Set() && e.Reset();
            }
        }

        public static int WaitForSingleObject(IntPtr hHandle, int dwMilliseconds)
        {
            var e = Find(hHandle);
            if (e == null)
                return WAIT_FAILED;
            return e.WaitOne(dwMilliseconds) ? WAIT_OBJECT_0 : WAIT_TIMEOUT;
        }

        public static bool CloseHandle(IntPtr hObject)
        {
            lock (_events)
                return _events.Remove(hObject);
        }
    }
}
