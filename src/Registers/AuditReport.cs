/*
 * Formats audit-log rows for the text report. The constructor sets the request register, the index
 * range and the row layout, and stops the pull at a row whose Date reads 0. GetStringHeader puts a
 * Description column between the time and the old and new values. AppendRowString writes the date
 * and time, then the text from GetAuditFlagString. That method decodes the bytes of the row's
 * AuditCode register into the changed source and setting, and appends the old and new values.
 */
using System;
using System.Text;

namespace BriveVan.Registers
{
    public class AuditReport : ReportInfo
    {
        public AuditReport()
        {
            Title = "Audit";
			RequestRegister = new Register(3031);
            MinRequestValue = 1;
            MaxRequestValue = 100;

            RowRegisters = Factory.CreateConfigRegisters(RegisterViewType.AuditReport);

            AuditReportRegisters rowRegs = (AuditReportRegisters)RowRegisters;

            // The pull ends at the first row whose Date reads 0, and that row is left out of
            // Results.
            StopConditions = new StopCondition[1];
            StopConditions[0].Register = rowRegs.Date;
            StopConditions[0].Value = 0;
        }

        /// <summary>
        /// The header names the fixed columns in the same order that AppendRowString and
        /// GetAuditFlagString write them: date, time, decoded description, old value, new value.
        /// </summary>
        public override string GetStringHeader()
        {
            AuditReportRegisters rowRegs = (AuditReportRegisters)RowRegisters;
            return GetHeaderTitle() + rowRegs.Date.Description + ", " + rowRegs.Time.Description + ", Description, " + rowRegs.OldValue.Description + ", " + rowRegs.NewValue.Description;
        }

        protected override void AppendRowString(StringBuilder builder, BaseRegisters currentRowRegisters)
        {
            // This guards the cast below: a row of any other registers type than the prototype is
            // refused.
            if (currentRowRegisters.GetType() != RowRegisters.GetType())
                throw new NotSupportedException();

            AuditReportRegisters rowRegs = (AuditReportRegisters)currentRowRegisters;

            builder.Append(rowRegs.Date.GetStringValue() + ", " + rowRegs.Time.GetStringValue() + ", " + GetAuditFlagString(currentRowRegisters));
        }

