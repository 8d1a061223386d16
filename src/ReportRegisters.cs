/*
 * Five fixed register layouts for report records (alarm, audit, hourly, daily totals and
 * calibration). Each is a BaseRegisters subclass whose CreateRegisters builds its array at fixed
 * addresses. Each class pairs a private RegisterIndex enum with a _registerCount constant: the
 * enum value is the array slot and the constant sizes the array, so the two must stay equal. Typed
 * properties read and replace slots by enum index, so a replaced register is what Items and
 * GetRegister see afterwards. Every entry is typed Int32, and within a group consecutive entries
 * sit two addresses apart.
 */
using System;

namespace BriveVan
{
    /// <summary>
    /// Three-entry alarm record starting at address 4001, which Factory selects for
    /// RegisterViewType.AlarmReport.
    /// </summary>
    public class AlarmReportRegisters : Registers.BaseRegisters
    {
        /// <summary>
        /// Must equal the RegisterIndex member count. A smaller value makes CreateRegisters throw
        /// IndexOutOfRangeException, and a larger one leaves trailing null slots that GetRegister
        /// would then dereference.
        /// </summary>
        private const int _registerCount = 3;

        /// <summary>
        /// Member order is the slot order in the array and in Items. Reordering members moves
        /// entries within the array without changing their addresses.
        /// </summary>
        private enum RegisterIndex
        {
            Date,
            Time,
            Alarm
        }

        protected override void CreateRegisters()
        {
            Registers = new Registers.Register[_registerCount];
            // Date sits at 4001 in DateUsSplit3 format, Time follows at 4003 in TimeSplit3, and
            // Alarm at 4005 has no format.
            Registers[(int)RegisterIndex.Date] = new Registers.Register(4001, 0, BriveVan.Registers.Register.RegisterFormat.DateUsSplit3, "Date"
                , BriveVan.Registers.RegisterType.Int32);
            Registers[(int)RegisterIndex.Time] = new Registers.Register(4001 + 2, 0, BriveVan.Registers.Register.RegisterFormat.TimeSplit3, "Time"
                , BriveVan.Registers.RegisterType.Int32);
            Registers[(int)RegisterIndex.Alarm] = new Registers.Register(4001 + 4, 0, BriveVan.Registers.Register.RegisterFormat.None, "Alarm", BriveVan.Registers.RegisterType.Int32);
        }

        /// <summary>
        /// Setters replace the register object in the slot rather than its value, so a clone made
        /// earlier keeps the old register.
        /// </summary>
        public Registers.Register Date { get { return Registers[(int)RegisterIndex.Date]; } set { Registers[(int)RegisterIndex.Date] = value; } }
        public Registers.Register Time { get { return Registers[(int)RegisterIndex.Time]; } set { Registers[(int)RegisterIndex.Time] = value; } }
        public Registers.Register Alarm { get { return Registers[(int)RegisterIndex.Alarm]; } set { Registers[(int)RegisterIndex.Alarm] = value; } }
    }

    /// <summary>
    /// Five-entry audit record at addresses 8101 through 8109, which Factory selects for
    /// RegisterViewType.AuditReport.
    /// </summary>
    public class AuditReportRegisters : Registers.BaseRegisters
    {
        /// <summary>
        /// Kept equal to the five RegisterIndex members below.
        /// </summary>
        private const int _registerCount = 5;

        private enum RegisterIndex
        {
            Date,
            Time,
            OldValue,
            NewValue,
            AuditCode
        }

