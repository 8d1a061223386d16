/*
 * Groups 21 Register entries for one meter reading: date and time, pipe and orifice values,
 * specific gravity and density, the Dp, P and T entries, and gross, net, mass and energy flow as
 * hourly rates, daily totals and cumulative totals. CreateRegisters allocates _registerCount slots
 * and fills each at its RegisterIndex position, and each public property reads or replaces that
 * slot. Every entry is Int32. The Dp, P and T entries repeat the arguments of the matching
 * calibration classes' variable registers.
 */
using System;
using BriveVan.Registers;

namespace BriveVan
{
    public class SnapshotRegisters:BaseRegisters
    {
        /// <summary>
        /// Must match the 21 RegisterIndex members, 0 to FlowEnergyCumulativeTotal = 20. The
        /// trailing comma after the last member adds no member.
        /// </summary>
        private const int _registerCount = 21;

        /// <summary>
        /// Array order is not first-argument order. SpecificGravity at 4 uses 9105 and Density at 5
        /// uses 9101, while Dp, P and T at 6 to 8 use 9095, 9099 and 9097.
        /// </summary>
        private enum RegisterIndex
        {
            Date = 0,
            Time = 1,
            PipeId = 2,
            OrificeId = 3,
            SpecificGravity = 4,
            Density = 5,
            Dp = 6,
            P = 7,
            T = 8,
            FlowGrossHour = 9,
            FlowNetHour = 10,
            FlowMassHour = 11,
            FlowEnergyHour = 12,
            FlowGrossDailyTotal = 13,
            FlowNetDailyTotal = 14,
            FlowMassDailyTotal = 15,
            FlowEnergyDailyTotal = 16,
            FlowGrossCumulativeTotal = 17,
            FlowNetCumulativeTotal = 18,
            FlowMassCumulativeTotal = 19,
            FlowEnergyCumulativeTotal = 20,
        }
        
        protected override void  CreateRegisters()
        {
            // Replaces the whole array, so Register objects stored earlier through the setters are
            // dropped from Registers.
            Registers = new Register[_registerCount];

            // Date and Time are the only entries with a split format, DateUsSplit3 and TimeSplit3,
            // and both have second argument 0.
            Registers[(int)RegisterIndex.Date] =
               new Register(9091, 0, Register.RegisterFormat.DateUsSplit3, "Date", RegisterType.Int32);
            Registers[(int)RegisterIndex.Time] =
                new Register(9093, 0, Register.RegisterFormat.TimeSplit3, "Time", RegisterType.Int32);

            // PipeId, OrificeId and Density carry second argument 5. Specific gravity carries 6,
            // the highest in this class.
            Registers[(int)RegisterIndex.PipeId] =
                new Register(9081, 5, Register.RegisterFormat.None, "Pipe Id", RegisterType.Int32);
            Registers[(int)RegisterIndex.OrificeId] =
                new Register(9083, 5, Register.RegisterFormat.None, "Orifice Id", RegisterType.Int32);
            Registers[(int)RegisterIndex.SpecificGravity] =
                new Register(9105, 6, Register.RegisterFormat.None, "Specific gravity", RegisterType.Int32);
            Registers[(int)RegisterIndex.Density] =
                new Register(9101, 5, Register.RegisterFormat.None, "Density", RegisterType.Int32);
            // Dp, P and T use the same arguments as the variable registers of
            // DpCalibrationRegisters (9095, 4), PCalibrationRegisters (9099, 2) and
            // TCalibrationRegisters (9097, 2). Each class constructs its own Register instance
            // from them.
            Registers[(int)RegisterIndex.Dp] =
                new Register(9095, 4, Register.RegisterFormat.None, "Differential pressure", RegisterType.Int32);
            Registers[(int)RegisterIndex.P] =
                new Register(9099, 2, Register.RegisterFormat.None, "Pressure", RegisterType.Int32);
            Registers[(int)RegisterIndex.T] =
                new Register(9097, 2, Register.RegisterFormat.None, "Temperature", RegisterType.Int32);           

            // The hourly rates use 9067 to 9073 with second argument 2, in gross, net, mass and
            // energy order, two apart.
            Registers[(int)RegisterIndex.FlowGrossHour] =
                new Register(9067, 2, Register.RegisterFormat.None, "Meter gross flow rate", RegisterType.Int32);
            Registers[(int)RegisterIndex.FlowNetHour] =
                new Register(9069, 2, Register.RegisterFormat.None, "Meter net flow rate", RegisterType.Int32);
            Registers[(int)RegisterIndex.FlowMassHour] =
                new Register(9071, 2, Register.RegisterFormat.None, "Meter mass flow rate", RegisterType.Int32);
            Registers[(int)RegisterIndex.FlowEnergyHour] =
                new Register(9073, 2, Register.RegisterFormat.None, "Meter energy flow rate", RegisterType.Int32);
            // The daily totals, 9007 to 9013, keep the same gross, net, mass and energy order but
            // use second argument 1.
            Registers[(int)RegisterIndex.FlowGrossDailyTotal] =
                new Register(9007, 1, Register.RegisterFormat.None, "Meter daily gross total", RegisterType.Int32);
            Registers[(int)RegisterIndex.FlowNetDailyTotal] =
                new Register(9009, 1, Register.RegisterFormat.None, "Meter daily net total", RegisterType.Int32);
            Registers[(int)RegisterIndex.FlowMassDailyTotal] =
                new Register(9011, 1, Register.RegisterFormat.None, "Meter daily mass total", RegisterType.Int32);
            Registers[(int)RegisterIndex.FlowEnergyDailyTotal] =
                new Register(9013, 1, Register.RegisterFormat.None, "Meter daily energy total", RegisterType.Int32);
            // The cumulative totals continue straight on from the daily ones at 9015 and use
            // second argument 0.
            Registers[(int)RegisterIndex.FlowGrossCumulativeTotal] =
                new Register(9015, 0, Register.RegisterFormat.None, "Meter cumulative gross total", RegisterType.Int32);
            Registers[(int)RegisterIndex.FlowNetCumulativeTotal] =
                new Register(9017, 0, Register.RegisterFormat.None, "Meter cumulative net total", RegisterType.Int32);
            Registers[(int)RegisterIndex.FlowMassCumulativeTotal] =
                new Register(9019, 0, Register.RegisterFormat.None, "Meter cumulative mass total", RegisterType.Int32);
            Registers[(int)RegisterIndex.FlowEnergyCumulativeTotal] =
                new Register(9021, 0, Register.RegisterFormat.None, "Meter cumulative energy total", RegisterType.Int32);
        }

