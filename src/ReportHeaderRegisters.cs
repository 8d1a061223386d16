/*
 * Lists eleven report header registers covering date, time, company and location text, meter
 * identity, contract hour, pipe and orifice sizes, DP cut off, specific gravity and heating value.
 * CreateRegisters fills the inherited array in RegisterIndex order, with addresses spread across
 * several ranges. The class defines no named properties, so these entries are reached only through
 * the inherited Registers member, by position.
 */
using System;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using BriveVan;
using BriveVan.Registers;

namespace BriveVan
{
    public class ReportHeaderRegisters : BaseRegisters
    {
        #region Register Indexes

        /// <summary>
        /// Ordinals give the slot positions callers must use to reach each entry, since no
        /// properties wrap them.
        /// </summary>
        private enum RegisterIndex
        {
            Date,
            Time,
            CompanyName,
            MeterLocation,
            MeterId,
            ContractHour,
            PipeId,
            OrificeId,
            DpCutOff,
            SpecificGravity,
            HeatingValue,
        }

        #endregion Register Indexes


        /// <summary>
        /// Must match the eleven RegisterIndex members.
        /// </summary>
        private const int _registerCount = 11;

        
        protected override void CreateRegisters() 
        {
            Registers = new Register[_registerCount];

            // Date and Time sit two addresses apart (9091, 9093) and are the only entries here
            // with a non-None format.
            Registers[(Int32)RegisterIndex.Date] = 
                new Register(9091, 0, Register.RegisterFormat.DateUsSplit3, "Date", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Time] = 
                new Register(9093, 0, Register.RegisterFormat.TimeSplit3, "Time", RegisterType.Int32);
            // Company name passes 10 as its extra argument, and the next field starts exactly 10
            // addresses later (2021 + 10 = 2031).
            Registers[(Int32)RegisterIndex.CompanyName] = 
                new Register(2021, 0, Register.RegisterFormat.None, "Company name", RegisterType.CharArray, 10);
            Registers[(Int32)RegisterIndex.MeterLocation] = 
                new Register(2031, 0, Register.RegisterFormat.None, "Meter location", RegisterType.CharArray, 10);
            // Uses address 9077, unlike the Meter Id at 2631 in MeterConfigRegisters.
            Registers[(Int32)RegisterIndex.MeterId] = 
                new Register(9077, 0, Register.RegisterFormat.None, "Meter Id", RegisterType.CharArray, 4);
            // The only Int16 entry in this table, yet it also carries a trailing argument of 4.
            Registers[(Int32)RegisterIndex.ContractHour] = 
                new Register(2583, 0, Register.RegisterFormat.None, "Contract hour", RegisterType.Int16, 4);
            Registers[(Int32)RegisterIndex.PipeId] = 
                new Register(9081, 5, Register.RegisterFormat.None, "Pipe Id", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.OrificeId] = 
                new Register(9083, 5, Register.RegisterFormat.None, "Orifice Id", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.DpCutOff] = 
                new Register(4395, 4, Register.RegisterFormat.None, "Dp cut off", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.SpecificGravity] = 
                new Register(9105, 6, Register.RegisterFormat.None, "Specific gravity", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.HeatingValue] = 
                new Register(9065, 3, Register.RegisterFormat.None, "Heating value", RegisterType.Int32);
        }
    }
}
