namespace OpenNETCF.IO
{
    using System;
    using System.Runtime.InteropServices;
    using OpenNETCF.Win32;

    /// <summary>
    /// Struct used for determining the free bytes for a xip region
    /// </summary>
    public struct ObjectStoreInformation
    {
        /// <summary>
        /// Field order matters: the struct is filled by the native call, so StoreSize must come
        /// before FreeSize to match the native layout.
        /// </summary>
        public Int32 StoreSize;
        [DllImport("coredll", EntryPoint = "GetStoreInformation", SetLastError = true)]
        private static extern int GetStoreInformationCE(out ObjectStoreInformation lpsi);

        public Int32 FreeSize;

        /// <summary>
        /// Determines the free bytes for a xip region
        /// </summary>
        /// <returns>The available bytes for the current xip region</returns>
        public static ObjectStoreInformation GetStoreInformation()
        {
            try
            {
                ObjectStoreInformation lpsi = new ObjectStoreInformation();
                // The native return value is not checked, so a failed call returns the
                // zero-initialised struct instead of throwing. Only exceptions from the call
                // itself, such as a missing entry point, are turned into WinAPIException.
                ObjectStoreInformation.GetStoreInformationCE(out lpsi);
                return lpsi;
            }
            catch (Exception)
            {
                throw new WinAPIException("Error retrieving ObjectStoreInformation.");
            }
        }
    }
}
