/*
 * Describes the custom storage setup as seven Int16 registers at consecutive addresses 2663 to
 * 2669. The first gives how many variables are stored, the next four give which variables, and the
 * last two give the storage mode and sampling interval. CreateRegisters builds the array in
 * RegisterIndex order, and each property reads or replaces one slot.
 */
using System;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using BriveVan;
using BriveVan.Registers;


namespace BriveVan
{
    public class CustomStorageConfigRegisters : BaseRegisters
    {
        #region Register Indexes

        /// <summary>
        /// Ordinals are both array slots and address offsets from 2663; for example,
        /// SamplingInterval is ordinal 6 at address 2669.
        /// </summary>
        private enum RegisterIndex
        {
            VariableNumber,
            Variable1Selection,
            Variable2Selection,
            Variable3Selection,
            Variable4Selection,
            StorageMode,
            SamplingInterval,
        }

        #endregion Register Indexes


        /// <summary>
        /// Must match the seven RegisterIndex members, or the last assignments in CreateRegisters
        /// go out of range.
        /// </summary>
        private const int _registerCount = 7;

        /// <summary>
        /// Rebuilds the array from scratch on every call, discarding Register objects set through
        /// the properties.
        /// </summary>
        protected override void CreateRegisters()
        {
            Registers = new Register[_registerCount];

            // Int16 entries step by one address, unlike the Int32 tables, which step by two. Every
            // entry passes 0 as its second argument.
            Registers[(Int32)RegisterIndex.VariableNumber] =
                new Register(2663, 0, Register.RegisterFormat.None, "Number of variables (1 to 4)", RegisterType.Int16);
            Registers[(Int32)RegisterIndex.Variable1Selection] =
                new Register(2664, 0, Register.RegisterFormat.None, "Variable 1 selection", RegisterType.Int16);
            Registers[(Int32)RegisterIndex.Variable2Selection] =
                new Register(2665, 0, Register.RegisterFormat.None, "Variable 2 selection", RegisterType.Int16);
            Registers[(Int32)RegisterIndex.Variable3Selection] =
                new Register(2666, 0, Register.RegisterFormat.None, "Variable 3 selection", RegisterType.Int16);
            Registers[(Int32)RegisterIndex.Variable4Selection] =
                new Register(2667, 0, Register.RegisterFormat.None, "Variable 4 selection", RegisterType.Int16);

            Registers[(Int32)RegisterIndex.StorageMode] =
                new Register(2668, 0, Register.RegisterFormat.None, "Storage mode", RegisterType.Int16);
            // The 1 to 60 minute range, like the 1 to 4 range above, exists only in the label
            // text; nothing in this class checks the values.
            Registers[(Int32)RegisterIndex.SamplingInterval] =
                new Register(2669, 0, Register.RegisterFormat.None, "Sampling Interval (1 to 60 Min)", RegisterType.Int16);
        }


        #region Public Properties

        
        public Register VariableNumber
        {
            get { return Registers[(Int32)RegisterIndex.VariableNumber]; }
            set { Registers[(Int32)RegisterIndex.VariableNumber] = value; }


        }

        public Register Variable1Selection
        {
            get { return Registers[(Int32)RegisterIndex.Variable1Selection]; }
            set { Registers[(Int32)RegisterIndex.Variable1Selection] = value; }


        }


        public Register Variable2Selection
        {
            get { return Registers[(Int32)RegisterIndex.Variable2Selection]; }
            set { Registers[(Int32)RegisterIndex.Variable2Selection] = value; }


        }


        public Register Variable3Selection
        {
            get { return Registers[(Int32)RegisterIndex.Variable3Selection]; }
            set { Registers[(Int32)RegisterIndex.Variable3Selection] = value; }


        }


        public Register Variable4Selection
        {
            get { return Registers[(Int32)RegisterIndex.Variable4Selection]; }
            set { Registers[(Int32)RegisterIndex.Variable4Selection] = value; }


        }

        
        /// <summary>
        /// Slot 5, address 2668; the setter swaps the whole Register object.
        /// </summary>
        public Register StorageMode 
        {
            get { return Registers[(Int32)RegisterIndex.StorageMode]; }
            set { Registers[(Int32)RegisterIndex.StorageMode] = value; }
        
        
        }
        

        public Register SamplingInterval
        {
            get { return Registers[(Int32)RegisterIndex.SamplingInterval]; }
            set { Registers[(Int32)RegisterIndex.SamplingInterval] = value; }


        }
        
        
        #endregion Public Properties
        

        
    }
}
