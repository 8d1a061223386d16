// Stand-in for the 32feet.NET (InTheHand) Bluetooth stack and its radio; there is no Bluetooth radio here.
// The radio "discovers" the meters that meter stand-ins list in bluetooth-devices.txt in the working
// folder, one line each: address, name, serial line path. A virtual COM port "COMn:" is a link in the
// working folder to the chosen meter's serial line; closing the port removes the link.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace InTheHand.Net
{
    public sealed class BluetoothAddress
    {
        readonly string _text;

        public BluetoothAddress(string text)
        {
            _text = text.ToUpperInvariant();
        }

        public override bool Equals(object obj)
        {
            BluetoothAddress other = obj as BluetoothAddress;
            return other != null && other._text == _text;
        }

        public override int GetHashCode()
        {
            return _text.GetHashCode();
        }

        public override string ToString()
        {
            return _text;
        }
    }

    public class BluetoothEndPoint
    {
        public BluetoothEndPoint(BluetoothAddress address, Guid service)
        {
            Address = address;
            Service = service;
        }

        public BluetoothAddress Address { get; private set; }
        public Guid Service { get; private set; }
    }
}

namespace InTheHand.Net.Bluetooth
{
    public static class BluetoothService
    {
        /// <summary>
        /// The Serial Port Profile service class.
        /// </summary>
        public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
    }
}

namespace InTheHand.Net.Sockets
{
    public class BluetoothDeviceInfo
    {
        internal BluetoothDeviceInfo(BluetoothAddress address, string name, string serialLine)
        {
            DeviceAddress = address;
            DeviceName = name;
            SerialLine = serialLine;
        }

        public BluetoothAddress DeviceAddress { get; private set; }
        public string DeviceName { get; private set; }
        internal string SerialLine { get; private set; }
    }

    public class BluetoothClient
    {
        internal const string DeviceListFile = "bluetooth-devices.txt";

        /// <summary>
        /// The listed devices whose serial line is still there, in the order they were listed.
        /// </summary>
        public BluetoothDeviceInfo[] DiscoverDevices()
        {
            var devices = new List<BluetoothDeviceInfo>();
            if (File.Exists(DeviceListFile))
            {
                foreach (string line in File.ReadAllLines(DeviceListFile))
                {
                    string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 3 && File.Exists(parts[2]))
                        devices.Add(new BluetoothDeviceInfo(new BluetoothAddress(parts[0]), parts[1], parts[2]));
                }
            }
            return devices.ToArray();
        }
    }
}

namespace InTheHand.IO.Ports
{
    using InTheHand.Net;
    using InTheHand.Net.Sockets;

    public class BluetoothSerialPort : IDisposable
    {
        readonly string _link;

        BluetoothSerialPort(string link, int portIndex)
        {
            _link = link;
            PortIndex = portIndex;
        }

        public int PortIndex { get; private set; }

        [DllImport("libc", SetLastError = true)]
        static extern int symlink(string target, string linkPath);

        public static BluetoothSerialPort CreateClient(string portPrefix, int portIndex, BluetoothEndPoint endPoint)
        {
            BluetoothDeviceInfo device = Array.Find(new BluetoothClient().DiscoverDevices(),
                d => d.DeviceAddress.Equals(endPoint.Address));
            if (device == null)
                throw new IOException("No device answers at " + endPoint.Address);

            string link = portPrefix + portIndex + ":";
            File.Delete(link);
            if (symlink(device.SerialLine, link) != 0)
                throw new IOException("Cannot create " + link + " (error " + Marshal.GetLastWin32Error() + ")");
            return new BluetoothSerialPort(link, portIndex);
        }

        public void Close()
        {
            File.Delete(_link);
        }

        public void Dispose()
        {
            Close();
        }
    }
}
