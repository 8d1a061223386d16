/*
 * Groups one calibrated quantity as three Register slots: the variable register in the inherited
 * Registers array, and the command and calibration registers in a separate InternalRegisters
 * array. CreateRegisters only sizes both arrays and leaves every slot null, so a subclass calls it
 * first and then fills each slot.
 */
using BriveVan.Registers;

namespace BriveVan
{
    public class CalibrationRegisters:BaseRegisters
    {
        private Register[] _internalRegisters;

        protected Register[] InternalRegisters
        {
            get { return _internalRegisters; }
            set { _internalRegisters = value; }
        }

        protected enum RegisterIndex
        {
            CommandRegister = 0,

            /// <summary>
            /// Sharing value 0 with CommandRegister causes no clash, because this member indexes
            /// Registers while CommandRegister indexes InternalRegisters.
            /// </summary>
            VariableRegister = 0,
            CalibrationRegister = 1
        }

        protected override void CreateRegisters()
        {
            Registers = new Register[1];
            InternalRegisters = new Register[2];
        }

        public Register CommandRegister { get { return InternalRegisters[(int)RegisterIndex.CommandRegister]; } set { InternalRegisters[(int)RegisterIndex.CommandRegister] = value; } }
        public Register VariableRegister { get { return Registers[(int)RegisterIndex.VariableRegister]; } set { Registers[(int)RegisterIndex.VariableRegister] = value; } }
        public Register CalibrationRegister { get { return InternalRegisters[(int)RegisterIndex.CalibrationRegister]; } set { InternalRegisters[(int)RegisterIndex.CalibrationRegister] = value; } }
    }
}
