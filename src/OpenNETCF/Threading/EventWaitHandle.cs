using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace OpenNETCF.Threading
{
    /// <summary>
    /// Represents a thread synchronization event.
    /// </summary>
    public class EventWaitHandle : WaitHandle
    {
        /// <summary>
        /// Opens a handle to a named event for interprocess synchronization
        /// </summary>
        /// <param name="name">A method to create an EventWaitHandle object
        /// that represents a named system synchronization event for interprocess synchronization.</param>
        public static EventWaitHandle OpenExisting(string name)
        {
            // A zero handle returned here, for example when no event has this name, reaches the
            // private constructor and raises ApplicationException rather than yielding an unusable
            // instance.
            IntPtr ptr = NativeMethods.OpenEvent(3,
                false, name);

            return new EventWaitHandle(ptr);
        }

        /// <summary>
        /// Resets the state of the event to nonsignaled, causing
        /// threads to block.
        /// </summary>
        /// <returns>true if resetting the event succeeded; otherwise, false.</returns>
        public bool Reset()
        {
            // Failure is reported only through the return value; nothing is thrown.
            return NativeMethods.EventModify(base.Handle, NativeMethods.EVENT.RESET);
        }

        /// <summary>
        /// Sets the state of the event to signaled, allowing one or more
        /// threads waiting on this event to proceed.
        /// </summary>
        /// <returns>true if setting the event succeeded; otherwise, false.</returns>
        public bool Set()
        {
            return NativeMethods.EventModify(this.Handle, NativeMethods.EVENT.SET);
        }

        /// <summary>
        /// Initializes a new instance and specifies whether to control
        /// the initial state with a Boolean value and whether the reset
        /// mode is automatic or manual
        /// </summary>
        /// <param name="initialState">true to set the initial state signaled; false to set it to nonsignaled. </param>
        /// <param name="mode">One of the EventResetMode values that determines whether
        /// the event resets automatically or manually.</param>
        public EventWaitHandle(bool initialState, EventResetMode mode):this(initialState, mode, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the EventWaitHandle class, specifying
        /// whether the wait handle is initially signaled, and whether it resets
        /// automatically or manually.
        /// </summary>
        /// <param name="initialState">true to set the initial state
        /// to signaled; false to set the initial state to nonsignaled. </param>
        /// <param name="mode">One of the EventResetMode values that determines
        /// whether the event resets automatically or manually.</param>
        /// <param name="name">The name, if the event is to be shared with
        /// other processes; otherwise, null or an empty string.</param>
        public EventWaitHandle(bool initialState, EventResetMode mode, string name)
            : this(
                NativeMethods.CreateEvent(
                IntPtr.Zero,
                mode == EventResetMode.ManualReset,
                initialState,
                name)
                )
        {
        }

        /// <summary>
        /// Initializes a new instance of the EventWaitHandle class, specifying
        /// whether the wait handle is initially signaled, whether it resets
        /// automatically or manually, the name of a system synchronization event,
        /// and a variable that receives a value indicating whether a new system
        /// event was created.
        /// </summary>
        /// <param name="initialState">true to set the initial state
        /// to signaled; false to set the initial state to nonsignaled. </param>
        /// <param name="mode">One of the EventResetMode values that determines
        /// whether the event resets automatically or manually.</param>
        /// <param name="name">The name, if the event is to be shared with
        /// other processes; otherwise, null or an empty string.</param>
        /// <param name="createdNew">Receives true if a local event is
        /// created (that is, if name is null or an empty string) or if the
        /// specified named system event is created; receives false if the
        /// specified named system event already exists.</param>
        public EventWaitHandle(bool initialState, EventResetMode mode, string name, out bool createdNew)
        {
            // CreateEvent is called here rather than through the private constructor, so
            // createdNew can be taken from the error state of this same call.
            IntPtr ptr = NativeMethods.CreateEvent(
                IntPtr.Zero,
                mode == EventResetMode.ManualReset,
                initialState,
                name);

            // The check comes before createdNew is read, so the error code is only inspected for a
            // handle that was actually created.
            if (IntPtr.Zero.Equals(ptr))
            {
                throw new ApplicationException("Cannot create " + name);
            }

            // initialize createdNew var to match actual result
            createdNew = (Marshal.GetLastWin32Error() != NativeMethods.ERROR_ALREADY_EXISTS);

            this.Handle = ptr;
        }

        /// <summary>
        /// Blocks the current thread until the current WaitHandle receives a signal.
        /// </summary>
        /// <returns>true if the current instance receives a signal; otherwise false.</returns>
        public override bool WaitOne()
        {
            // Timeout.Infinite is -1, so this wait has no time limit.
            return WaitOne(Timeout.Infinite, false);
        }

        /// <summary>
        /// Blocks the current thread until the current instance receives a signal,
        /// using a 32-bit signed integer to specify the time interval in milliseconds and
        /// specifying whether to exit the synchronization domain before the wait.
        /// </summary>
        /// <param name="millisecondsTimeout">The specified number of milliseconds before exiting (indefinite if no timeout is used).</param>
        /// <param name="exitContext">true to exit the synchronization domain for the context (if in a synchronized context) before the wait and reacquire it afterward; otherwise, false.</param>
        /// <returns>True when signaled or false on timeout.</returns>
        /// <remarks>The exitContext parameter is not used on the Compact Framework.</remarks>
        public bool WaitOne(int millisecondsTimeout, bool exitContext)
        {
            // Only a signal gives true; a timeout or a failed wait gives false.
            int rc = NativeMethods.WaitForSingleObject(base.Handle, millisecondsTimeout);

            return (rc == NativeMethods.WAIT_OBJECT_0);
        }

        /// <summary>
        /// Blocks the current thread until the current instance receives a signal,
        /// using a <see cref="System.TimeSpan"/> to measure the time interval and 
        /// specifying whether to exit the synchronization domain  before the wait.
        /// </summary>
        /// <param name="timeout">A TimeSpan that represents the time to wait, or a TimeSpan that represents -1 milliseconds to wait indefinitely (no timeout).</param>
        /// <param name="exitContext">true to exit the synchronization domain for the context (if in a synchronized context) before the wait and reacquire it afterward; otherwise, false.</param>
        public bool WaitOne(TimeSpan timeout, bool exitContext)
        {
            // The cast truncates fractional milliseconds, so 1.9 ms waits 1 ms. A span of -1 ms
            // passes -1 through, which is the infinite wait.
            int rc = NativeMethods.WaitForSingleObject(base.Handle, (int)timeout.TotalMilliseconds);

            return (rc == NativeMethods.WAIT_OBJECT_0);
        }

        /// <summary>
        /// Releases all resources held by the current WaitHandle.
        /// </summary>
        public override void Close()
        {
            // Finalization is suppressed before the handle is closed, so the destructor never
            // closes it a second time.
            GC.SuppressFinalize(this);

            // CloseHandle works for all synch objects
            NativeMethods.CloseHandle(base.Handle);
            // After Close, the instance no longer holds the released handle value. Later Set,
            // Reset or WaitOne calls act on INVALID_HANDLE_VALUE instead.
            base.Handle = new IntPtr(NativeMethods.INVALID_HANDLE_VALUE);
        }

        // non-public constructor accepting an IntPtr Handle
        private EventWaitHandle(IntPtr aHandle)
        {
            // Both the CreateEvent path and OpenExisting end here, so a failed open also reports
            // "CreateEvent failed".
            if(aHandle.Equals(IntPtr.Zero))
            {
                throw new ApplicationException("CreateEvent failed");
            }

            base.Handle = aHandle;
        }

        /// <summary>
        /// Releases unmanaged resources used by the WaitHandle.
        /// </summary>
        ~EventWaitHandle()
        {
            // close unmanaged handle if not already
            NativeMethods.CloseHandle(base.Handle);
        }
    }
}
