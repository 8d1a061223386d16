/*
 * Extends the snapshot register table with six auxiliary meter registers appended after those
 * built by SnapshotRegisters. CreateRegisters first lets the base build its array, then records
 * its length in _startIndex. It allocates a larger array, copies the base entries to the front,
 * and writes the six new entries after them. Each property adds _startIndex to its RegisterIndex
 * ordinal, so these properties point at the appended entries only after CreateRegisters has run.
 */
using System;
using System.Collections.Generic;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using BriveVan;
using BriveVan.Registers;

namespace BriveVan
{
    /// <summary>
    /// Derives from SnapshotRegisters and keeps every base entry at its original position.
    /// </summary>
    public class SnapshotEplusRegisters : SnapshotRegisters
    {
        #region Register Indexes

        /// <summary>
        /// Ordinals are offsets from _startIndex, not absolute slots.
        /// </summary>
        private enum RegisterIndex
        {
            GrossTurbine1,
            DailyTurbine1,
            CumulativeTurbine1,

            GrossTurbine2, 
            DailyTurbine2,
            CumulativeTurbine2,
        }

        #endregion Register Indexes

        /// <summary>
        /// Number of appended entries; it must equal the six RegisterIndex members.
        /// </summary>
        private const int _registerCount = 6;

        /// <summary>
        /// Length of the base array, and therefore the first appended slot. It is 0 until
        /// CreateRegisters runs, so a property read before then would hit slot 0..5 of whatever
        /// array exists.
        /// </summary>
        private int _startIndex;

        protected override void CreateRegisters() 
        {
            // Must run first, because the base call replaces Registers and its length fixes
            // _startIndex.
            base.CreateRegisters();

            Register[] eplusRegisters = Registers;
            _startIndex = eplusRegisters.Length;
            // Example: if the base builds 30 entries, the new array has 36, GrossTurbine1 lands at
            // 30 and CumulativeTurbine2 at 35.
            Registers = new Register[_startIndex + _registerCount];

            // Copies the base Register references into slots 0..n-1 so the base entries stay where
            // they were.
            eplusRegisters.CopyTo(Registers, 0);

            // Meter 1 block at 9115, 9117 and 9119, two addresses apart, with second arguments 2,
            // 1 and 0 for rate, daily and cumulative.
            Registers[(Int32)RegisterIndex.GrossTurbine1 + _startIndex] =
                new Register(9115, 2, Register.RegisterFormat.None, "Auxiliary meter#1 gross flow rate", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.DailyTurbine1 + _startIndex] =
                new Register(9117, 1, Register.RegisterFormat.None, "Auxiliary meter#1 gross daily total", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.CumulativeTurbine1 + _startIndex] =
                new Register(9119, 0, Register.RegisterFormat.None, "Auxiliary meter#1 gross cumulative total", RegisterType.Int32);

            // Meter 2 repeats the same layout 64 addresses higher (9179 = 9115 + 64).
            Registers[(Int32)RegisterIndex.GrossTurbine2 + _startIndex] =
                new Register(9179, 2, Register.RegisterFormat.None, "Auxiliary meter#2 gross flow rate", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.DailyTurbine2 + _startIndex] =
                new Register(9181, 1, Register.RegisterFormat.None, "Auxiliary meter#2 gross daily total", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.CumulativeTurbine2 + _startIndex] =
                new Register(9183, 0, Register.RegisterFormat.None, "Auxiliary meter#2 gross cumulative total", RegisterType.Int32);
        }


        #region Public Properties

        
        /// <summary>
        /// Each getter and setter offsets by _startIndex; the setter replaces the appended Register
        /// object, not its value.
        /// </summary>
        public Register GrossTurbine1
        {
            get { return Registers[(Int32)RegisterIndex.GrossTurbine1 + _startIndex]; }
            set { Registers[(Int32)RegisterIndex.GrossTurbine1 + _startIndex] = value; }


        }
        

        public Register DailyTurbine1
        {
            get { return Registers[(Int32)RegisterIndex.DailyTurbine1 + _startIndex]; }
            set { Registers[(Int32)RegisterIndex.DailyTurbine1 + _startIndex] = value; }


        }
        

        public Register CumulativeTurbine1
        {
            get { return Registers[(Int32)RegisterIndex.CumulativeTurbine1 + _startIndex]; }
            set { Registers[(Int32)RegisterIndex.CumulativeTurbine1 + _startIndex] = value; }


        }
        

        public Register GrossTurbine2
        {
            get { return Registers[(Int32)RegisterIndex.GrossTurbine2 + _startIndex]; }
            set { Registers[(Int32)RegisterIndex.GrossTurbine2 + _startIndex] = value; }


        }
        

        public Register DailyTurbine2
        {
            get { return Registers[(Int32)RegisterIndex.DailyTurbine2 + _startIndex]; }
            set { Registers[(Int32)RegisterIndex.DailyTurbine2 + _startIndex] = value; }


        }
        

        public Register CumulativeTurbine2
        {
            get { return Registers[(Int32)RegisterIndex.CumulativeTurbine2 + _startIndex]; }
            set { Registers[(Int32)RegisterIndex.CumulativeTurbine2 + _startIndex] = value; }


        }
        
        
        #endregion Public Properties


       
    }
}