        //
        // Snapshot of the meter variables used to make flow calculation
        //

        public Register Date { get { return Registers[(int)RegisterIndex.Date]; } set { Registers[(int)RegisterIndex.Date] = value; } }
        /// <summary>
        /// Every accessor indexes the same array by its enum member. A Register passed to a setter
        /// is what later reads, and anything walking Registers, will get.
        /// </summary>
        public Register Time { get { return Registers[(int)RegisterIndex.Time]; } set { Registers[(int)RegisterIndex.Time] = value; } }

        public Register PipeId { get { return Registers[(int)RegisterIndex.PipeId]; } set { Registers[(int)RegisterIndex.PipeId] = value; } }
        public Register OrificeId { get { return Registers[(int)RegisterIndex.OrificeId]; } set { Registers[(int)RegisterIndex.OrificeId] = value; } }
        public Register SpecificGravity { get { return Registers[(int)RegisterIndex.SpecificGravity]; } set { Registers[(int)RegisterIndex.SpecificGravity] = value; }}
        public Register Density { get { return Registers[(int)RegisterIndex.Density]; } set { Registers[(int)RegisterIndex.Density] = value; } }
        /// <summary>
        /// Dp, P and T are read here from slots 6 to 8, and in the calibration classes from their
        /// own Registers[0].
        /// </summary>
        public Register Dp { get { return Registers[(int)RegisterIndex.Dp]; } set { Registers[(int)RegisterIndex.Dp] = value; } }
        public Register P { get { return Registers[(int)RegisterIndex.P]; } set { Registers[(int)RegisterIndex.P] = value; } }
        public Register T { get { return Registers[(int)RegisterIndex.T]; } set { Registers[(int)RegisterIndex.T] = value; } }

        public Register FlowGrossHour { get { return Registers[(int)RegisterIndex.FlowGrossHour]; } set { Registers[(int)RegisterIndex.FlowGrossHour] = value; } }
        public Register FlowNetHour { get { return Registers[(int)RegisterIndex.FlowNetHour]; } set { Registers[(int)RegisterIndex.FlowNetHour] = value; } }
        public Register FlowMassHour { get { return Registers[(int)RegisterIndex.FlowMassHour]; } set { Registers[(int)RegisterIndex.FlowMassHour] = value; } }
        public Register FlowEnergyHour { get { return Registers[(int)RegisterIndex.FlowEnergyHour]; } set { Registers[(int)RegisterIndex.FlowEnergyHour] = value; } }
        /// <summary>
        /// FlowGrossDailyTotal at 13 begins the daily group of four, which follows the hourly group
        /// at 9 to 12.
        /// </summary>
        public Register FlowGrossDailyTotal { get { return Registers[(int)RegisterIndex.FlowGrossDailyTotal]; } set { Registers[(int)RegisterIndex.FlowGrossDailyTotal] = value; } }
        public Register FlowNetDailyTotal { get { return Registers[(int)RegisterIndex.FlowNetDailyTotal]; } set { Registers[(int)RegisterIndex.FlowNetDailyTotal] = value; } }
        public Register FlowMassDailyTotal { get { return Registers[(int)RegisterIndex.FlowMassDailyTotal]; } set { Registers[(int)RegisterIndex.FlowMassDailyTotal] = value; } }
        public Register FlowEnergyDailyTotal { get { return Registers[(int)RegisterIndex.FlowEnergyDailyTotal]; } set { Registers[(int)RegisterIndex.FlowEnergyDailyTotal] = value; } }
        public Register FlowGrossCumulativeTotal { get { return Registers[(int)RegisterIndex.FlowGrossCumulativeTotal]; } set { Registers[(int)RegisterIndex.FlowGrossCumulativeTotal] = value; } }
        public Register FlowNetCumulativeTotal { get { return Registers[(int)RegisterIndex.FlowNetCumulativeTotal]; } set { Registers[(int)RegisterIndex.FlowNetCumulativeTotal] = value; } }
        public Register FlowMassCumulativeTotal { get { return Registers[(int)RegisterIndex.FlowMassCumulativeTotal]; } set { Registers[(int)RegisterIndex.FlowMassCumulativeTotal] = value; } }
        /// <summary>
        /// Last slot, 20 = _registerCount - 1. A new entry needs an enum member, a count of 22 and
        /// an assignment in CreateRegisters.
        /// </summary>
        public Register FlowEnergyCumulativeTotal { get { return Registers[(int)RegisterIndex.FlowEnergyCumulativeTotal]; } set { Registers[(int)RegisterIndex.FlowEnergyCumulativeTotal] = value; } }
    }
}
