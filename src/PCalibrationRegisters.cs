/*
 * Sets up the pressure calibration layout in the same three slots as the differential pressure
 * version, with different Register arguments.
 */
using System;
using BriveVan.Registers;

namespace BriveVan
{
    public class PCalibrationRegisters:CalibrationRegisters
    {
        protected override void CreateRegisters()
        {
            // Creates the one-slot Registers and two-slot InternalRegisters arrays. Without it,
            // the indexed writes below would hit null arrays and throw.
            base.CreateRegisters();

            // Variable register
            Registers[(int)RegisterIndex.VariableRegister] =
                new Register(9099, 2, Register.RegisterFormat.None, "Pressure", RegisterType.Int32);


            // Internal registers

            //Command register
            InternalRegisters[(int)RegisterIndex.CommandRegister] =
                new Register(2882, 0, Register.RegisterFormat.None, "Pressure calibration reset",RegisterType.Int16);
            //Calibration register
            InternalRegisters[(int)RegisterIndex.CalibrationRegister] =
                new Register(4619, 2, Register.RegisterFormat.None, "Pressure calibration register", RegisterType.Int32);
        }
    }
}
