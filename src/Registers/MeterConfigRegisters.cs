/*
 * Holds the meter configuration register map and decodes identification values from it.
 * CreateRegisters fills fifteen slots indexed by RegisterIndex, and the properties expose each
 * slot by name. GetFlowComputerType maps the application tag, and for three tags also the major
 * version, to a FlowComputerType. GetAppTagText turns that type into a display label.
 * GetFirmwareVersion formats the major and minor versions. These methods call GetIntegerValue on
 * the stored registers, so they reflect whatever values those Register objects hold when called.
 */
using System;


namespace BriveVan.Registers
{
    public class MeterConfigRegisters : BaseRegisters
    {
        #region Register Indexes

        /// <summary>
        /// Ordinal order fixes the array slots, not the address order. MinorVersion is appended
        /// last (slot 14), although its property sits next to MayorVersion.
        /// </summary>
        private enum RegisterIndex
        {
            MeterId,
            ModbusId,
            FloatRegisterSize,
            FloatRegisterOrder,
            ApplicationTag,
            MayorVersion,
            PortInterfaceType,
            UnitSystem,
            MetricPressureUnits,
            FlowUnits,
            MetricDpUnits,
            MetricApplicationType,
            DensityCalcType,
            RelativeDensity,
            MinorVersion,
        }

        #endregion Register Indexes


        /// <summary>
        /// Must equal the fifteen RegisterIndex members, or assigning MinorVersion (slot 14) throws
        /// IndexOutOfRangeException.
        /// </summary>
        private const int _registerCount = 15;


        protected override void CreateRegisters()
        {
            Registers = new Register[_registerCount];

            // Meter Id is the only CharArray entry here; it passes 4 as its extra length argument,
            // as does the Meter Id in ReportHeaderRegisters.
            Registers[(Int32)RegisterIndex.MeterId] = new Register(2631, 0, Register.RegisterFormat.None, "Meter Id", RegisterType.CharArray, 4);
            Registers[(Int32)RegisterIndex.ModbusId] = new Register(2551, 0, Register.RegisterFormat.None, "Modbus Id", RegisterType.Int16);
            Registers[(Int32)RegisterIndex.FloatRegisterSize] = new Register(2368, 0, Register.RegisterFormat.None, "IEEE floating point register size", RegisterType.Int16);
            Registers[(Int32)RegisterIndex.FloatRegisterOrder] = new Register(2369, 0, Register.RegisterFormat.None, "IEEE floating point byte order", RegisterType.Int16);
            // ApplicationTag, MayorVersion and MinorVersion are the three entries built with the
            // trailing arguments 0 and true. They are also the only ones the methods below read.
            Registers[(Int32)RegisterIndex.ApplicationTag] = new Register(3023, 0, Register.RegisterFormat.None, "Application tag", RegisterType.Int16, 0, true);
            Registers[(Int32)RegisterIndex.MayorVersion] = new Register(3001, 0, Register.RegisterFormat.None, "Mayor version", RegisterType.Int16, 0, true);
            Registers[(Int32)RegisterIndex.PortInterfaceType] = new Register(2568, 0, Register.RegisterFormat.None, "Port interface type", RegisterType.Int16);
            Registers[(Int32)RegisterIndex.UnitSystem] = new Register(2569, 0, Register.RegisterFormat.None, "Unit system", RegisterType.Int16);
            Registers[(Int32)RegisterIndex.MetricPressureUnits] = new Register(2570, 0, Register.RegisterFormat.None, "Metric pressure units", RegisterType.Int16);
            Registers[(Int32)RegisterIndex.FlowUnits] = new Register(2571, 0, Register.RegisterFormat.None, "Flow units", RegisterType.Int16);
            // Skips address 2572, so the unit registers 2568–2574 are not fully contiguous in this
            // map.
            Registers[(Int32)RegisterIndex.MetricDpUnits] = new Register(2573, 0, Register.RegisterFormat.None, "Metric DP units", RegisterType.Int16);
            Registers[(Int32)RegisterIndex.MetricApplicationType] = new Register(2574, 0, Register.RegisterFormat.None, "Metric application type", RegisterType.Int16);
            Registers[(Int32)RegisterIndex.DensityCalcType] = new Register(2662, 0, Register.RegisterFormat.None, "Meter density calculation type", RegisterType.Int16);
            // The only Int32 entry in this table, and the only one with a nonzero second argument
            // (6).
            Registers[(Int32)RegisterIndex.RelativeDensity] = new Register(4377, 6, Register.RegisterFormat.None, "Meter relative density", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.MinorVersion] = new Register(2016, 0, Register.RegisterFormat.None, "Minor version", RegisterType.Int16, 0, true);
        }

        #region Public Properties

