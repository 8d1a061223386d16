namespace BriveVan
{
    /// <summary>
    /// The register sets and screens that Factory builds.
    /// </summary>
    public enum RegisterViewType
    {
        MeterConfig,
        PlungerLiftConfig,
        PlungerLiftView,
        SnapshotView,
        AlarmReport,
        AuditReport,
        HourlyReport,
        DailyTotal,
        Calibration,
        Aga8GMethod1,
        Aga8GMethod2,
        Aga8Detailed,
        CustomStorage,
        ReportHeader
    }

    /// <summary>
    /// The calibrated inputs of the snapshot screens.
    /// </summary>
    public enum CalibrationRegisterType
    {
        Dp,
        P,
        T
    }
}
