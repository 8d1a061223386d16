namespace BriveVan
{
    /// <summary>
    /// One remote device found by the Broadcom stack: its name, address and serial channel number.
    /// </summary>
    public struct Bloutooth_DeviceInfo
    {
        public string DeviceName;
        public byte[] DeviceAddress;
        public byte[] scn;
    }
}
