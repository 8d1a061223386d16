/*
 * Drives a native Bluetooth stack library through P/Invoke to search for remote devices, keeps
 * their names, addresses and channel bytes in a static array, and points the Modbus driver at a
 * COM port. DiscoverDevices runs the whole sequence: start inquiry, wait, stop inquiry, discover
 * services, then copy each device's details into _devicesInfo through AddRemoteDevice. COM port
 * numbers are read from the stack's registry settings. CreateVirtualCommPort disposes the driver's
 * current port, checks that the new port name opens and assigns that name to the driver.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using OpenNETCF.IO.Ports;
using OpenNETCF.Win32;
using BriveVan.Registers;

namespace BriveVan
{
    public class BlutoothManagerBroadcom
    {
        /// <summary>
        /// 30*1000 milliseconds, so DiscoverDevices holds the calling thread for 30 seconds while
        /// the inquiry runs.
        /// </summary>
        public const int TIME_FOR_SCANNING = 30*1000;
        public static int nDefaultOutCOMPort = 8;
        public const int SIZE_OF_ADDRESS = 6;
        public const int SIZE_OF_NAME = 248;

        private static Bloutooth_DeviceInfo[] _devicesInfo;

        public static int nRemoteDevicesNumber = 0;


        #region DLL Imports
        /// <summary>
        /// DiscoverDevices reads a 0 from StartInquiry or DiscoverServices as failure and the
        /// result of GetRemoteDevicesNumber as a count; the byte arrays are allocated by the caller
        /// at the sizes defined above.
        /// </summary>
        [DllImport("CBroadcom.dll")]
        public static extern void CreateBroadcomObject();

        [DllImport("CBroadcom.dll")]
        public static extern int GetLocalName(
        byte[] pName);

        [DllImport("CBroadcom.dll")]
        public static extern int GetLocalAddress(
        byte[] pAddress);

        [DllImport("CBroadcom.dll")]
        public static extern int StartInquiry();

        [DllImport("CBroadcom.dll")]
        public static extern void StopInquiry();

        [DllImport("CBroadcom.dll")]
        public static extern int GetRemoteDevicesNumber();

        [DllImport("CBroadcom.dll")]
        public static extern int GetRemoteDeviceInfo(
        byte[] pRemoteName,
        byte[] pRemoteAddress,
        byte[] scn,
        int Index);

        [DllImport("CBroadcom.dll")]
        public static extern void DestroyBroadcomObject();

        [DllImport("CBroadcom.dll")]
        public static extern int OpenPort(
        byte[] scn,
        byte[] RemoteAddress);

        [DllImport("CBroadcom.dll")]
        public static extern int ClosePort();

        [DllImport("CBroadcom.dll")]
        public static extern int DiscoverServices();

        #endregion
        #region Adding Remote Device Information
        //Adding Remote Device
        public static void AddRemoteDevice(byte[] DeviceName, byte[] DeviceAddress, byte[] SCN, int nIndex)
        {
            // The same assignment repeats once per byte of the buffer; the zero bytes that pad the
            // 248-byte name are trimmed.
            foreach (byte c in DeviceName)
                _devicesInfo[nIndex].DeviceName = System.Text.Encoding.UTF8.GetString(DeviceName, 0, DeviceName.Length).TrimEnd('\0');
            // The address and channel arrays are stored by reference, so each call needs its own
            // buffers, as DiscoverDevices allocates them per device.
            _devicesInfo[nIndex].DeviceAddress = DeviceAddress;
            _devicesInfo[nIndex].scn = SCN;
        }
        #endregion
        #region Get Device Name
        public static string GetDeviceName(int nIndex)
        {
            // nIndex must fall within the array stored by the last discovery that found devices.
            return _devicesInfo[nIndex].DeviceName;
        }

        #endregion
        #region User-Defined Functions
        //Discover the Remote Devices
        public static int DiscoverDevices()
        {
            // A failed start returns 0 before the wait cursor is set, and _devicesInfo keeps
            // whatever an earlier run stored.
            if (StartInquiry() == 0)
            {
                nRemoteDevicesNumber = 0;
                return nRemoteDevicesNumber;
            }

            Cursor.Current = Cursors.WaitCursor;
            // The inquiry gets the full 30 seconds before it is stopped; services are discovered
            // only afterwards.
            Thread.Sleep(TIME_FOR_SCANNING);
            StopInquiry();

            if (DiscoverServices() == 0)
            {
                Cursor.Current = Cursors.Default;
                nRemoteDevicesNumber = 0;
                return nRemoteDevicesNumber;
            }

            // With a count of 0 no new array is made, so the old _devicesInfo stays in place while
            // 0 is returned.
            nRemoteDevicesNumber = GetRemoteDevicesNumber();

            if (nRemoteDevicesNumber > 0)
            {
                _devicesInfo = new Bloutooth_DeviceInfo[nRemoteDevicesNumber];

                // Each device gets fresh buffers; with 3 devices, indexes 0, 1 and 2 are fetched
                // and stored at the same positions in _devicesInfo.
                for (int i = 0; i < nRemoteDevicesNumber; i++)
                {
                    byte[] DeviceName = new byte[SIZE_OF_NAME];
                    byte[] DeviceAddress = new byte[SIZE_OF_ADDRESS];
                    byte[] scn = new byte[1];

                    GetRemoteDeviceInfo(DeviceName, DeviceAddress, scn, i);
                    AddRemoteDevice(DeviceName, DeviceAddress, scn, i);
                }
            }

            Cursor.Current = Cursors.Default;
            return nRemoteDevicesNumber;
        }

        public static int GetInboundCOMPort()
        {
            // A missing key reads as a missing value.
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Widcomm\BtConfig\Services\0001");
            Object value = regKey == null ? null : regKey.GetValue("ComPortNumber");
            if (regKey != null)
                regKey.Close();
            // 0 tells the caller no inbound port is configured, unlike the outbound lookup, which
            // falls back to a default.
            if (value != null)
                return Convert.ToInt32(value);
            return 0;
        }

        public static int GetOutboundCOMPort()
        {
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Widcomm\BtConfig\Applications\0001");
            Object value = regKey == null ? null : regKey.GetValue("ComPortNumber");
            if (regKey != null)
                regKey.Close();
            if (value != null)
                return Convert.ToInt32(value);
            // Falls back to nDefaultOutCOMPort, 8, when the key or value is absent, which gives the
            // port name "COM8:".
            return nDefaultOutCOMPort;
        }

        public static bool CreateVirtualCommPort(int DeviceIndex, int portNumber)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                DestroyCurrentVirtualPort();
                RegisterManager.ModbusDriver.Close();

                SerialPort serialPort = null;
                string portName = "COM" + portNumber.ToString() + ":";
                try
                {
                    serialPort = new SerialPort(portName);
                    serialPort.Open();
                }
                finally
                {
                    // The port is closed only if Open succeeded; a failure in Open reaches the
                    // outer catch, which shows the message and returns false without changing the
                    // driver's port name.
                    if (serialPort != null && serialPort.IsOpen)
                        serialPort.Close();
                }
                BriveVan.Registers.RegisterManager.ModbusDriver.SerialPort.PortName = portName;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;

            }
            // Reached only on success; the catch returns before this two-second pause.
            Thread.Sleep(2000);
            return true;
        }
        #endregion


        internal static void DestroyCurrentVirtualPort()
        {
            // Pending input is discarded only while the port is open; the driver's port object is
            // then disposed whether or not it was open.
            if (RegisterManager.ModbusDriver.SerialPort.IsOpen)
                RegisterManager.ModbusDriver.SerialPort.DiscardInBuffer();
            RegisterManager.ModbusDriver.SerialPort.Dispose();
        }

    }
}
