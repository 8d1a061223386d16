/*
 * Configures the daily totals report: request register 3026 with values 1 to 64, daily and
 * cumulative totals offered for plotting, and Date as the horizontal axis. The pull stops at the
 * first row whose Date reads 0.
 */
namespace BriveVan.Registers
{
    public class DailyTotalReport : ReportInfo
    {
        public DailyTotalReport()
        {
            Title = "Daily totals";
            HorLabel = "Day";

            RequestRegister = new Register(3026);
            MinRequestValue = 1;
            MaxRequestValue = 64;

            RowRegisters = Factory.CreateConfigRegisters(RegisterViewType.DailyTotal);
            DailyTotalsReportRegisters rowRegs = (DailyTotalsReportRegisters)RowRegisters;

            PlottableRegisters = new Register[]{ rowRegs.DailyGrossTotal, rowRegs.DailyNetTotal, rowRegs.DailyMassTotal,rowRegs.DailyEnergyTotal,
                                 rowRegs.CumulativeGrossTotal,rowRegs.CumulativeNetTotal, rowRegs.CumulativeMassTotal, rowRegs.CumulativeEnergyTotal};

            StopConditions = new StopCondition[1];
            StopConditions[0].Register = rowRegs.Date;
            StopConditions[0].Value = 0;
            // ActualizeHorizontalInfo finds this register's position in each row to fill HorMin
            // and HorMax.
            HorizontalRegister = rowRegs.Date;
        }
    }
}
