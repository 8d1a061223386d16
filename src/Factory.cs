/*
 * Maps a RegisterViewType to the register-set class and, for the few kinds that have one, to the
 * view control that shows it, either as a Type or as a new instance. Each pair of methods (a type
 * method and its create method) must list the same cases and return matching classes, so a caller
 * can check a type and later build the object. SnapshotView is resolved against
 * Registers.Global.GetFlowComputerType at the moment of each call, so the two calls agree only
 * while that setting is unchanged. Values with no case raise NotSupportedException.
 */
using System;

namespace BriveVan
{
    /// <summary>
    /// Holds only static internal members, so callers inside the assembly use it without an
    /// instance.
    /// </summary>
    public sealed class Factory
    {
        /// <summary>
        /// Returns the class that CreateConfigRegisters would instantiate for the same value. When
        /// a case is added, keep both switches in step.
        /// </summary>
        internal static Type GetConfigRegistersType(RegisterViewType registerConfigUi)
        {
            switch (registerConfigUi)
            {
                case RegisterViewType.MeterConfig:
                    return typeof(MeterConfigRegistersVista);
                case RegisterViewType.PlungerLiftConfig:
                    return typeof(PlungerLiftConfigRegisters);
                case RegisterViewType.PlungerLiftView:
                    return typeof(PlungerLiftRegisters);
                case RegisterViewType.SnapshotView:
                    // EPlus selects the Eplus snapshot layout, and every other flow computer type
                    // falls back to SnapshotRegisters.
                    switch (Registers.Global.GetFlowComputerType())
                    {
                        case Registers.FlowComputerType.EPlus:
                            return typeof(SnapshotEplusRegisters);
                        default:
                            return typeof(SnapshotRegisters);
                    }
                case RegisterViewType.AlarmReport:
                    return typeof (AlarmReportRegisters);
                case RegisterViewType.AuditReport:
                    return typeof (AuditReportRegisters);
                case RegisterViewType.HourlyReport:
                    return typeof (HourlyReportRegisters);
                case RegisterViewType.DailyTotal:
                    return typeof (DailyTotalsReportRegisters);
                case RegisterViewType.Calibration:
                    return typeof (CalibrationReportRegisters);
                // All three Aga8 values share one register class, so the returned type does not
                // reveal which Aga8 value was requested.
                case RegisterViewType.Aga8GMethod1:
                case RegisterViewType.Aga8GMethod2:
                case RegisterViewType.Aga8Detailed:
                    return typeof (AgaRegisters);
                case RegisterViewType.CustomStorage:
                    return typeof (CustomStorageConfigRegisters);
                case RegisterViewType.ReportHeader:
                    return typeof (ReportHeaderRegisters);
                // Any value without a case, including enum members added later, throws here rather
                // than returning null.
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Builds a fresh register set on every call. The BaseRegisters default constructor fills
        /// it through the subclass's CreateRegisters override.
        /// </summary>
        internal static Registers.BaseRegisters CreateConfigRegisters(RegisterViewType registerConfigUi)
        {
            switch (registerConfigUi)
            {
                case RegisterViewType.MeterConfig:
                    return new MeterConfigRegistersVista();
                case RegisterViewType.PlungerLiftConfig:
                    return new PlungerLiftConfigRegisters();
                case RegisterViewType.PlungerLiftView:
                    return new PlungerLiftRegisters();
                case RegisterViewType.SnapshotView:
                    // This must make the same EPlus choice as GetConfigRegistersType, so that the
                    // built object's type matches the reported type.
                    switch (Registers.Global.GetFlowComputerType())
                    {
                        case Registers.FlowComputerType.EPlus:
                            return new SnapshotEplusRegisters();
                        default:
                            return new SnapshotRegisters();
                    }
                case RegisterViewType.AlarmReport:
                    return new AlarmReportRegisters();
                case RegisterViewType.AuditReport:
                    return new AuditReportRegisters();
                case RegisterViewType.HourlyReport:
                    return new HourlyReportRegisters();
                case RegisterViewType.DailyTotal:
                    return new DailyTotalsReportRegisters();
                case RegisterViewType.Calibration:
                    return new CalibrationReportRegisters();
                case RegisterViewType.Aga8GMethod1:
                case RegisterViewType.Aga8GMethod2:
                case RegisterViewType.Aga8Detailed:
                    return new AgaRegisters();
                case RegisterViewType.CustomStorage:
                    return new CustomStorageConfigRegisters();
                case RegisterViewType.ReportHeader:
                    return new ReportHeaderRegisters();
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Covers only five view kinds: MeterConfig, both plunger-lift kinds, SnapshotView and
        /// CustomStorage. Report, calibration, Aga8 and report-header values have register classes
        /// but throw NotSupportedException here.
        /// </summary>
        internal static Type GetViewType(RegisterViewType registerView)
        {
            switch (registerView)
            {
                case RegisterViewType.MeterConfig:
                    return typeof (Views.MeterConfigView);
                case RegisterViewType.PlungerLiftConfig:
                    return typeof (Views.PlungerLiftConfigUi);
                case RegisterViewType.PlungerLiftView:
                    return typeof (Views.PlungerLiftView);
                case RegisterViewType.SnapshotView:
                    switch (Registers.Global.GetFlowComputerType())
                    {
                        case Registers.FlowComputerType.EPlus:
                            return typeof(Views.SnapshotViewEplus);
                        default:
                            return typeof(Views.SnapshotView);
                    }
                case RegisterViewType.CustomStorage:
                    return typeof (Views.CustomStoreConfig);
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Creates a new control for the same five cases as GetViewType, with the same EPlus split
        /// for SnapshotView. Each call returns a distinct instance.
        /// </summary>
        internal static System.Windows.Forms.Control CreateView(RegisterViewType registerView)
        {
            switch (registerView)
            {
                case RegisterViewType.MeterConfig:
                    return new Views.MeterConfigView();
                case RegisterViewType.PlungerLiftConfig:
                    return new Views.PlungerLiftConfigUi();
                case RegisterViewType.PlungerLiftView:
                    return new Views.PlungerLiftView();
                case RegisterViewType.SnapshotView:
                    switch (Registers.Global.GetFlowComputerType())
                    {
                        case Registers.FlowComputerType.EPlus:
                            return new Views.SnapshotViewEplus();
                        default:
                            return new Views.SnapshotView();
                    }
                case RegisterViewType.CustomStorage:
                    return new Views.CustomStoreConfig();
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Maps each of Dp, P and T to its own CalibrationRegisters subclass, and any other value
        /// throws NotSupportedException.
        /// </summary>
        internal static CalibrationRegisters CreateCalibrationRegister(CalibrationRegisterType type)
        {
            switch (type)
            {
                case CalibrationRegisterType.Dp:
                    return new DpCalibrationRegisters();
                case CalibrationRegisterType.P:
                    return new PCalibrationRegisters();
                case CalibrationRegisterType.T:
                    return new TCalibrationRegisters();
                default:
                    throw new NotSupportedException();
            }
        }


        /// <summary>
        /// Returns a new Register at address 2551 typed Int16 on every call, so a caller that
        /// changes it does not affect other callers.
        /// </summary>
        internal static Registers.Register GetNewUnitIdRegister()
        {
            return new Registers.Register(2551, Registers.RegisterType.Int16);
        }
    }
}
