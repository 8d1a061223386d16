/*
 * Checks register and driver rules that need no meter connection: byte order, date and time
 * formats, decimal scaling, character arrays, grouping of registers into read regions, request
 * frame layout, model and firmware texts, and unit texts. The private RegionInfo.FindModbusRegions
 * and ModbusDriver.BuildRtuFunctionPacket are reached by reflection. Register conversions and unit
 * texts read their byte order, float size and unit system from Global.MeterConfig, so each test
 * swaps a fresh configuration into that global and Dispose restores the saved one.
 */
using System;
using System.Linq;
using System.Reflection;
using BriveVan.Registers;
using RalneNo;
using Xunit;

namespace BriveVan.Tests
{
    /// <summary>
    /// Rules that need no meter: register conversions, region grouping, Modbus frames, model
    /// detection and unit texts. Each test works on a meter configuration of its own.
    /// </summary>
    [Collection("meter")]
    public class RulesTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body replaces the global, so this captures
        /// the configuration that Dispose restores.
        /// </summary>
        readonly MeterConfigRegisters _saved = Global.MeterConfig;
        readonly MeterConfigRegisters _config = new MeterConfigRegisters();

        public RulesTests()
        {
            Global.MeterConfig = _config;
        }

        public void Dispose()
        {
            Global.MeterConfig = _saved;
        }

        /// <summary>
        /// Builds an Int32 register at address 1 and stores the value, so that format tests differ
        /// only in how the value is shown.
        /// </summary>
        static Register Int32(int value, Register.RegisterFormat format = Register.RegisterFormat.None, int decimals = 0)
        {
            var register = new Register(1, decimals, format, "", RegisterType.Int32);
            register.SetValue(value);
            return register;
        }

        [Fact]
        public void WireBytesAreBigEndianAndLohiFloatsSwapWords()
        {
            var integer = new Register(1, RegisterType.Int32);
            // By default the bytes are big-endian: 00 01 E2 40 reads as 0x0001E240, which is
            // 123456, and GetModbusData returns the same bytes.
            integer.SetData(new byte[] { 0x00, 0x01, 0xE2, 0x40 });
            Assert.Equal(123456, integer.GetIntegerValue());
            Assert.Equal(new byte[] { 0x00, 0x01, 0xE2, 0x40 }, integer.GetModbusData());

            var hilo = new Register(1, RegisterType.Float);
            // 3F A0 00 00 is the IEEE single 1.25 (exponent 127, fraction 0.25) in the default
            // word order.
            hilo.SetData(new byte[] { 0x3F, 0xA0, 0x00, 0x00 });
            Assert.Equal(1.25f, hilo.GetFloatValue());

            // With LOHI the two 16-bit words swap places, so the low word 00 00 comes first, and
            // writing the value back keeps that wire order.
            _config.FloatRegisterOrder.SetValue((int)FloatByteOrder.LOHI);
            var lohi = new Register(1, RegisterType.Float);
            lohi.SetData(new byte[] { 0x00, 0x00, 0x3F, 0xA0 });
            Assert.Equal(1.25f, lohi.GetFloatValue());
            Assert.Equal(new byte[] { 0x00, 0x00, 0x3F, 0xA0 }, lohi.GetModbusData());
        }

        [Fact]
        public void SplitDateAndTimeFormats()
        {
            // Split formats read decimal digit pairs: 121426 gives 12, 14 and 26, shown month
            // first for the US format and day first otherwise. Four digits give two parts.
            Assert.Equal("12/14/26", Int32(121426, Register.RegisterFormat.DateUsSplit3).GetStringValue());
            Assert.Equal("14/12/26", Int32(121426, Register.RegisterFormat.DateSplit3).GetStringValue());
            Assert.Equal("31/12", Int32(1231, Register.RegisterFormat.DateUsSplit2).GetStringValue());
            Assert.Equal("10:15:30", Int32(101530, Register.RegisterFormat.TimeSplit3).GetStringValue());
            Assert.Equal("15:30", Int32(1530, Register.RegisterFormat.TimeSplit2).GetStringValue());
            // TimeInMinutes does not wrap at a day: 1500 minutes shows as 25:00. TimeInSeconds
            // splits 3725 into 1 hour, 2 minutes and 5 seconds.
            Assert.Equal("25:00", Int32(1500, Register.RegisterFormat.TimeInMinutes).GetStringValue());
            Assert.Equal("01:02:05", Int32(3725, Register.RegisterFormat.TimeInSeconds).GetStringValue());

            // A split date format on an Int16 register throws NotSupportedException.
            var shortDate = new Register(1, 0, Register.RegisterFormat.DateSplit3, "", RegisterType.Int16);
            Assert.Throws<NotSupportedException>(() => shortDate.GetStringValue());

            var minutes = new Register(1, 0, Register.RegisterFormat.TimeInMinutes, "", RegisterType.Int32);
            // Parsing into minutes drops the seconds: 1 h 30 min 59 s stores 90.
            minutes.SetStringValue("01:30:59");
            Assert.Equal(90, minutes.GetIntegerValue());
        }

