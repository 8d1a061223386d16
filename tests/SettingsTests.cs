/*
 * Exercises CommSettingsView on the shared Modbus driver. The first test clears the saved
 * settings, checks the defaults the view loads and applies to the serial port, then edits, applies
 * and cancels, and reopens the view to see what was kept. The second test drives the button that
 * resets the unit id. Every view is built fresh and initialized, so a reopened view shows only
 * what was saved.
 */
using System.Windows.Forms;
using BriveVan.Registers;
using BriveVan.Views;
using Xunit;

namespace BriveVan.Tests
{
    /// <summary>
    /// Settings tab: comm settings (job 2) and the unit id reset (job 3).
    /// </summary>
    [Collection("meter")]
    public class SettingsTests
    {
        readonly MeterFixture _meter;

        public SettingsTests(MeterFixture meter)
        {
            _meter = meter;
            meter.EnsureConnected();
        }

        static void WithSettings(System.Action<CommSettingsView> body)
        {
            Ui.Host(() => new CommSettingsView(), view => view.Initialize(), body);
        }

        [Fact]
        public void CommSettingsStartFromDefaultsAndApplySavesThem()
        {
            // Deleting the key tree, which raises no error if it is absent, makes the view start
            // from defaults. The tree is deleted again at the end so that later runs start the
            // same way.
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree("DFC\\Comm", false);
            var port = RegisterManager.ModbusDriver.SerialPort;
            WithSettings(view =>
            {
                Assert.Equal(new[] { "COM4", "9600", "8", "None", "1", "3000", "1" }, new[] { view.cmbPortName.Text,
                    view.cmbBaudRate.Text, view.txtDataBits.Text, view.cmbParity.Text, view.cmbStopBits.Text, view.txtTimeout.Text, view.txtUnitId.Text });
                // The serial port receives the port name with a trailing colon.
                Assert.Equal("COM4:", port.PortName);
                Assert.Equal(3000, port.ReadTimeout);
                Assert.Equal(OpenNETCF.IO.Ports.StopBits.One, port.StopBits);
                Button apply = Ui.Find<Button>(view, "Apply");
                Button cancel = Ui.Find<Button>(view, "Cancel");
                // Apply stays disabled until a field changes, and it is disabled again after
                // applying.
                Assert.False(apply.Enabled);

                view.txtTimeout.Text = "500";
                Assert.True(apply.Enabled && cancel.Enabled);
                Ui.Click(apply);
                Assert.Equal(500, port.ReadTimeout);
                Assert.False(apply.Enabled);

                // Cancel restores the last applied value and leaves the driver's unit id at 1.
                view.txtUnitId.Text = "7";
                Ui.Click(cancel);
                Assert.Equal("1", view.txtUnitId.Text);
                Assert.Equal(1, RegisterManager.ModbusDriver.UnitId);
                Ui.Click(apply);
                Assert.Equal("COM4:", port.PortName);
            });
            // A new view reads the applied timeout of 500 back from the registry.
            WithSettings(view => Assert.Equal("500", view.txtTimeout.Text));
            WithSettings(view =>
            {
                // Data bits that do not parse show the parse error, keep Apply enabled and leave
                // the stored value at 8. Each setting sits in its own subkey under the value name
                // Key.
                view.txtDataBits.Text = "x";
                Assert.Equal(new[] { "Input string was not in a correct format." }, Ui.Answer(() => Ui.Click(Ui.Find<Button>(view, "Apply"))));
                Assert.True(Ui.Find<Button>(view, "Apply").Enabled);
                Assert.Equal("8", Microsoft.Win32.Registry.LocalMachine.OpenSubKey("DFC\\Comm\\DataBits").GetValue("Key"));
            });
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree("DFC\\Comm", false);
        }

        [Fact]
        public void ResetUnitIdWritesOneOrSaysTheTestFailed()
        {
            // Register 2551 is set to 7 so that the reset has something to change.
            MeterFixture.Write(2551, 7);
            WithSettings(view =>
            {
                // With unit 0 and a 300 ms timeout, the button reports that the id was reset to 1.
                RegisterManager.ModbusDriver.SerialPort.ReadTimeout = 300;
                RegisterManager.ModbusDriver.UnitId = 0;
                Assert.Equal(new[] { "The unit Id was reset to 1" }, Ui.Answer(() => Ui.Click(Ui.Find<Button>(view, "R"))));

                // Reading back as unit 1 shows that 2551 now holds 1.
                RegisterManager.ModbusDriver.UnitId = 1;
                RegisterManager.ModbusDriver.Open();
                Assert.Equal(1, MeterFixture.Read(2551).GetIntegerValue());

                // Unit 9 gets no answer, so the button reports that the connection test failed.
                RegisterManager.ModbusDriver.UnitId = 9;
                Assert.Equal(new[] { "Connection test failed" }, Ui.Answer(() => Ui.Click(Ui.Find<Button>(view, "R"))));
            });
        }
    }
}
