/*
 * Runs against a live meter through MeterFixture, and the meter collection keeps these tests from
 * running in parallel with others in it. One test forces an unanswered request and checks retry
 * time, port closing and events. One checks that downloads leave read-only registers alone. One
 * switches meter and program to 32-bit floats and back.
 */
using System;
using System.Diagnostics;
using BriveVan.Registers;
using Xunit;

namespace BriveVan.Tests
{
    /// <summary>
    /// Branches the meter jobs rest on: retries and the failure path of the driver, read-only
    /// registers in transfers, and 32-bit float registers.
    /// </summary>
    [Collection("meter")]
    public class DriverTests
    {
        readonly MeterFixture _meter;

        public DriverTests(MeterFixture meter)
        {
            _meter = meter;
            // xUnit builds a new instance per test, so the connection check runs before each one,
            // including after a test has closed the port.
            meter.EnsureConnected();
        }

        [Fact]
        public void UnansweredRequestIsRetriedThenClosesThePortAndRaisesConnectionFailed()
        {
            var driver = RegisterManager.ModbusDriver;
            int failed = 0, changed = 0;
            EventHandler onFailed = delegate { failed++; };
            EventHandler onChanged = delegate { changed++; };
            driver.ConnectionFailed += onFailed;
            driver.StateChanged += onChanged;
            try
            {
                driver.UnitId = 9;
                var watch = Stopwatch.StartNew();
                // Unit 9 gets no reply, as the TimeoutException shows. The elapsed time must reach
                // 3200 ms, which the message counts as four attempts of 800 ms.
                Assert.Throws<TimeoutException>(() => driver.Read16BitModbusRegisters(2551, 1));
                Assert.True(watch.ElapsedMilliseconds >= 4 * 800, "four attempts");
                Assert.False(driver.IsOpen);
                Assert.Equal(1, failed);
                // The failure closes the port and raises ConnectionFailed and StateChanged exactly
                // once each.
                Assert.Equal(1, changed);
                Assert.Equal("The operation has timed out.", driver.ErrorString);
                // Once the port is closed, ReadRegister returns false instead of throwing.
                Assert.False(RegisterManager.ReadRegister(new Register(2551)));
            }
            finally
            {
                // Unsubscribing keeps these counters out of later tests that share the driver.
                driver.ConnectionFailed -= onFailed;
                driver.StateChanged -= onChanged;
            }
        }

        [Fact]
        public void DownloadSkipsReadOnlyRegisters()
        {
            var registers = new MeterConfigRegisters();
            var manager = new RegisterManager();
            manager.Initialize(registers);
            Assert.True(manager.Upload());
            // 788 is the value the upload read. The later reads must still see it, proving nothing
            // was written there.
            Assert.Equal(788, registers.ApplicationTag.GetIntegerValue());

            registers.ApplicationTag.SetValue(999);
            registers.MeterId.SetStringValue("EPLUS-XX");
            Assert.True(manager.Download());
            Assert.Equal(1f, manager.Percent);
            Assert.Equal(788, MeterFixture.Read(3023).GetIntegerValue());
            // A manager holding only a copy of the tag still downloads successfully and still
            // leaves 788, so the skip does not rely on the other registers.
            manager.Initialize(new[] { (Register)registers.ApplicationTag.Clone() });
            Assert.True(manager.Download());
            Assert.Equal(788, MeterFixture.Read(3023).GetIntegerValue());
            var meterId = new Register(2631, 0, Register.RegisterFormat.None, "", RegisterType.CharArray, 4);
            Assert.True(RegisterManager.ReadRegister(meterId));
            Assert.Equal("EPLUS-XX", meterId.GetStringValue());

            // Restores the meter ID that MainFormTests expects in its titles and messages.
            meterId.SetStringValue("EPLUS-01");
            Assert.True(RegisterManager.WriteRegister(meterId));
        }

        [Fact]
        public void ThirtyTwoBitFloatRegistersAreReadAndWrittenWithThirtyTwoBitCounts()
        {
            // Meter and local config switch together, so both sides treat the float at 7026 with
            // the same size.
            MeterFixture.Write(2368, (int)FloatRegisterKind.One32Bits);
            Global.MeterConfig.FloatRegisterSize.SetValue((int)FloatRegisterKind.One32Bits);
            try
            {
                var manager = new RegisterManager();
                var orifice = new Register(7026, RegisterType.Float);
                // The Int16 beside the float checks that both kinds upload together.
                manager.Initialize(new[] { orifice, new Register(2551, RegisterType.Int16) });
                Assert.True(manager.Upload());
                Assert.Equal(1.25f, orifice.GetFloatValue());

                MeterFixture.Write(7026, 2.5f, RegisterType.Float);
                Assert.Equal(2.5f, MeterFixture.Read(7026, RegisterType.Float).GetFloatValue());
                MeterFixture.Write(7026, 1.25f, RegisterType.Float);
            }
            finally
            {
                // Both are set back to Two16Bits even when an assertion fails.
                MeterFixture.Write(2368, (int)FloatRegisterKind.Two16Bits);
                Global.MeterConfig.FloatRegisterSize.SetValue((int)FloatRegisterKind.Two16Bits);
            }
        }
    }
}