        public Register MeterId
        {
            get { return Registers[(Int32)RegisterIndex.MeterId]; }
            set { Registers[(Int32)RegisterIndex.MeterId] = value; }
        }

        public Register ModbusId
        {
            get { return Registers[(Int32)RegisterIndex.ModbusId]; }
            set { Registers[(Int32)RegisterIndex.ModbusId] = value; }
        }

        public Register FloatRegisterSize
        {
            get { return Registers[(Int32)RegisterIndex.FloatRegisterSize]; }
            set { Registers[(Int32)RegisterIndex.FloatRegisterSize] = value; }
        }

        public Register FloatRegisterOrder
        {
            get { return Registers[(Int32)RegisterIndex.FloatRegisterOrder]; }
            set { Registers[(Int32)RegisterIndex.FloatRegisterOrder] = value; }
        }

        public Register ApplicationTag
        {
            get { return Registers[(Int32)RegisterIndex.ApplicationTag]; }
            set { Registers[(Int32)RegisterIndex.ApplicationTag] = value; }
        }

        public Register MayorVersion
        {
            get { return Registers[(Int32)RegisterIndex.MayorVersion]; }
            set { Registers[(Int32)RegisterIndex.MayorVersion] = value; }
        }

        /// <summary>
        /// Returns slot 14, the last one in the array, even though it is listed among the early
        /// properties.
        /// </summary>
        public Register MinorVersion
        {
            get { return Registers[(Int32)RegisterIndex.MinorVersion]; }
            set { Registers[(Int32)RegisterIndex.MinorVersion] = value; }
        }

        public Register PortInterfaceType
        {
            get { return Registers[(Int32)RegisterIndex.PortInterfaceType]; }
            set { Registers[(Int32)RegisterIndex.PortInterfaceType] = value; }
        }

        public Register UnitSystem
        {
            get { return Registers[(Int32)RegisterIndex.UnitSystem]; }
            set { Registers[(Int32)RegisterIndex.UnitSystem] = value; }
        }

        public Register MetricPressureUnits
        {
            get { return Registers[(Int32)RegisterIndex.MetricPressureUnits]; }
            set { Registers[(Int32)RegisterIndex.MetricPressureUnits] = value; }
        }

        public Register FlowUnits
        {
            get { return Registers[(Int32)RegisterIndex.FlowUnits]; }
            set { Registers[(Int32)RegisterIndex.FlowUnits] = value; }
        }

        public Register MetricDpUnits
        {
            get { return Registers[(Int32)RegisterIndex.MetricDpUnits]; }
            set { Registers[(Int32)RegisterIndex.MetricDpUnits] = value; }
        }

        public Register MetricApplicationType
        {
            get { return Registers[(Int32)RegisterIndex.MetricApplicationType]; }
            set { Registers[(Int32)RegisterIndex.MetricApplicationType] = value; }
        }

        public Register DensityCalcType
        {
            get { return Registers[(Int32)RegisterIndex.DensityCalcType]; }
            set { Registers[(Int32)RegisterIndex.DensityCalcType] = value; }
        }

        public Register RelativeDensity
        {
            get { return Registers[(Int32)RegisterIndex.RelativeDensity]; }
            set { Registers[(Int32)RegisterIndex.RelativeDensity] = value; }
        }

        #endregion Public Properties


        #region Public Methods

        /// <summary>
        /// Splits the major version into two-digit groups by dividing and taking the remainder by
        /// 100. For example, major 512 and minor 7 give "05.12.07". Because the 00 format pads but
        /// never truncates, major 1234 yields "12.34" and minor 123 prints as "123".
        /// </summary>
        internal string GetFirmwareVersion()
        {
            int mayorVersion = MayorVersion.GetIntegerValue();
            int minorVersion = MinorVersion.GetIntegerValue();

            return String.Format("{0:00}.{1:00}.{2:00}", mayorVersion / 100, mayorVersion % 100, minorVersion);
        }

