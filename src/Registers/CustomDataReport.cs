/*
 * Sets up the packed custom-data report, whose rows are fetched with UploadPacket for request
 * values 801 to 920. It takes its horizontal range from the first two registers of the first and
 * last samples.
 */
using System;

namespace BriveVan.Registers
{
    public class CustomDataReport : ReportInfo
    {
        public CustomDataReport()
        {
            DataPacked = true;
            Title = "Custom data storage";
            HorLabel = "Time";

            MinRequestValue = 801;
            MaxRequestValue = 920;
            

        }

        protected override void ActualizeHorizontalInfo()
        {
            if (Results == null)
                throw new NotSupportedException("Must have results before reading this value");

            HorMin = string.Empty;
            HorMax = string.Empty;

            if (Results.Length > 0)
            {
                Register[] registerArray = RowRegisters.Items;

                int horRegIndex = 0;

                HorMin = Results[0].Items[horRegIndex].GetStringValue() + " " + Results[0].Items[horRegIndex+1].GetStringValue();
                // This is the start of the last sample in a row. With 30 registers and 5 per
                // sample it is index 25, so HorMax joins registers 25 and 26 of the last row.
                int maxHorLocalIndex = horRegIndex + registerArray.Length - ColumnsPerPacket;
                HorMax = Results[Results.Length - 1].Items[maxHorLocalIndex].GetStringValue() + " " + Results[Results.Length-1].Items[maxHorLocalIndex+1].GetStringValue();

            }

        }
    }

}