        protected override void CreateRegisters()
        {
            Registers = new Registers.Register[_registerCount];
            // Offsets run from 0 to 8 in steps of two: Date 8101, Time 8103, Old value 8105, New
            // value 8107, Audit code 8109.
            const int baseAddress = 8101; 
            Registers[(int)RegisterIndex.Date] = new Registers.Register(baseAddress + 0, 0, BriveVan.Registers.Register.RegisterFormat.DateUsSplit3, "Date"
                , BriveVan.Registers.RegisterType.Int32);
            Registers[(int)RegisterIndex.Time] = new Registers.Register(baseAddress + 2, 0, BriveVan.Registers.Register.RegisterFormat.TimeSplit3, "Time"
                , BriveVan.Registers.RegisterType.Int32);
            Registers[(int)RegisterIndex.OldValue] = new Registers.Register(baseAddress + 4, 0, BriveVan.Registers.Register.RegisterFormat.None, "Old value", BriveVan.Registers.RegisterType.Int32);
            Registers[(int)RegisterIndex.NewValue] = new Registers.Register(baseAddress + 6, 0, BriveVan.Registers.Register.RegisterFormat.None, "New value", BriveVan.Registers.RegisterType.Int32);
            Registers[(int)RegisterIndex.AuditCode] = new Registers.Register(baseAddress + 8, 0, BriveVan.Registers.Register.RegisterFormat.None, "Audit code", BriveVan.Registers.RegisterType.Int32);
        }

        /// <summary>
        /// Each property reads or replaces the slot named by the matching RegisterIndex member.
        /// </summary>
        public Registers.Register Date { get { return Registers[(int)RegisterIndex.Date]; } set { Registers[(int)RegisterIndex.Date] = value; } }
        public Registers.Register Time { get { return Registers[(int)RegisterIndex.Time]; } set { Registers[(int)RegisterIndex.Time] = value; } }
        public Registers.Register OldValue { get { return Registers[(int)RegisterIndex.OldValue]; } set { Registers[(int)RegisterIndex.OldValue] = value; } }
        public Registers.Register NewValue { get { return Registers[(int)RegisterIndex.NewValue]; } set { Registers[(int)RegisterIndex.NewValue] = value; } }
        public Registers.Register AuditCode { get { return Registers[(int)RegisterIndex.AuditCode]; } set { Registers[(int)RegisterIndex.AuditCode] = value; } }
    }

    /// <summary>
    /// Twelve-entry hourly record from 8001 to 8023, which Factory selects for
    /// RegisterViewType.HourlyReport.
    /// </summary>
    public class HourlyReportRegisters : Registers.BaseRegisters
    {
        /// <summary>
        /// Twelve slots for the twelve RegisterIndex members, the last being MeterAverageSg.
        /// </summary>
        private const int _registerCount = 12;

        private enum RegisterIndex
        {
            Date,
            Hour,
            MeterHourlyDurationFlow,
            MeterGrossTotal,
            MeterNetTotal,
            MeterMassTotal,
            MeterEnergyTotal,
            MeterAverageTemperature,
            MeterAveragePressure,
            MeterAverageDp,
            MeterAverageDpExt,
            MeterAverageSg,
        }

