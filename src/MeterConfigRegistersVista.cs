/*
 * Subclass of MeterConfigRegisters whose CreateRegisters only runs the base version, so it builds
 * the same fifteen-entry meter configuration table as its parent.
 */
using InTheHand.Net;
using InTheHand.Net.Sockets;
using BriveVan;
using BriveVan.Registers;

namespace BriveVan
{
    public class MeterConfigRegistersVista : BriveVan.Registers.MeterConfigRegisters
    {
        #region Register Indexes

        private enum RegisterIndex
        {
            FlowrateLowLimit,
            FlowrateHighLimit,
        }

        #endregion Register Indexes


        private const int _registerCount = 2;

        protected override void CreateRegisters() 
        {
            base.CreateRegisters();
        }


    }
}
