/*
 * Configures the calibration report: request register 3020, request values 1 to 20, and no stop
 * condition, so every requested row is read.
 */
namespace BriveVan.Registers
{
    public class CalibrationReport : ReportInfo
    {
        public CalibrationReport()
        {
            Title = "Calibration";
            RequestRegister = new Register(3020);
            MinRequestValue = 1;
            MaxRequestValue = 20;

            RowRegisters = Factory.CreateConfigRegisters(RegisterViewType.Calibration);
        }
    }
}