        protected override void CreateRegisters()
        {
            Registers = new Registers.Register[_registerCount];
            // Slot n sits at offset 2·n: Date at 8001, Hour at 8003, flow time at 8005, and so on
            // up to Meter Average SG at 8001 + 22 = 8023.
            const int baseAddress = 8001;
            Registers[(int)RegisterIndex.Date] = new Registers.Register(baseAddress + 0, 0, BriveVan.Registers.Register.RegisterFormat.DateUsSplit3, "Date"
                , BriveVan.Registers.RegisterType.Int32);
            // Hour is a plain Int32 with format None, unlike the split date format used for Date
            // just above.
            Registers[(int)RegisterIndex.Hour] = new Registers.Register(baseAddress + 2, 0, BriveVan.Registers.Register.RegisterFormat.None, "Hour", BriveVan.Registers.RegisterType.Int32);
            Registers[(int)RegisterIndex.MeterHourlyDurationFlow] = new Registers.Register(baseAddress + 4, 1, BriveVan.Registers.Register.RegisterFormat.None, "Flow time (Hours)", BriveVan.Registers.RegisterType.Int32);
            // Labels carrying () are exactly the ones given a UnitType; entries without a unit,
            // such as DP EXT and SG, have no placeholder.
            Registers[(int)RegisterIndex.MeterGrossTotal] = new Registers.Register(baseAddress + 6, 1, BriveVan.Registers.Register.RegisterFormat.None, "Meter Gross Total ()"
                , BriveVan.Registers.RegisterType.Int32, BriveVan.Registers.UnitType.LargeFlow);
            
            Registers[(int)RegisterIndex.MeterNetTotal] = new Registers.Register(baseAddress + 8, 1, BriveVan.Registers.Register.RegisterFormat.None, "Meter Net Total ()"
                , BriveVan.Registers.RegisterType.Int32, BriveVan.Registers.UnitType.LargeFlow);
            
            Registers[(int)RegisterIndex.MeterMassTotal] = new Registers.Register(baseAddress + 10, 1, BriveVan.Registers.Register.RegisterFormat.None, "Meter Mass Total ()"
                , BriveVan.Registers.RegisterType.Int32, BriveVan.Registers.UnitType.LargeMass);
            
            Registers[(int)RegisterIndex.MeterEnergyTotal] = new Registers.Register(baseAddress + 12, 1, BriveVan.Registers.Register.RegisterFormat.None, "Meter Energy Total ()"
                , BriveVan.Registers.RegisterType.Int32, BriveVan.Registers.UnitType.LargeEnergy);
            
            Registers[(int)RegisterIndex.MeterAverageTemperature ] = new Registers.Register(baseAddress + 14, 1, BriveVan.Registers.Register.RegisterFormat.None, "Meter Average Temperature ()"
                , BriveVan.Registers.RegisterType.Int32, BriveVan.Registers.UnitType.Temperature);
            
            Registers[(int)RegisterIndex.MeterAveragePressure] = new Registers.Register(baseAddress + 16, 1, BriveVan.Registers.Register.RegisterFormat.None, "Meter Average Pressure ()"
                , BriveVan.Registers.RegisterType.Int32, BriveVan.Registers.UnitType.Pressure);
            
            // The two DP entries use second argument 4 and SG below uses 6, while the totals and
            // the other averages use 1.
            Registers[(int)RegisterIndex.MeterAverageDp] = new Registers.Register(baseAddress + 18, 4, BriveVan.Registers.Register.RegisterFormat.None, "Meter Average DP ()"
                , BriveVan.Registers.RegisterType.Int32, BriveVan.Registers.UnitType.DifferentialPressure);
            
            Registers[(int)RegisterIndex.MeterAverageDpExt] = new Registers.Register(baseAddress + 20, 4, BriveVan.Registers.Register.RegisterFormat.None, "Meter Average DP EXT"
                , BriveVan.Registers.RegisterType.Int32);
            
            Registers[(int)RegisterIndex.MeterAverageSg] = new Registers.Register(baseAddress + 22, 6, BriveVan.Registers.Register.RegisterFormat.None, "Meter Average SG"
                , BriveVan.Registers.RegisterType.Int32);
        }

