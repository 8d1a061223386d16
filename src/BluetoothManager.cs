/*
 * Routes Bluetooth calls to one of two stack wrappers, chosen once by CreateBluetoothObject, which
 * tries the InTheHand wrapper first and falls back to the Broadcom wrapper on any exception. Every
 * other method branches on nActiveStackProtocol and forwards to the matching wrapper, so
 * CreateBluetoothObject should run first; until then the field's default of zero already selects
 * the InTheHand branch.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using InTheHand.IO.Ports;


namespace BriveVan
{
    public sealed class BluetoothManager
    {
        /// <summary>
        /// GetOutboundCOMPort returns this only when nActiveStackProtocol matches neither stack,
        /// which is possible because the field is public and writable.
        /// </summary>
        public static int nDefaultOutCOMPort = 8;

        /// <summary>
        /// Holds a protocols value cast to int; zero, the default, is INTHEHAND_STACK.
        /// </summary>
        public static int nActiveStackProtocol;
        private enum protocols
        {
            INTHEHAND_STACK,
            BROADCOM_STACK
        }

        /// <summary>
        /// Device count from the most recent DiscoverDevices call; it stays zero until discovery
        /// runs.
        /// </summary>
        public static int Length;

        public static void CreateBluetoothObject()
        {
            try
            {
                // If this throws, the assignment below is skipped and the catch switches to
                // Broadcom; an exception from the Broadcom creation is not caught here.
                BluetoothManagerIN.CreateInTheHandObject();
                nActiveStackProtocol = (int)protocols.INTHEHAND_STACK;
            }
            catch (Exception)
            {
                BlutoothManagerBroadcom.CreateBroadcomObject();
                nActiveStackProtocol = (int)protocols.BROADCOM_STACK;
            }
        }

        public static void DiscoverDevices()
        {
            if (nActiveStackProtocol == (int)protocols.INTHEHAND_STACK)
            {
                Length = BluetoothManagerIN.DiscoverDevices();
                return;
            }
            if (nActiveStackProtocol == (int)protocols.BROADCOM_STACK)
                Length = BlutoothManagerBroadcom.DiscoverDevices();
        }

        public static int GetOutboundCOMPort()
        {
            if (nActiveStackProtocol == (int)protocols.INTHEHAND_STACK)
            {
                return BluetoothManagerIN.GetOutboundCOMPort();
            }
            if (nActiveStackProtocol == (int)protocols.BROADCOM_STACK)
            {
                return  BlutoothManagerBroadcom.GetOutboundCOMPort();
            }

            return nDefaultOutCOMPort;
        }

        public static bool CreateVirtualCommPort(int DeviceIndex, int portNumber)
        {
            if (nActiveStackProtocol == (int)protocols.INTHEHAND_STACK)
            {
                return BluetoothManagerIN.CreateVirtualCommPort(DeviceIndex, portNumber);
            }
            // The && short-circuits, so the Broadcom wrapper is called only when it is the active
            // stack; any other value yields false.
            return ((nActiveStackProtocol == (int)protocols.BROADCOM_STACK) &&
                    (BlutoothManagerBroadcom.CreateVirtualCommPort(DeviceIndex, portNumber)));
        }

        public static BluetoothSerialPort GetCurrentVirtualPort()
        {
            if (nActiveStackProtocol == (int)protocols.INTHEHAND_STACK)
            {
                return BluetoothManagerIN.CurrentVirtualPort;
            }
            // The Broadcom path exposes no BluetoothSerialPort, so callers get null there.
            return null;
        }

        internal static void DestroyCurrentVirtualPort()
        {
            if (nActiveStackProtocol == (int)protocols.INTHEHAND_STACK)
            {
                BluetoothManagerIN.DestroyCurrentVirtualPort();
                return;
            }
            if (nActiveStackProtocol == (int)protocols.BROADCOM_STACK)
                BlutoothManagerBroadcom.DestroyCurrentVirtualPort();
        }

        public static string GetDeviceName(int nIndex)
        {
            if (nActiveStackProtocol == (int)protocols.INTHEHAND_STACK)
            {
                return BluetoothManagerIN.DevicesInfo[nIndex].DeviceName;
            }
            if (nActiveStackProtocol == (int)protocols.BROADCOM_STACK)
            {
                return BlutoothManagerBroadcom.GetDeviceName(nIndex);
            }
            return null;
        }

        /// <summary>
        /// Only the Broadcom wrapper is torn down here; under InTheHand this does nothing.
        /// </summary>
        public static void DestroyCommunicationObject()
        {
            if (nActiveStackProtocol == (int)protocols.BROADCOM_STACK)
                BlutoothManagerBroadcom.DestroyBroadcomObject();
        }
    }
}
