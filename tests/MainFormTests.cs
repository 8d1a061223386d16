/*
 * Drives MainForm on a live meter through WithMainForm, which builds, shows and tears down a fresh
 * window around each test body. The tests cover the first layout, connecting and disconnecting,
 * and the messages shown on failed connects. They also cover Bluetooth device choice, the
 * integrated-keyboard setting across two windows, and the About texts before and after connecting.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using BriveVan.Registers;
using BriveVan.Views;
using Xunit;

namespace BriveVan.Tests
{
    /// <summary>
    /// Jobs started from the main window: start, connect, Bluetooth, keyboard setting and About.
    /// </summary>
    [Collection("meter")]
    public class MainFormTests
    {
        readonly MeterFixture _meter;

        public MainFormTests(MeterFixture meter)
        {
            // Unlike DriverTests, the constructor does not connect; WithMainForm calls
            // EnsureConnected each time it runs.
            _meter = meter;
        }

        /// <summary>
        /// Opens the main window with the driver's read timeout kept short, runs the body, then
        /// closes the window and everything it made.
        /// </summary>
        void WithMainForm(Action<MainForm> body)
        {
            _meter.EnsureConnected();
            Ui.Run(delegate
            {
                var form = new MainForm();
                try
                {
                    RegisterManager.ModbusDriver.SerialPort.ReadTimeout = 300;
                    form.Show();
                    // DoEvents handles the messages queued by Show before the body inspects the
                    // window.
                    Application.DoEvents();
                    body(form);
                }
                finally
                {
                    // The plunger config view is kept across reconnects, as the Connect test
                    // shows, so it is disposed along with the form when one was made.
                    Control configUi = Ui.Field<Control>(form, "_plungerLiftConfigUi");
                    form.Close();
                    form.Dispose();
                    if (configUi != null)
                        configUi.Dispose();
                    // Cleared so the next window starts fresh; ReportView, for one, drops progress
                    // and result updates while Global.Closing is true.
                    Global.Closing = false;
                }
            });
        }

        [Fact]
        public void MainWindowOpensWithItsTabsAndPictures()
        {
            WithMainForm(form =>
            {
                var tabs = Ui.Field<TabControl>(form, "tabControlMain");
                Assert.Equal(new Size(240, 268), tabs.Size);
                Assert.Equal(new[] { "Main", "Meter", "Snapshot", "Plunger", "Storage", "Reports", "Modbus", "Settings" },
                    tabs.TabPages.Cast<TabPage>().Select(page => page.Text));
                Assert.Equal(new Size(76, 84), Ui.Field<PictureBox>(form, "pictureBox1").Image.Size);
                Assert.Equal(new Size(173, 52), Ui.Field<PictureBox>(form, "pictureBox2").Image.Size);
                // A new window shows Disconnected until its own Connect runs.
                Assert.Equal("Disconnected", Ui.Field<Label>(form, "_labelConnection").Text);
            });
        }

        [Fact]
        public void ConnectUploadsTheMeterAndBuildsItsViewsThenDisconnects()
        {
            WithMainForm(form =>
            {
                // Closing the driver first makes Connect open the port itself.
                RegisterManager.ModbusDriver.Close();
                Assert.True(form.Connect());
                Assert.Equal("EPLUS-01", form.Text);
                Assert.Equal("Connected to EPLUS-01", Ui.Field<Label>(form, "_labelConnection").Text);
                Assert.IsType<SnapshotViewEplus>(Ui.Field<Control>(form, "_snapshotView"));
                Assert.IsType<PlungerLiftView>(Ui.Field<Control>(form, "_plungerLiftView"));
                Assert.IsType<CustomStoreConfig>(Ui.Field<Control>(form, "_customStorageConfigView"));
                // Of the tab pages, only Main reports Visible right after connecting.
                Assert.Equal(new[] { "Main" }, Ui.Field<TabControl>(form, "tabControlMain").TabPages.Cast<TabPage>()
                    .Where(page => page.Visible).Select(page => page.Text));

                Button connect = Ui.Field<Button>(form, "_btnConnectMain");
                Assert.Equal("Disconnect", connect.Text);
                // The same button disconnects, and both _btnConnectMain and _btnConnect return to
                // Connect.
                Ui.Click(connect);
                Assert.False(RegisterManager.ModbusDriver.IsOpen);
                Assert.Equal("Connect", connect.Text);
                Assert.Equal("Connect", Ui.Field<Button>(form, "_btnConnect").Text);

                Control configUi = Ui.Field<Control>(form, "_plungerLiftConfigUi");
                Ui.Answer(() => Assert.True(form.Connect()));
                // Reconnecting keeps the same plunger config view instance rather than building a
                // new one.
                Assert.Same(configUi, Ui.Field<Control>(form, "_plungerLiftConfigUi"));

                // The kept plunger config view opens one editor per press of an E button.
                int editors = 0;
                Ui.Answer(() => Ui.Click(Ui.Field<Button>(configUi, "_btnEditOn")), DialogResult.OK, dialog =>
                {
                    editors++;
                    dialog.DialogResult = DialogResult.Cancel;
                });
                Assert.Equal(1, editors);
            });
        }

        [Fact]
        public void ConnectSaysWhyItFailed()
        {
            WithMainForm(form =>
            {
                // COM9: cannot be opened, giving one message. Then COM4: with unit 9 gives two
                // messages in this order and leaves the port closed.
                RegisterManager.ModbusDriver.Close();
                RegisterManager.ModbusDriver.SerialPort.PortName = "COM9:";
                Assert.Equal(new[] { "Unable to open port, please check current comm settings" },
                    Ui.Answer(() => Assert.False(form.Connect())));

                RegisterManager.ModbusDriver.SerialPort.PortName = "COM4:";
                RegisterManager.ModbusDriver.UnitId = 9;
                Assert.Equal(new[] { "Connection with the device failed, please check the device is ready.", "Connection test failed" },
                    Ui.Answer(() => Assert.False(form.Connect())));
                Assert.False(RegisterManager.ModbusDriver.IsOpen);
            });
        }

        [Fact]
        public void BluetoothConnectsTheOnlyMeterOrTheOneChosen()
        {
            // A second meter, METER-02, runs on COM5: for the parts that need two devices.
            var second = _meter.StartMeter("COM5:", "METER-02");
            try
            {
                WithMainForm(form =>
                {
                    // The Broadcom stack falls back to COM8 where its registry key is absent.
                    BluetoothManager.nActiveStackProtocol = 1;
                    Assert.Equal(8, BluetoothManager.GetOutboundCOMPort());
                    BluetoothManager.nActiveStackProtocol = 0;

                    // With the second meter stopped, the find button connects directly and shows a
                    // single success message.
                    _meter.StopMeter(second);
                    Assert.Equal(new[] { "Succesfully connected to EPLUS-01" },
                        Ui.Answer(() => Ui.Click(Ui.Field<Button>(form, "_btnFindDevice"))));
                    Assert.Equal("COM8:", RegisterManager.ModbusDriver.SerialPort.PortName);

                    second = _meter.StartMeter("COM5:", "METER-02");
                    string[] listed = null;
                    var commSettings = Ui.Field<CommSettingsView>(form, "_commSettingsView");
                    Ui.Answer(() => Ui.Click(Ui.Find<Button>(commSettings, "Use Bluetooth port")), DialogResult.OK, dialog =>
                    {
                        var devices = Ui.Field<ListView>(dialog, "_listViewDevices");
                        listed = devices.Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
                        // Index 1 is METER-02, as the list assertion below shows.
                        devices.Items[1].Selected = true;
                        Ui.Click(Ui.Field<Button>(dialog, "_btnConnect"));
                    });
                    Assert.Equal(new[] { "EPLUS-01", "METER-02" }, listed);
                    Assert.Equal("METER-02", Global.MeterName);
                    Assert.Equal("COM7:", RegisterManager.ModbusDriver.SerialPort.PortName);
                    // The driver keeps the colon in COM7:, while the combo shows COM7.
                    Assert.Equal("COM7", commSettings.cmbPortName.Text);
                });
            }
            finally
            {
                _meter.StopMeter(second);
                // Runs even when the body fails, after the second meter is stopped.
                BluetoothManager.DestroyCurrentVirtualPort();
            }
        }

        [Fact]
        public void IntegratedKeyboardHidesTheMenuAndIsRemembered()
        {
            bool hidden = false;
            WithMainForm(form =>
            {
                var box = Ui.Field<CheckBox>(form, "_checkBoxIntegratedKeyboard");
                // Flipping from the current state lets the test pass from either starting value.
                box.Checked = !box.Checked;
                hidden = box.Checked;
                // Checked hides the menu: ShowFormMenu goes false and the form's Menu becomes
                // null.
                Assert.Equal(!hidden, Global.ShowFormMenu);
                Assert.Equal(hidden, form.Menu == null);
            });
            // A second window must read the same setting back, showing that it outlives the first
            // window.
            WithMainForm(form =>
            {
                Assert.Equal(hidden, Ui.Field<CheckBox>(form, "_checkBoxIntegratedKeyboard").Checked);
                Assert.Equal(hidden, form.Menu == null);
            });
        }

        [Fact]
        public void AboutShowsTheProgramAndTheConnectedMeter()
        {
            WithMainForm(form =>
            {
                string[] texts = null;
                Action about = () => Ui.Answer(() => Ui.Click(Ui.Field<Button>(form, "_btnAbout")), DialogResult.OK, dialog =>
                {
                    // Labels come in the order AboutDialog adds them, program first, so texts[1]
                    // is the meter label.
                    texts = dialog.Controls.OfType<Label>().Select(label => label.Text).ToArray();
                    dialog.DialogResult = DialogResult.OK;
                });

                RegisterManager.ModbusDriver.Close();
                about();
                Assert.Equal(new[] { "BriveVan\r\nVersion 1.0.0.0", "Not connected" }, texts);

                // After Connect the port is open and a meter configuration is present, so the
                // meter line appears.
                Assert.True(form.Connect());
                about();
                Assert.Equal("Meter: EPlus\r\nFirmware: 05.12.07", texts[1]);
            });
        }
    }
}