        /// <summary>
        /// Property order mirrors RegisterIndex, and each getter and setter uses the matching enum
        /// value.
        /// </summary>
        public Registers.Register Date { get { return Registers[(int)RegisterIndex.Date]; } set { Registers[(int)RegisterIndex.Date] = value; } }
        public Registers.Register Hour { get { return Registers[(int)RegisterIndex.Hour]; } set { Registers[(int)RegisterIndex.Hour] = value; } }
        public Registers.Register MeterHourlyDurationFlow { get { return Registers[(int)RegisterIndex.MeterHourlyDurationFlow]; } set { Registers[(int)RegisterIndex.MeterHourlyDurationFlow] = value; } }
        public Registers.Register MeterGrossTotal { get { return Registers[(int)RegisterIndex.MeterGrossTotal]; } set { Registers[(int)RegisterIndex.MeterGrossTotal] = value; } }
        public Registers.Register MeterNetTotal { get { return Registers[(int)RegisterIndex.MeterNetTotal]; } set { Registers[(int)RegisterIndex.MeterNetTotal] = value; } }
        public Registers.Register MeterMassTotal { get { return Registers[(int)RegisterIndex.MeterMassTotal]; } set { Registers[(int)RegisterIndex.MeterMassTotal] = value; } }
        public Registers.Register MeterEnergyTotal { get { return Registers[(int)RegisterIndex.MeterEnergyTotal]; } set { Registers[(int)RegisterIndex.MeterEnergyTotal] = value; } }
        public Registers.Register MeterAverageTemperature { get { return Registers[(int)RegisterIndex.MeterAverageTemperature]; } set { Registers[(int)RegisterIndex.MeterAverageTemperature] = value; } }
        public Registers.Register MeterAveragePressure { get { return Registers[(int)RegisterIndex.MeterAveragePressure]; } set { Registers[(int)RegisterIndex.MeterAveragePressure] = value; } }
        public Registers.Register MeterAverageDp { get { return Registers[(int)RegisterIndex.MeterAverageDp]; } set { Registers[(int)RegisterIndex.MeterAverageDp] = value; } }
        public Registers.Register MeterAverageDpExt { get { return Registers[(int)RegisterIndex.MeterAverageDpExt]; } set { Registers[(int)RegisterIndex.MeterAverageDpExt] = value; } }
        public Registers.Register MeterAverageSg { get { return Registers[(int)RegisterIndex.MeterAverageSg]; } set { Registers[(int)RegisterIndex.MeterAverageSg] = value; } }

    }

    /// <summary>
    /// Twelve-entry daily totals record based at 3431, with gaps in its address map. Factory
    /// selects it for RegisterViewType.DailyTotal.
    /// </summary>
    public class DailyTotalsReportRegisters : Registers.BaseRegisters
    {
        /// <summary>
        /// Twelve, matching the RegisterIndex members; the flag entry counts as one of them.
        /// </summary>
        private const int _registerCount = 12;

        private enum RegisterIndex
        {
            /// <summary>
            /// The flag is slot 0, ahead of Date, whereas the other report classes put Date first.
            /// </summary>
            DailyTotalsFlag,
            Date,
            Time,
            MeterFlowingTime,
            DailyGrossTotal,
            DailyNetTotal,
            DailyMassTotal,
            DailyEnergyTotal,
            CumulativeGrossTotal,
            CumulativeNetTotal,
            CumulativeMassTotal,
            CumulativeEnergyTotal
        }

