/*
 * Sets up the temperature calibration layout: the variable register in Registers, then the command
 * and calibration registers in InternalRegisters.
 */
using System;
using BriveVan.Registers;

namespace BriveVan
{
    public class TCalibrationRegisters:CalibrationRegisters
    {
        protected override void CreateRegisters()
        {
            // Creates the arrays before they are filled. The variable register below reuses the
            // arguments of SnapshotRegisters' T entry (9097, 2) but is its own Register object.
            base.CreateRegisters();

            // Variable register
            Registers[(int)RegisterIndex.VariableRegister] =
                new Register(9097, 2, Register.RegisterFormat.None, "Temperature", RegisterType.Int32);


            // Internal registers

            //Command register
            InternalRegisters[(int)RegisterIndex.CommandRegister] =
                new Register(2883, 0, Register.RegisterFormat.None, "Pressure calibration reset",RegisterType.Int16);
            //Calibration register
            InternalRegisters[(int)RegisterIndex.CalibrationRegister] =
                new Register(4621, 2, Register.RegisterFormat.None, "Temperature calibration register", RegisterType.Int32);
        }
    }
}