        /// <summary>
        /// Every value GetFlowComputerType can return has a case here, so the default throw is
        /// reached only for a FlowComputerType value that this class never produces.
        /// </summary>
        public string GetAppTagText()
        {
            switch (GetFlowComputerType())
            {
                case FlowComputerType.Unknown: return "Unknown.";
                // Tags not in the known list show their raw number; for example, tag 900 gives
                // "App. Tag #900".
                case FlowComputerType.New: return String.Format("App. Tag #{0}", ApplicationTag.GetIntegerValue());
                case FlowComputerType.Sfc332: return "SFC332";
                case FlowComputerType.Sfc332M: return "SFC332M";
                case FlowComputerType.Sfc332LM: return "SFC332LM";
                case FlowComputerType.Sfc5000: return "SFC5000";
                case FlowComputerType.Sfc3: return "SFC3";
                case FlowComputerType.Sfc332P: return "SFC332P";
                case FlowComputerType.Sfc5000L: return "SFC5000L";
                case FlowComputerType.Sfc322L: return "SFC322L";
                case FlowComputerType.Sfc332GV3: return "SFC332G.v3";
                case FlowComputerType.Sfc332G: return "SFC332G";
                case FlowComputerType.Sfc5000G: return "SFC5000G";
                case FlowComputerType.Sfc332T: return "SFC332T";
                case FlowComputerType.Sfc332GV5: return "SFC332G.v5";
                case FlowComputerType.Sfc322GAir: return "SFC322G Air";
                case FlowComputerType.MicroMvG: return "MicroMVG";
                case FlowComputerType.MicroMvL: return "MicroMVL";
                case FlowComputerType.Sfc332GM: return "SFC332GM";
                case FlowComputerType.MicroMG4: return "MicroMG4";
                case FlowComputerType.MicroMvA: return "MicroMVA";
                case FlowComputerType.MicroMv5: return "MicroMV5";
                case FlowComputerType.EChart: return "EChart";
                case FlowComputerType.MicroML1: return "MicroML1";
                case FlowComputerType.MicroMS4: return "MicroMS4";
                case FlowComputerType.MicroML4: return "MicroML4";
                case FlowComputerType.EChartLiq: return "EChart Liq.";
                case FlowComputerType.EPlus: return "EPlus";
                case FlowComputerType.EPlusGL: return "EPlusGL";
                case FlowComputerType.EChartLite: return "EChart Lite.";
                case FlowComputerType.Sfc332W: return "SFC332W";
                default: throw new NotSupportedException();
            }
        }


        /// <summary>
        /// Decides the type mainly from the application tag. Tag 0 gives Unknown, any unlisted tag
        /// (including negative ones) gives New, and tags 188, 222 and 555 also look at the major
        /// version.
        /// </summary>
        public FlowComputerType GetFlowComputerType()
        {
            int appTag = ApplicationTag.GetIntegerValue();
            int mayorVersion = MayorVersion.GetIntegerValue();

            switch (appTag)
            {
                case 111: return FlowComputerType.Sfc332;
                case 121: return FlowComputerType.Sfc332M;
                // Tag 188 uses a split at major version 120. For example, major 110 gives
                // Sfc332LM, 300 gives Sfc3 and 512 gives Sfc5000. Major 0 is excluded from the
                // first test, so it falls through to Sfc3.
                case 188: if ((mayorVersion != 0) && (mayorVersion < 120)) return FlowComputerType.Sfc332LM;
                    else if (mayorVersion >= 500) return FlowComputerType.Sfc5000; else return FlowComputerType.Sfc3;
                // Tag 222 uses the same 120 and 500 splits as tag 188, giving Sfc332P, Sfc322L or
                // Sfc5000L.
                case 222: if ((mayorVersion != 0) && (mayorVersion < 120)) return FlowComputerType.Sfc332P;
                    else if (mayorVersion >= 500) return FlowComputerType.Sfc5000L; else return FlowComputerType.Sfc322L;
                case 331: return FlowComputerType.Sfc332GV3;
                case 333: return FlowComputerType.Sfc332G;
                case 533: return FlowComputerType.Sfc5000G;
                // Tag 555 splits at 110 rather than 120. For example, major 115 gives Sfc322GAir
                // here, while the same version under tag 188 gives Sfc332LM.
                case 555: if ((mayorVersion != 0) && (mayorVersion < 110)) return FlowComputerType.Sfc332T;
                    else if (mayorVersion >= 500) return FlowComputerType.Sfc332GV5; else return FlowComputerType.Sfc322GAir;
                case 618: return FlowComputerType.MicroMvG;
                case 628: return FlowComputerType.MicroMvL;
                case 666: return FlowComputerType.Sfc332GM;
                case 708: return FlowComputerType.MicroMG4;
                case 718: return FlowComputerType.MicroMvA;
                case 728: return FlowComputerType.MicroMv5;
                case 738: return FlowComputerType.EChart;
                case 748: return FlowComputerType.MicroML1;
                case 758: return FlowComputerType.MicroMS4;
                case 768: return FlowComputerType.MicroML4;
                case 778: return FlowComputerType.EChartLiq;
                case 788: return FlowComputerType.EPlus;
                case 798: return FlowComputerType.EPlusGL;
                case 800: return FlowComputerType.EChartLite;
                case 999: return FlowComputerType.Sfc332W;
                // Tag 0 needs its own case because the default turns every other unmatched value
                // into New.
                case 0: return FlowComputerType.Unknown;
                default: return FlowComputerType.New;
            }
        }

        #endregion Public Methods

    }
}