        protected override void CreateRegisters()
        {
            Registers = new Registers.Register[_registerCount];
            // Addresses are: flag 3431, Date 3433, Time 3435, then a jump to flowing time at 3441
            // (offset 10), daily totals from 3443 to 3449, and cumulative totals from 3505 to 3511
            // (offsets 74 to 80). Addresses between these groups, such as 3437, have no entry, so
            // GetRegister returns null for them.
            const int baseAddress = 3431;
            
            Registers[(int)RegisterIndex.DailyTotalsFlag] = new Registers.Register(baseAddress, 0, BriveVan.Registers.Register.RegisterFormat.None, "Batch Type, Disp, Bank, Station flag"
                                                                                  , BriveVan.Registers.RegisterType.Int32);
            
            Registers[(int)RegisterIndex.Date] = new Registers.Register(baseAddress + 2, 0, BriveVan.Registers.Register.RegisterFormat.DateUsSplit3, "Date"
                , BriveVan.Registers.RegisterType.Int32);
            
            Registers[(int)RegisterIndex.Time] = new Registers.Register(baseAddress + 4, 0, BriveVan.Registers.Register.RegisterFormat.TimeSplit3, "Time"
                , BriveVan.Registers.RegisterType.Int32);
            
            // Flowing time carries a literal (min) label and no UnitType, unlike the daily totals
            // that follow.
            Registers[(int)RegisterIndex.MeterFlowingTime] = new Registers.Register(baseAddress + 10, 1, BriveVan.Registers.Register.RegisterFormat.None, "Meter Flowing Time (min)", BriveVan.Registers.RegisterType.Int32);
            
            Registers[(int)RegisterIndex.DailyGrossTotal] = new Registers.Register(baseAddress + 12, 1, BriveVan.Registers.Register.RegisterFormat.None, "Daily Gross Total ()"
                , BriveVan.Registers.RegisterType.Int32, BriveVan.Registers.UnitType.LargeFlow);

            Registers[(int)RegisterIndex.DailyNetTotal] = new Registers.Register(baseAddress + 14, 1, BriveVan.Registers.Register.RegisterFormat.None, "Daily Net Total ()"
                , BriveVan.Registers.RegisterType.Int32, BriveVan.Registers.UnitType.LargeFlow);
            
            Registers[(int)RegisterIndex.DailyMassTotal] = new Registers.Register(baseAddress + 16, 1, BriveVan.Registers.Register.RegisterFormat.None, "Daily Mass Total ()"
                , BriveVan.Registers.RegisterType.Int32, BriveVan.Registers.UnitType.LargeMass);
            
            Registers[(int)RegisterIndex.DailyEnergyTotal] = new Registers.Register(baseAddress + 18, 1, BriveVan.Registers.Register.RegisterFormat.None, "Daily Energy Total ()"
                , BriveVan.Registers.RegisterType.Int32, BriveVan.Registers.UnitType.LargeEnergy);
            
            // The cumulative totals use second argument 0, where the daily totals above use 1.
            Registers[(int)RegisterIndex.CumulativeGrossTotal] = new Registers.Register(baseAddress + 74, 0, BriveVan.Registers.Register.RegisterFormat.None, "Cumulative Gross Total ()"
                , BriveVan.Registers.RegisterType.Int32, BriveVan.Registers.UnitType.LargeFlow);
            
            Registers[(int)RegisterIndex.CumulativeNetTotal] = new Registers.Register(baseAddress + 76, 0, BriveVan.Registers.Register.RegisterFormat.None, "Cumulative Net Total ()"
                , BriveVan.Registers.RegisterType.Int32, BriveVan.Registers.UnitType.LargeFlow);
            
            Registers[(int)RegisterIndex.CumulativeMassTotal] = new Registers.Register(baseAddress + 78, 0, BriveVan.Registers.Register.RegisterFormat.None, "Cumulative Mass Total ()"
                , BriveVan.Registers.RegisterType.Int32, BriveVan.Registers.UnitType.LargeMass);
            
            Registers[(int)RegisterIndex.CumulativeEnergyTotal] = new Registers.Register(baseAddress + 80, 0, BriveVan.Registers.Register.RegisterFormat.None, "Cumulative Energy Total ()"
                , BriveVan.Registers.RegisterType.Int32, BriveVan.Registers.UnitType.LargeEnergy);
        }

        /// <summary>
        /// Each property indexes by its RegisterIndex member, so renaming or reordering enum
        /// members must be matched here.
        /// </summary>
        public Registers.Register DailyTotalsFlag { get { return Registers[(int)RegisterIndex.DailyTotalsFlag]; } set { Registers[(int)RegisterIndex.DailyTotalsFlag] = value; } }
        public Registers.Register Date { get { return Registers[(int)RegisterIndex.Date]; } set { Registers[(int)RegisterIndex.Date] = value; } }
        public Registers.Register Time { get { return Registers[(int)RegisterIndex.Time]; } set { Registers[(int)RegisterIndex.Time] = value; } }
        public Registers.Register MeterFlowingTime { get { return Registers[(int)RegisterIndex.MeterFlowingTime]; } set { Registers[(int)RegisterIndex.MeterFlowingTime] = value; } }
        public Registers.Register DailyGrossTotal { get { return Registers[(int)RegisterIndex.DailyGrossTotal]; } set { Registers[(int)RegisterIndex.DailyGrossTotal] = value; } }
        public Registers.Register DailyNetTotal { get { return Registers[(int)RegisterIndex.DailyNetTotal]; } set { Registers[(int)RegisterIndex.DailyNetTotal] = value; } }
        public Registers.Register DailyMassTotal { get { return Registers[(int)RegisterIndex.DailyMassTotal]; } set { Registers[(int)RegisterIndex.DailyMassTotal] = value; } }
        public Registers.Register DailyEnergyTotal { get { return Registers[(int)RegisterIndex.DailyEnergyTotal]; } set { Registers[(int)RegisterIndex.DailyEnergyTotal] = value; } }
        public Registers.Register CumulativeGrossTotal { get { return Registers[(int)RegisterIndex.CumulativeGrossTotal]; } set { Registers[(int)RegisterIndex.CumulativeGrossTotal] = value; } }
        public Registers.Register CumulativeNetTotal { get { return Registers[(int)RegisterIndex.CumulativeNetTotal]; } set { Registers[(int)RegisterIndex.CumulativeNetTotal] = value; } }
        public Registers.Register CumulativeMassTotal { get { return Registers[(int)RegisterIndex.CumulativeMassTotal]; } set { Registers[(int)RegisterIndex.CumulativeMassTotal] = value; } }
        public Registers.Register CumulativeEnergyTotal { get { return Registers[(int)RegisterIndex.CumulativeEnergyTotal]; } set { Registers[(int)RegisterIndex.CumulativeEnergyTotal] = value; } }
    }

