/*
 * Finds nearby Bluetooth devices through one shared BluetoothClient and binds a chosen device's
 * serial-port service to a numbered COM port, which then becomes the Modbus driver's port. All
 * state is static: CreateInTheHandObject must run before DiscoverDevices, and DiscoverDevices must
 * fill the device array before CreateVirtualCommPort indexes into it. A new virtual port is made
 * only after the previous one has been closed and disposed.
 */
using System;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using InTheHand.Net.Bluetooth;
using InTheHand.IO.Ports;
using System.Windows.Forms;
using OpenNETCF.IO.Ports;
using System.Threading;
using BriveVan.Registers;

namespace BriveVan
{
    public class BluetoothManagerIN
    {
        public static int nDefaultOutCOMPort = 8;

        private static BluetoothClient _bluetoothClient;
        private static BluetoothDeviceInfo[] _devicesInfo;
        private static BluetoothSerialPort _currentVirtualPort;

        public static int nRemoteDevicesNumber = 0;

        public static BluetoothDeviceInfo[] DevicesInfo
        {
            get { return _devicesInfo;}
        }
        
        public static void CreateInTheHandObject()
        {
            if (_bluetoothClient == null)
            {
                _bluetoothClient = new BluetoothClient();
            }
        }

        public static int DiscoverDevices()
        {
            // Discovery blocks the calling thread, so the wait cursor shows until it returns; the
            // finally restores the cursor even if discovery throws.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                _devicesInfo = _bluetoothClient.DiscoverDevices();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return DevicesInfo.Length;
        }

        public static bool CreateVirtualCommPort(int DeviceIndex, int portNumber)
        {
            // The endpoint targets the serial-port service of the device at this index in the last
            // discovery result.
            BluetoothEndPoint ep = new BluetoothEndPoint(DevicesInfo[DeviceIndex].DeviceAddress,BluetoothService.SerialPort);
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                DestroyCurrentVirtualPort();
                _currentVirtualPort = BluetoothSerialPort.CreateClient("COM", portNumber, ep);

                // The Modbus driver is closed before its port name is changed further down.
                RegisterManager.ModbusDriver.Close();

                SerialPort serialPort = null;
                string portName = "COM" + portNumber.ToString() + ":";
                // The port is opened and at once closed to check that the new name can be opened;
                // a failure in Open reaches the outer catch, which shows the message and returns
                // false, leaving the driver's port name unchanged.
                try
                {
                    serialPort = new SerialPort(portName);
                    serialPort.Open();
                }
                finally
                {
                    if (serialPort != null)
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
            // The two-second pause runs only after success, since the catch returns before it.
            Thread.Sleep(2000);
            return true;
        }

        public static BluetoothSerialPort CurrentVirtualPort
        {
            get { return _currentVirtualPort; }
        }

        internal static void DestroyCurrentVirtualPort()
        {
            if (_currentVirtualPort != null)
            {
                _currentVirtualPort.Close();
                _currentVirtualPort.Dispose();
                _currentVirtualPort = null;
            }
        }

        internal static int GetOutboundCOMPort()
        {
            return nDefaultOutCOMPort;
        }
    }
}
