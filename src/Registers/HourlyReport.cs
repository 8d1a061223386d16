/*
 * Configures the hourly report: request register 3029 with values 1 to 1536, and hourly totals and
 * averages offered for plotting. The pull stops at the first row whose Date reads 0.
 */
namespace BriveVan.Registers
{
    public class HourlyReport : ReportInfo
    {
        public HourlyReport()
        {
            Title = "Hourly";
            RequestRegister = new Register(3029);
            MinRequestValue = 1;
            MaxRequestValue = 1536;

            RowRegisters = Factory.CreateConfigRegisters(RegisterViewType.HourlyReport);
            HourlyReportRegisters rowRegs = (HourlyReportRegisters)RowRegisters;

            PlottableRegisters = new Register[] { rowRegs.MeterGrossTotal, rowRegs.MeterNetTotal, rowRegs.MeterMassTotal, rowRegs.MeterEnergyTotal,
                            rowRegs.MeterAverageTemperature, rowRegs.MeterAveragePressure, rowRegs.MeterAverageDp,rowRegs.MeterAverageDpExt, rowRegs.MeterAverageSg };

            StopConditions = new StopCondition[1];
            StopConditions[0].Register = rowRegs.Date;
            StopConditions[0].Value = 0;

            HorLabel = "Hour";
            // The axis range comes from the Hour register of the first and last rows, while the
            // stop test uses Date.
            HorizontalRegister = rowRegs.Hour;
        }
    }
}