    /// <summary>
    /// Five-entry calibration record at addresses 8251 through 8259, which Factory selects for
    /// RegisterViewType.Calibration.
    /// </summary>
    public class CalibrationReportRegisters : Registers.BaseRegisters
    {
        /// <summary>
        /// Five, matching the RegisterIndex members.
        /// </summary>
        private const int _registerCount = 5;

        private enum RegisterIndex
        {
            Date,
            Time,
            AsFound,
            AsLeft,
            IdAndCode
        }

        protected override void CreateRegisters()
        {
            Registers = new Registers.Register[_registerCount];
            // Date is at 8251, Time at 8253, as-found at 8255, as-left at 8257, and Id/Code at
            // 8259. All five use second argument 0.
            const int baseAddress = 8251;
            Registers[(int)RegisterIndex.Date ] = new Registers.Register(baseAddress, 0, BriveVan.Registers.Register.RegisterFormat.DateUsSplit3, "Date"
                , BriveVan.Registers.RegisterType.Int32);
            Registers[(int)RegisterIndex.Time] = new Registers.Register(baseAddress + 2, 0, BriveVan.Registers.Register.RegisterFormat.TimeSplit3, "Time", BriveVan.Registers.RegisterType.Int32);
            Registers[(int)RegisterIndex.AsFound] = new Registers.Register(baseAddress + 4, 0, BriveVan.Registers.Register.RegisterFormat.None, "As found / Verification point", BriveVan.Registers.RegisterType.Int32);
            Registers[(int)RegisterIndex.AsLeft] = new Registers.Register(baseAddress + 6, 0, BriveVan.Registers.Register.RegisterFormat.None, "As left", BriveVan.Registers.RegisterType.Int32);
            Registers[(int)RegisterIndex.IdAndCode] = new Registers.Register(baseAddress + 8, 0, BriveVan.Registers.Register.RegisterFormat.None, "Id, Code", BriveVan.Registers.RegisterType.Int32);
        }

        /// <summary>
        /// Each property maps straight to its RegisterIndex slot, with no bounds check beyond the
        /// array's own.
        /// </summary>
        public Registers.Register Date { get { return Registers[(int)RegisterIndex.Date]; } set { Registers[(int)RegisterIndex.Date] = value; } }
        public Registers.Register Time { get { return Registers[(int)RegisterIndex.Time]; } set { Registers[(int)RegisterIndex.Time] = value; } }
        public Registers.Register AsFound { get { return Registers[(int)RegisterIndex.AsFound]; } set { Registers[(int)RegisterIndex.AsFound] = value; } }
        public Registers.Register AsLeft { get { return Registers[(int)RegisterIndex.AsLeft]; } set { Registers[(int)RegisterIndex.AsLeft] = value; } }
        public Registers.Register IdAndCode { get { return Registers[(int)RegisterIndex.IdAndCode]; } set { Registers[(int)RegisterIndex.IdAndCode] = value; } }
    }
}
