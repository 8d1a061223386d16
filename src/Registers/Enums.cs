namespace BriveVan.Registers
{
    /// <summary>
    /// Kind of value a register holds; the Modbus tab casts its type combo index to it.
    /// </summary>
    public enum RegisterType
    {
        Int16,
        Int32,
        Float,
        CharArray
    }

    /// <summary>
    /// Physical quantity of a register, turned into a label by Global.GetUnitText.
    /// </summary>
    public enum UnitType
    {
        None,
        Density,
        DifferentialPressure,
        LargeEnergy,
        LargeFlow,
        LargeMass,
        Pressure,
        SmallLenght,
        Temperature,
        TurbineFlow,
        TurbineFlowRate
    }

    /// <summary>
    /// Value of register 2368: floats read as one 32-bit register or as two 16-bit registers.
    /// </summary>
    public enum FloatRegisterKind
    {
        One32Bits,
        Two16Bits
    }

    /// <summary>
    /// Value of register 2369: word order of the floats.
    /// </summary>
    public enum FloatByteOrder
    {
        HILO,
        LOHI
    }

    public enum FlowComputerType
    {
        Unknown,
        New,
        Sfc332,
        Sfc332M,
        Sfc332LM,
        Sfc5000,
        Sfc3,
        Sfc332P,
        Sfc5000L,
        Sfc322L,
        Sfc332GV3,
        Sfc332G,
        Sfc5000G,
        Sfc332T,
        Sfc332GV5,
        Sfc322GAir,
        MicroMvG,
        MicroMvL,
        Sfc332GM,
        MicroMG4,
        MicroMvA,
        MicroMv5,
        EChart,
        MicroML1,
        MicroMS4,
        MicroML4,
        EChartLiq,
        EPlus,
        EPlusGL,
        EChartLite,
        Sfc332W
    }

    /// <summary>
    /// Value of register 2569.
    /// </summary>
    public enum UnitSystem
    {
        Us,
        Metric
    }

    /// <summary>
    /// Value of register 2570.
    /// </summary>
    public enum PressureUnit
    {
        Psig,
        Kpa,
        Bar,
        KgPerCM2
    }

    /// <summary>
    /// Value of register 2571.
    /// </summary>
    public enum FlowUnit
    {
        Cf,
        Km3,
        M3,
        Mcf
    }

    /// <summary>
    /// Value of register 2573.
    /// </summary>
    public enum DpUnit
    {
        InH2O,
        Kpa,
        MBar
    }

    /// <summary>
    /// Value of the plunger current-stage register.
    /// </summary>
    public enum PlungerStage
    {
        ControllerDisable,
        ControllerShutDown,
        DelayCycle,
        EarlyArrivalHalt,
        OffCycle,
        OnCycle,
        ShutInCycle
    }

    /// <summary>
    /// Written to a calibration command register; 0 resets the calibration, so none is 0.
    /// </summary>
    public enum CalibrationCommand
    {
        LowPoint = 1,
        HighPoint = 2,
        Offset = 3
    }
}