        private string GetAuditFlagString(BaseRegisters currentRowRegisters)
        {

            AuditReportRegisters rowRegs = (AuditReportRegisters)currentRowRegisters;
            // The Modbus bytes are used by position. Byte 1 names the source, byte 2 the changed
            // setting and byte 3 the decimal places for the values, so the array needs at least
            // four bytes.
            byte[] byteValues = rowRegs.AuditCode.GetModbusData();
            long retVale = byteValues[2];
            // Setting code 180 marks a power-up. OldValue and NewValue then hold the date and time
            // of the power failure, printed with the split date and time formats instead of as
            // plain values.
            if (retVale == 180)
            {
                return "System Start (Power Fail at " + rowRegs.OldValue.GetStringValue(Register.RegisterFormat.DateUsSplit3) + " " + rowRegs.NewValue.GetStringValue(Register.RegisterFormat.TimeSplit3) + ")";
            }

            byte dec = byteValues[3];
            // Decimal counts above 6 fall back to 0.
            if (dec > 6)
                dec = 0;

            long ranId = byteValues[1];

            string ret = "";

            const string MOL = " MOL % OF ";

            long idType = ranId;
            // Source ids above 200 map onto the same names as id minus 200, so 202 and 2 both read
            // "ANALOG IN 1". Any other id shows the configured meter name.
            if (ranId > 200)
                idType = ranId - 200;
            switch (idType)
            {
                case 2: ret = "ANALOG IN 1"; break;
                case 3: ret = "ANALOG IN 2"; break;
                case 4: ret = "ANALOG IN 3"; break;
                case 5: ret = "RTD INPUT"; break;
                case 11: ret = "MV. DP"; break;
                case 12: ret = "MV. Pressure"; break;
                case 13: ret = "MV. Temperature"; break;
                default: ret = Global.MeterName; break;
            }
            ret += " -";

            // The density calculation type is read from the current configuration when the report
            // is formatted. It picks which gas codes 18 to 21 stand for.
            int densCalc = Global.MeterConfig.DensityCalcType.GetIntegerValue();

            long idCfg = retVale;
            // Codes not listed here add nothing, which leaves just the source name and " -" before
            // the values. Example: source 203 with code 7 gives "ANALOG IN 2 - ORIFICE ID".
            switch (idCfg)
            {
                case 1: ret += " DP CUT OFF"; break;
                case 2: ret += " US OR METRIC UNITS"; break;
                case 5: ret += " BASE DENSITY OVERRIDE"; break;
                case 6: ret += " PIPE ID"; break;
                case 7: ret += " ORIFICE ID"; break;
                case 8: ret += " TEMPERATURE OVERRIDE"; break;
                case 9: ret += " PRESSURE OVERRIDE"; break;
                case 10: ret += " DENSITY DRY AIR"; break;
                case 11: ret += " BASE SG"; break;
                case 12: ret += " HEAT RATIO"; break;
                case 13: ret += " VISCOSITY"; break;
                case 14: ret += " PIPE THERMAL E-6"; break;
                case 15: ret += " ORIFICE THERMAL E-6"; break;
                case 16: ret += " REFERENCE TEMP OF PIPE"; break;
                case 17: ret += " REFERENCE TEMP OF ORIFICE"; break;
                case 18: ret += MOL;
                    // With density type 1, code 18 reads MOL % OF followed by CO2. With type 2 it
                    // reads N2, and any other type gives METHANE.
                    switch (densCalc)
                    {
                        case 1: ret += " CO2"; break;
                        case 2: ret += " N2"; break;
                        default: ret += " METHANE"; break;
                    }
                    break;
                case 19: ret += MOL;
                    switch (densCalc)
                    {
                        case 1: ret += " HYDROGEN"; break;
                        case 2: ret += " CO2"; break;
                        default: ret += " N2"; break;
                    }
                    break;
                case 20: ret += MOL;
                    switch (densCalc)
                    {
                        case 1: ret += " CO"; break;
                        case 2: ret += " HYDROGEN"; break;
                        default: ret += " CO2"; break;
                    }
                    break;
                case 21: ret += MOL;
                    switch (densCalc)
                    {
                        case 2: ret += " CO"; break;
                        default: ret += " ETHANE"; break;
                    }
                    break;
                case 22: ret += MOL + "PROPANE"; break;
                case 23: ret += MOL + "WATER"; break;
                case 24: ret += MOL + "H2S"; break;
                case 25: ret += MOL + "HYDROGEN"; break;
                case 26: ret += MOL + "CO"; break;
                case 27: ret += MOL + "OXYGEN"; break;
                case 28: ret += MOL + "I-BUTANE"; break;
                case 29: ret += MOL + "N-BUTANE"; break;
                case 161: ret += " DAY START HOUR"; break;
                case 162: ret += " DISABLE ALARMS"; break;
                case 163: ret += " CUSTOM DATA - MODE"; break;
                case 164: ret += " DENSITY CALC. TYPE"; break;
                case 165: ret += " CUSTOM DATA - NUM. VARS"; break;
                case 166: ret += " CUSTOM DATA - INTERVAL"; break;
                case 167: ret += " CUSTOM DATA - VAR. 1"; break;
                case 168: ret += " CUSTOM DATA - VAR. 2"; break;
                case 169: ret += " CUSTOM DATA - VAR. 3"; break;
                case 170: ret += " CUSTOM DATA - VAR. 4"; break;
                case 171: ret += " PRESSURE UNIT"; break;
                case 173: ret += " FLOW UNIT"; break;
                case 181: ret += " FLOW CUT OFF"; break;
                case 182: ret += " K FACTOR"; break;
                case 183: ret += " METER FACTOR"; break;
                case 184: ret += " GRAPHIC SETUP-DP MAX"; break;
                case 185: ret += " GRAPHIC SETUP-PRESS MAX"; break;
                case 186: ret += " GRAPHIC SETUP-TEMP MAX."; break;
                case 187: ret += " GRAPHIC SETUP-FLOW MAX."; break;
                case 58: ret += " DENSITY CORRECTION FACTOR"; break;
                case 60: ret += " BASE TEMPERATURE"; break;
                case 61: ret += " BASE PRESSURE"; break;
                case 62: ret += " ATMOSPHERIC PRESSURE"; break;
                case 63: ret += " PULSE OUTPUT #1 VOLUME"; break;
                case 64: ret += " PULSE OUTPUT #2 VOLUME"; break;
                case 65: ret += " MOL % OF I-PENTANE"; break;
                case 66: ret += " MOL % OF N-PENTANE"; break;
                case 67: ret += " MOL % OF N-HEXANE"; break;
                case 68: ret += " MOL % OF N-HEPTANE"; break;
                case 69: ret += " MOL % OF N-OCTANE"; break;
                case 70: ret += " MOL % OF N-NONANE"; break;
                case 71: ret += " MOL % OF N-DECANE"; break;
                case 72: ret += " MOL % OF HELIUM"; break;
                case 73: ret += " MOL % OF ARGON"; break;
                // Codes 211 to 216 all share one label.
                case 211:
                case 212:
                case 213:
                case 214:
                case 215:
                case 216:
                    ret += " CALIBRATION DATA";
                    break;
                // Codes from 131 up carry generic labels such as " @ 4MA", which take their
                // meaning from the source name before the dash, for example "ANALOG IN 1 - @ 4MA".
                case 131: ret += " FAIL CODE"; break;
                case 132: ret += " @ 4MA"; break;
                case 133: ret += " @ 20MA"; break;
                case 134: ret += " MAINTENANCE"; break;
                case 135: ret += " OVERRIDE"; break;
                case 137: ret += " MAINTENANCE"; break;
                case 138: ret += " OVERRIDE"; break;
                case 139: ret += " LOW LIMIT"; break;
                case 140: ret += " HIGH LIMIT"; break;
                case 142: ret += " FLOWRATE THRESHOLD#1"; break;
                case 143: ret += " FLOWRATE THRESHOLD#2"; break;
                case 144: ret += " FLOWRATE THRESHOLD#3"; break;
                case 145: ret += " FLOWRATE THRESHOLD#4"; break;
                case 146: ret += " LINEAR.FACTOR#1"; break;
                case 147: ret += " LINEAR.FACTOR#2"; break;
                case 148: ret += " LINEAR.FACTOR#3"; break;
                case 149: ret += " LINEAR.FACTOR#4"; break;
                case 153: ret += " FLOWRATE DISPLAY"; break;
                case 154: ret += " CALCULATION TYPE"; break;
                case 155: ret += " Y FACTOR SELECT"; break;
            }

            // The decimal count from byte 3 is applied to the objects that Clone returns, not to
            // rowRegs.OldValue and rowRegs.NewValue directly. Both values are printed from those
            // returned objects.
            Register value1 = (Register)rowRegs.OldValue.Clone();
            value1.DecimalPlaces = dec;

            Register value2 = (Register)rowRegs.NewValue.Clone();
            value2.DecimalPlaces = dec;


            return ret + ", " + value1.GetStringValue() + ", " + value2.GetStringValue();

        }
    }
}