        [Fact]
        public void DecimalPlacesScaleTheStoredValue()
        {
            // Two decimals store the value times 100, so 12.34 becomes 1234. GetFloatValue divides
            // it back, and non-numeric text throws FormatException.
            var register = new Register(1, 2, Register.RegisterFormat.None, "", RegisterType.Int32);
            register.SetStringValue("12.34");
            Assert.Equal(1234, register.GetIntegerValue());
            Assert.Equal(12.34f, register.GetFloatValue());
            Assert.Throws<FormatException>(() => register.SetStringValue("abc"));

            // On a Float register, 1.5 reads back unchanged despite the two decimals.
            var single = new Register(1, 2, Register.RegisterFormat.None, "", RegisterType.Float);
            single.SetStringValue("1.5");
            Assert.Equal(1.5f, single.GetFloatValue());
        }

        [Fact]
        public void CharArraysStopAtTheFirstZero()
        {
            // A size of 2 gives four bytes. A shorter string is padded with zeros, and reading
            // stops at the first zero.
            var text = new Register(1, 0, Register.RegisterFormat.None, "", RegisterType.CharArray, 2);
            text.SetStringValue("AB");
            Assert.Equal(new byte[] { (byte)'A', (byte)'B', 0, 0 }, text.GetModbusData());
            Assert.Equal("AB", text.GetStringValue());

            // Text longer than four bytes is cut to fit: LONGER is stored as LONG.
            text.SetStringValue("LONGER");
            Assert.Equal("LONG", text.GetStringValue());
        }

        static object[] Regions(params Register[] registers)
        {
            // RegionInfo is a private type nested in RegisterManager. Its static FindModbusRegions
            // takes the register array and returns an array of regions.
            Type regionInfo = typeof(RegisterManager).GetNestedType("RegionInfo", BindingFlags.NonPublic);
            var regions = (Array)regionInfo.GetMethod("FindModbusRegions").Invoke(null, new object[] { registers });
            return regions.Cast<object>().ToArray();
        }

        /// <summary>
        /// Renders a region as start+word count followed by the read kind, for example 100+51 Word.
        /// </summary>
        static string Describe(object region)
        {
            Type type = region.GetType();
            return type.GetProperty("StartAddress").GetValue(region) + "+" + type.GetProperty("WordSize").GetValue(region) +
                " " + type.GetProperty("RegisterSize").GetValue(region);
        }

        [Fact]
        public void RegionsGroupRegistersUpTo127WordsOfOneReadKind()
        {
            // The registers are given unsorted. Sorted, the Int32 at 101 covers 101 and 102, so
            // 100 to 150 forms one region of 51 words. Taking in 300 would need 201 words, more
            // than 127, so 300 opens a second region.
            var regions = Regions(new Register(150, RegisterType.Int16), new Register(100, RegisterType.Int16),
                new Register(101, RegisterType.Int32), new Register(300, RegisterType.Int16));
            Assert.Equal(new[] { "100+51 Word", "300+1 Word" }, regions.Select(Describe));

            // With One32Bits a float is one 32-bit register, a different read kind from the Int16,
            // so each gets its own region. With Two16Bits the float is two plain words, and 7020
            // to 7027 forms a single region of 8 words.
            _config.FloatRegisterSize.SetValue((int)FloatRegisterKind.One32Bits);
            regions = Regions(new Register(7020, RegisterType.Int16), new Register(7026, RegisterType.Float));
            Assert.Equal(new[] { "7020+1 Word", "7026+2 DoubleWord" }, regions.Select(Describe));

            _config.FloatRegisterSize.SetValue((int)FloatRegisterKind.Two16Bits);
            regions = Regions(new Register(7020, RegisterType.Int16), new Register(7026, RegisterType.Float));
            Assert.Equal(new[] { "7020+8 Word" }, regions.Select(Describe));
        }

