/*
 * Fills the calibration layout for differential pressure. After the base call sizes the arrays, it
 * puts the variable register in Registers and the command and calibration registers in
 * InternalRegisters.
 */
using System;
using BriveVan.Registers;

namespace BriveVan
{
    public class DpCalibrationRegisters:CalibrationRegisters
    {
        protected override void CreateRegisters()
        {
            // Must run before the assignments below, because it creates the arrays they write
            // into. The variable register repeats SnapshotRegisters' Dp arguments (9095, 4) but is
            // its own object.
            base.CreateRegisters();

            // Variable register
            Registers[(int)RegisterIndex.VariableRegister] =
                new Register(9095, 4, Register.RegisterFormat.None, "Differential pressure", RegisterType.Int32);


            // Internal registers

            //Command register
            InternalRegisters[(int)RegisterIndex.CommandRegister] =
                new Register(2881, 0, Register.RegisterFormat.None, "Differential pressure calibration reset",RegisterType.Int16);
            //Calibration register
            InternalRegisters[(int)RegisterIndex.CalibrationRegister] =
                new Register(4617, 4, Register.RegisterFormat.None, "Differential pressure calibration register", RegisterType.Int32);
        }
    }
}
