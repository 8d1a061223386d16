/*
 * Turns alarm-log rows read from the device into report text. The constructor sets the request
 * register, the index range and the row layout. AppendRowString writes each row's date and time,
 * then the text that GetAlarmFlagString decodes from the row's numeric alarm code. The pull in the
 * base class stops at the first row whose Date reads 0.
 */
using System;
using System.Text;

namespace BriveVan.Registers
{
    public class AlarmReport : ReportInfo
    {
        public AlarmReport()
        {
            Title = "Alarm";
			RequestRegister = new Register(3030);
            MinRequestValue = 1;
            MaxRequestValue = 100;

            RowRegisters = Factory.CreateConfigRegisters(RegisterViewType.AlarmReport);
            // A row whose Date register reads 0 ends the pull in PullReportResults, and that row
            // is not stored.
            StopConditions = new StopCondition[1];
            AlarmReportRegisters rowRegs = (AlarmReportRegisters)RowRegisters;
            StopConditions[0].Register = rowRegs.Date;
            StopConditions[0].Value=0;
        }

        protected override void AppendRowString(StringBuilder builder, BaseRegisters currentRowRegisters)
        {
            // The cast below assumes AlarmReportRegisters, so a row of any other registers type
            // than the prototype is refused.
            if (currentRowRegisters.GetType() != RowRegisters.GetType())
                throw new NotSupportedException();

            AlarmReportRegisters rowRegs = (AlarmReportRegisters)currentRowRegisters;

            builder.Append(rowRegs.Date.GetStringValue() + ", " + rowRegs.Time.GetStringValue() + ", " + GetAlarmFlagString(currentRowRegisters));
        }

        private string GetAlarmFlagString(BaseRegisters currentRowRegisters)
        {
            AlarmReportRegisters rowRegs = (AlarmReportRegisters)currentRowRegisters;
            // The code is read as decimal fields: the millions give the source type, the next two
            // digits the group, and the lowest two digits the channel; the hundreds and thousands
            // digits are not used. Example: 11020001 gives type 11, group 2 and channel 1, so the
            // text is "METER AGA8 OUT OF RANGE HI ".
            long alarmint = rowRegs.Alarm.GetIntegerValue();
            long retType = alarmint / 1000000;
            long alarmValue2 = alarmint % 1000000;
            long retGroup = alarmValue2 / 10000;
            long alarmValue3 = (alarmValue2 % 10000);
            long retChannel = alarmValue3 % 100;
            string ret = string.Empty;
            // isSystem marks states that carry their own text, so the channel suffix below is
            // skipped for them.
            bool isSystem = false;
            switch (retType)
            {
                case 0:
                    {
                        ret = "ANALOG OUTPUT ";
                        // Only channel 0 gives the overrange text; any other channel falls through
                        // to the OK/HI/LO suffix after ANALOG OUTPUT.
                        if (retChannel == 0)
                        {
                            ret += "OVERRANGE OK ";
                            isSystem = true;
                        }
                        break;
                    }
                case 11:
                    {
                        ret = "METER ";
                        // Groups not listed here, such as 4, add nothing after METER.
                        switch (retGroup)
                        {
                            case 1: ret += "NET FLOWRATE "; break;
                            case 2:
                            case 3: ret += "AGA8 OUT OF RANGE "; break;
                            case 7: ret += "DOWN "; break;
                            case 8: ret += "START "; break;
                        }
                        break;
                    }
                case 18:
                    {
                        ret = "CALIBRATION MODE ";
                        if (retChannel != 0) ret += "ON ";
                        else ret += "OFF ";

                        isSystem = true;

                        break;
                    }
                case 20:
                    {
                        ret = "MULTI.VAR DP ";
                        break;
                    }
                case 21:
                    {
                        ret = "MULTI.VAR PRESSURE ";
                        break;
                    }
                case 22:
                    {
                        ret = "MULTI.VAR TEMPERATURE ";
                        break;
                    }
                case 23:
                    {
                        ret = "ANALOG INPUT 1 ";
                        break;
                    }
                case 24:
                    {
                        ret = "ANALOG INPUT 2 ";
                        break;
                    }
                case 25:
                    {
                        ret = "ANALOG INPUT 3 ";
                        break;
                    }
                case 26:
                    {
                        ret = "ANALOG RTD ";
                        break;
                    }
                case 27:
                    {
                        ret = "BATTERY LOW ";
                        break;
                    }

            }
            // A type not listed in the switch leaves ret empty, so the result is just the channel
            // word, for example "HI ". Channels 3, 4 and above 5 add nothing, and every part keeps
            // its trailing space.
            if (!isSystem)
            {
                
                switch (retChannel)
                {
                    case 0: ret += "OK "; break;
                    case 1: ret += "HI "; break;
                    case 2: ret += "LO "; break;
                    default: if(retChannel==5) ret += "OVERRANGE "; break;
                }
            }
            return ret;
        }
    }
}