        static byte[] Packet(ModbusFunctionCode function, int address, int count, byte[] data, bool send32BitCount)
        {
            // Calls the private static RTU request builder, always for unit 1.
            MethodInfo build = typeof(ModbusDriver).GetMethod("BuildRtuFunctionPacket", BindingFlags.NonPublic | BindingFlags.Static);
            return (byte[])build.Invoke(null, new object[] { function, 1, address, count, data, send32BitCount });
        }

        [Fact]
        public void RequestFramesCarryTheCountAndModbusCrc()
        {
            // A read frame is the unit, function 03, and the address and count as big-endian
            // words, followed by the CRC. Reading 10 words from address 0 ends in C5 CD.
            Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A, 0xC5, 0xCD }, Packet(ModbusFunctionCode.Read, 0, 10, null, false));
            // A write frame adds the byte count 04 after the word count, then the data bytes.
            Assert.Equal(new byte[] { 0x01, 0x10, 0x00, 0x01, 0x00, 0x02, 0x04, 0x00, 0x0A, 0x01, 0x02, 0x92, 0x30 },
                Packet(ModbusFunctionCode.Write, 1, 2, new byte[] { 0x00, 0x0A, 0x01, 0x02 }, false));
            // With send32BitCount, two words at 7026 (1B 72) go out with a count of 1.
            Assert.Equal(new byte[] { 0x01, 0x03, 0x1B, 0x72, 0x00, 0x01, 0x22, 0xF5 }, Packet(ModbusFunctionCode.Read, 7026, 2, null, true));
        }

        string Model(int tag, int version)
        {
            _config.ApplicationTag.SetValue(tag);
            _config.MayorVersion.SetValue(version);
            return _config.GetAppTagText();
        }

        [Fact]
        public void ModelComesFromTheTagAndMajorVersion()
        {
            // Tag 0 and unknown tags get fixed fallback texts, and the fallback for an unknown tag
            // names it. Tags 188 and 555 choose a model by major version, with a boundary between
            // 119 and 120 for the first and between 109 and 110 for the second. Tag 188 with
            // version 0 gives the same text as version 120.
            Assert.Equal("Unknown.", Model(0, 0));
            Assert.Equal("EPlus", Model(788, 0));
            Assert.Equal("App. Tag #4242", Model(4242, 0));
            Assert.Equal("SFC332LM", Model(188, 119));
            Assert.Equal("SFC3", Model(188, 120));
            Assert.Equal("SFC3", Model(188, 0));
            Assert.Equal("SFC5000", Model(188, 500));
            Assert.Equal("SFC322G Air", Model(555, 110));
            Assert.Equal("SFC332T", Model(555, 109));

            // The major version is split into two-digit parts, so 512 gives 05 and 12, and the
            // minor version 7 becomes 07.
            _config.MayorVersion.SetValue(512);
            _config.MinorVersion.SetValue(7);
            Assert.Equal("05.12.07", _config.GetFirmwareVersion());
        }

        [Fact]
        public void UnitTextsFollowTheUnitSystemAndUnitRegisters()
        {
            // The unit system stays at its default here, so pressure and differential pressure
            // give imperial texts even though metric units are set. Flow follows FlowUnits.
            _config.FlowUnits.SetValue((int)FlowUnit.Mcf);
            _config.MetricPressureUnits.SetValue((int)PressureUnit.Bar);
            _config.MetricDpUnits.SetValue((int)DpUnit.MBar);
            Assert.Equal("psig", Global.GetUnitText(UnitType.Pressure));
            Assert.Equal("inH2O", Global.GetUnitText(UnitType.DifferentialPressure));
            Assert.Equal("°F", Global.GetUnitText(UnitType.Temperature));
            Assert.Equal("Mcf", Global.GetUnitText(UnitType.LargeFlow));

            // After the switch to metric, the metric unit registers decide the texts, and a
            // register description built after the switch carries the metric unit.
            _config.UnitSystem.SetValue((int)UnitSystem.Metric);
            Assert.Equal("bar", Global.GetUnitText(UnitType.Pressure));
            Assert.Equal("mbar", Global.GetUnitText(UnitType.DifferentialPressure));
            Assert.Equal("kg/m3", Global.GetUnitText(UnitType.Density));
            Assert.Equal("Meter Average Pressure (bar)", new HourlyReportRegisters().MeterAveragePressure.Description);

            // An unknown unit system and UnitType.None both throw NotSupportedException.
            _config.UnitSystem.SetValue(7);
            Assert.Throws<NotSupportedException>(() => Global.GetUnitText(UnitType.Temperature));
            Assert.Throws<NotSupportedException>(() => Global.GetUnitText(UnitType.None));
        }
    }
}
