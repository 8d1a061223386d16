using System;

namespace OpenNETCF.Threading
{
    /// <summary>
    /// The exception that is thrown when a method requires the caller to own the lock on the given Monitor, 
    /// and the method is invoked by a caller that does not own that lock.
    /// </summary>
    public class SynchronizationLockException : SystemException
    {
        /// <summary>
        /// Initializes an SynchronizationLockException
        /// </summary>
        /// <param name="message">An error string associated with this exception</param>
        public SynchronizationLockException(string message)
            : base(message)
        {
            // constructor has no code
        }
    }
}
