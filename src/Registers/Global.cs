namespace BriveVan.Registers
{
    using OpenNETCF.Win32;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// This class contains global definitions for the application
    /// </summary>
    public sealed class Global
    {
        #region Private members

        /// <summary>
        /// Stores the address of the date register (9,091)
        /// </summary>
        private const int _dateRegisterAddress = 9091;

        /// <summary>
        /// Stores the object handle for modbus registers representing Meter Configuration
        /// </summary>
        private static MeterConfigRegisters _meterConfig;

        #endregion

        #region Static Properties

        /// <summary>
        /// Gets/sets the meter configuration settings
        /// </summary>
        public static MeterConfigRegisters MeterConfig
        {
            // Every property reading the meter configuration assumes this has been set first;
            // until then they throw NullReferenceException.
            get { return Global._meterConfig; }
            set { Global._meterConfig = value; }
        }

        /// <summary>
        /// Gets the float register kind used by the meter
        /// </summary>
        public static FloatRegisterKind FloatRegisterKind
        {
            // The integer register value is cast to the enum without a range check, so an
            // unexpected value gives an undefined enum member rather than an error.
            get { return (FloatRegisterKind)Global._meterConfig.FloatRegisterSize.GetIntegerValue(); }
        }

        /// <summary>
        /// Gets the float register byte order of the meter
        /// </summary>
        public static FloatByteOrder FloatByteOrder
        {
            get { return (FloatByteOrder)Global._meterConfig.FloatRegisterOrder.GetIntegerValue(); }
        }

        /// <summary>
        /// Gets the name of the meter
        /// </summary>
        public static String MeterName
        {
            get
            {
                String name = Global._meterConfig.MeterId.GetStringValue();
                // A meter with an empty ID is shown as "Meter 1" rather than with a blank name.
                return name.Length == 0 ? "Meter 1" : name;
            }
        }

        /// <summary>
        /// Determines meter type and return a FlowComputerType
        /// </summary>
        /// <returns>FlowComputerType</returns>
        public static FlowComputerType GetFlowComputerType()
        {
            // Get the Meter Type
            return Global._meterConfig.GetFlowComputerType();

        }

        /// <summary>
        /// Determines whether custom storage is supported
        /// </summary>
        internal static bool SupportsCustomStorage
        {
            get
            {
                // Only application tags 0, 788 and 798 support custom storage; any other tag,
                // including unknown ones, returns false.
                switch (Global._meterConfig.ApplicationTag.GetIntegerValue())
                {
                    case 0:
                    case 788:
                    case 798:
                        return true;
                    default:
                        return false;
                }
            }
        }
        
        /// <summary>
        /// Gets the unit system
        /// </summary>
        public static UnitSystem UnitSystem
        {
            // Every unit property below depends on this cast. A value outside the defined members
            // makes GetUnitText throw for the unit types that switch on UnitSystem.
            get { return (UnitSystem)Global._meterConfig.UnitSystem.GetIntegerValue(); }
        }

        /// <summary>
        /// Gets the pressure unit
        /// </summary>
        public static PressureUnit PressureUnit
        {
            get
            {
                // In the US unit system pressure is always psig and the metric pressure register
                // is not read.
                if (Global.UnitSystem == UnitSystem.Us)
                    return PressureUnit.Psig;
                else return (PressureUnit)Global._meterConfig.MetricPressureUnits.GetIntegerValue();
            }
        }

        /// <summary>
        /// Gets the flow unit
        /// </summary>
        public static FlowUnit FlowUnit
        {
            get { return (FlowUnit)Global._meterConfig.FlowUnits.GetIntegerValue(); }
        }

        /// <summary>
        /// Gets the DP unit
        /// </summary>
        public static DpUnit DpUnit
        {
            get
            {
                // In the US unit system differential pressure is always inH2O and the metric DP
                // register is not read.
                if (Global.UnitSystem == UnitSystem.Us)
                    return DpUnit.InH2O;
                else return (DpUnit)Global._meterConfig.MetricDpUnits.GetIntegerValue();
            }
        }

        /// <summary>
        /// Gets unit text for a given unit type
        /// </summary>
        /// <param name="type">The unit type</param>
        /// <returns>The textual unit string</returns>
        public static String GetUnitText(UnitType type)
        {
            // Each unit string follows the current register values, so the text changes as soon as
            // MeterConfig is replaced or re-read. Any unit system or unit code not listed throws
            // NotSupportedException rather than returning an empty label.
            switch (type)
            {
                case UnitType.Density:

                    switch (Global.UnitSystem)
                    {
                        case UnitSystem.Us: return "lb/ft3";
                        case UnitSystem.Metric: return "kg/m3";
                        default: throw new NotSupportedException();
                    }

                case UnitType.DifferentialPressure:

                    switch (Global.DpUnit)
                    {
                        case DpUnit.InH2O: return "inH2O";
                        case DpUnit.Kpa: return "kPa";
                        case DpUnit.MBar: return "mbar";
                        default: throw new NotSupportedException();
                    }

                case UnitType.LargeEnergy:

                    switch (Global.UnitSystem)
                    {
                        case UnitSystem.Us: return "MMBTU";
                        case UnitSystem.Metric: return "GJ";
                        default: throw new NotSupportedException();
                    }

                case UnitType.LargeFlow:

                    switch (Global.FlowUnit)
                    {
                        case FlowUnit.Cf: return "cf";
                        case FlowUnit.Km3: return "km3";
                        case FlowUnit.M3: return "m3";
                        case FlowUnit.Mcf: return "Mcf";
                        default: throw new NotSupportedException();
                    }

                case UnitType.LargeMass:

                    switch (Global.UnitSystem)
                    {
                        case UnitSystem.Us: return "Mlb";
                        case UnitSystem.Metric: return "ton";
                        default: throw new NotSupportedException();
                    }

                case UnitType.Pressure:

                    switch (Global.PressureUnit)
                    {
                        case PressureUnit.Bar: return "bar";
                        case PressureUnit.KgPerCM2: return "kg/cm2";
                        case PressureUnit.Kpa: return "kPa";
                        case PressureUnit.Psig: return "psig";
                        default: throw new NotSupportedException();
                    }

                case UnitType.SmallLenght:

                    switch (Global.UnitSystem)
                    {
                        case UnitSystem.Us: return "in";
                        case UnitSystem.Metric: return "mm";
                        default: throw new NotSupportedException();
                    }

                case UnitType.Temperature:

                    switch (Global.UnitSystem)
                    {
                        case UnitSystem.Us: return "°F";
                        case UnitSystem.Metric: return "°C";
                        default: throw new NotSupportedException();
                    }

                case UnitType.TurbineFlow:

                    switch (Global.UnitSystem)
                    {
                        case UnitSystem.Us: return "bbl";
                        case UnitSystem.Metric: return "m3";
                        default: throw new NotSupportedException();
                    }

                case UnitType.TurbineFlowRate:

                    switch (Global.UnitSystem)
                    {
                        case UnitSystem.Us: return "bbl/h";
                        case UnitSystem.Metric: return "m3/h";
                        default: throw new NotSupportedException();
                    }

                default: throw new NotSupportedException();
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether the meter supports the Plunger Lift configuration
        /// </summary>
        public static Boolean SupportsPlungerLift
        {
            // Plunger lift support follows exactly the same application tag rule as custom
            // storage.
            get { return Global.SupportsCustomStorage; }
        }

        #endregion

        #region Closing

        /// <summary>
        /// Stores a value indicating whether the application is closing
        /// </summary>
        private static Boolean _closing = false;

        /// <summary>
        /// Gets/sets a value indicating whether the application is closing
        /// </summary>
        public static Boolean Closing
        {
            get { return Global._closing; }
            set { Global._closing = value; }
        }

        #endregion

        #region Show form menus

        /// <summary>
        /// Stores a value indicating whether menus are being shown
        /// </summary>
        private static Boolean _showFormMenu = false;

        /// <summary>
        /// Gets/sets a value indicating whether the application should show the form menus
        /// </summary>
        internal static Boolean ShowFormMenu
        {
            get { return Global._showFormMenu; }
            set
            {
                RegistryKey key = null;

                try
                {
                    // CreateSubKey opens the key if it already exists, so the setting is written
                    // whether or not it was stored before. InitializeRegistryValues reads the same
                    // key and value name.
                    key = Registry.LocalMachine.CreateSubKey("DFC\\UseIntegratedKeyboard");
                    key.SetValue("Key", value ? 1 : 0);
                }
                catch { }
                finally
                {
                    if (key != null) key.Close();
                }

                // The field is only updated after the registry write, so the getter reflects the
                // requested value whatever happened to the write.
                Global._showFormMenu = value;
            }
        }

        /// <summary>
        /// Sets dialog properties
        /// </summary>
        /// <param name="dialog"></param>
        internal static void SetupDialog(Form dialog)
        {
            dialog.MinimizeBox = false;

            // Forms set up before the setting changes keep their old menu; only dialogs set up
            // afterwards pick up the new value.
            if (Global.ShowFormMenu)
                dialog.Menu = new MainMenu();
            else dialog.Menu = null;
        }

        #endregion

        #region Date

        /// <summary>
        /// Stores the object that represents the date register
        /// </summary>
        private static Register _dateRegister;

        /// <summary>
        /// Gets the flow computer date from the date register
        /// </summary>
        /// <returns>The flow computer date string</returns>
        public static String GetFlowComputerDate()
        {
            // The return value of the read is ignored, so a failed read yields whatever string the
            // register held before, or its initial value on first use.
            Global.ReadTestRegister();
            return Global._dateRegister.GetStringValue();
        }

        /// <summary>
        /// Reads the date from register 9091, creating the register on first use
        /// </summary>
        /// <returns>Whether the date was obtained</returns>
        internal static Boolean ReadTestRegister()
        {
            if (Global._dateRegister == null)
            {
                // The register object is created once and reused, so later calls re-read the same
                // register instead of allocating a new one.
                Global._dateRegister = new Register(Global._dateRegisterAddress, 0, Register.RegisterFormat.DateUsSplit3, "Date", RegisterType.Int32);
            }

            return RegisterManager.ReadRegister(Global._dateRegister);
        }

        #endregion

        #region Initialize Registry values

        /// <summary>
        /// Initializes all window registry values
        /// </summary>
        internal static void InitializeRegistryValues()
        {
            RegistryKey key = null;

            try
            {
                key = Registry.LocalMachine.CreateSubKey("DFC\\UseIntegratedKeyboard");
                // The registry value is cast straight to Int32, so a missing value or one of
                // another type throws and falls through to the platform default below.
                Global._showFormMenu = ((Int32)key.GetValue("Key")) != 0;
            }
            catch (Exception)
            {
                // With no stored setting, menus are shown on desktop Windows and on Windows CE 5.0
                // or later, and hidden on older CE versions.
                Global._showFormMenu = Environment.OSVersion.Platform != PlatformID.WinCE || Environment.OSVersion.Version.Major >= 5;
            }
            finally
            {
                if (key != null) key.Close();
            }
        }
        #endregion
    }
}
