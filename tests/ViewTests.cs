/*
 * Builds each tab view with Factory.CreateView and a RegisterManager made from that view type's
 * config registers. Each test then drives the view's buttons, menus and dialogs and checks both
 * the controls and the meter registers through MeterFixture. Config views derive from
 * ConfigUiBase; live views derive from BaseView, whose Activate turns their refresh timer on and
 * off. Controls are found by the address of the register they are bound to, through the private
 * _registerControlAsoc array. Tests that write to the meter put the first value back before they
 * end, because every test in the collection reads the same meter.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BriveVan.Registers;
using BriveVan.Views;
using Xunit;

namespace BriveVan.Tests
{
    /// <summary>
    /// The tab views, built and joined to their registers as MainForm.CreateView does, against the
    /// meter stand-in.
    /// </summary>
    [Collection("meter")]
    public class ViewTests
    {
        readonly MeterFixture _meter;

        public ViewTests(MeterFixture meter)
        {
            _meter = meter;
            meter.EnsureConnected();
        }

        /// <summary>
        /// Config views and live views take the manager through different Initialize methods, and
        /// any other view type fails the cast.
        /// </summary>
        static void Host(RegisterViewType type, Action<Control> body)
        {
            Ui.Host(() => Factory.CreateView(type), view =>
            {
                var manager = new RegisterManager();
                manager.Initialize(Factory.CreateConfigRegisters(type));
                if (view is ConfigUiBase)
                    ((ConfigUiBase)view).Initialize(manager);
                else
                    ((BaseView)view).Initialize(manager);
            }, body);
        }

        /// <summary>
        /// Returns the control bound to the register at address. First throws if no control is
        /// bound to it.
        /// </summary>
        static Control ControlOf(Control view, int address)
        {
            return Ui.Field<RegisterControlAsoc[]>(view, "_registerControlAsoc").First(asoc => asoc.Register.Address == address).Control;
        }

        const string Overwrite = "This action will overwrite the actual values on the FC with the ones you entered, are you sure you want to continue?";

        [Fact]
        public void MeterTabUploadsAndDownloadsTheConfiguration()
        {
            Host(RegisterViewType.MeterConfig, view =>
            {
                // Upload reads every bound register into its control, and enum registers show as
                // their texts.
                Ui.Click(Ui.Find<Button>(view, "Upload"));
                Assert.Equal("EPLUS-01", ControlOf(view, 2631).Text);
                Assert.Equal("1", ControlOf(view, 2551).Text);
                Assert.Equal("16 Bits", ControlOf(view, 2368).Text);
                Assert.Equal("Hi/Lo", ControlOf(view, 2369).Text);
                Assert.Equal("0.6", ControlOf(view, 4377).Text);
                Assert.Equal(1, ((ComboBox)ControlOf(view, 2662)).SelectedIndex);
                Assert.NotNull(Ui.Find<Label>(view, "EPlus"));

                // 0.65 is stored as 650000, the value times a million. Download writes only after
                // its confirmation is answered Yes.
                ControlOf(view, 4377).Text = "0.65";
                Assert.Equal(new[] { Overwrite }, Ui.Answer(() => Ui.Click(Ui.Find<Button>(view, "Download")), DialogResult.Yes));
                Assert.Equal(650000, MeterFixture.Read(4377, RegisterType.Int32).GetIntegerValue());

                // Text that does not convert stops the download with an error naming the value.
                // Afterwards the register goes back to 600000, the 0.6 seen on upload.
                ControlOf(view, 4377).Text = "abc";
                string message = Ui.Answer(() => Ui.Click(Ui.Find<Button>(view, "Download"))).Single();
                Assert.StartsWith("Error converting value: abc", message);
                MeterFixture.Write(4377, 600000, RegisterType.Int32);
            });
        }

        [Fact]
        public void Aga8DetailsDialogsUploadAndDownload()
        {
            Host(RegisterViewType.MeterConfig, view =>
            {
                // The density combo index picks the details dialog: indexes 1, 2 and 3 open the
                // three view types listed below, each hosted as the dialog's first control.
                var density = (ComboBox)ControlOf(view, 2662);
                Button details = Ui.Find<Button>(view, "...");
                var shown = new System.Collections.Generic.List<string>();
                foreach (int type in new[] { 1, 2, 3 })
                {
                    density.SelectedIndex = type;
                    Ui.Answer(() => Ui.Click(details), DialogResult.Yes, dialog =>
                    {
                        Control aga = dialog.Controls[0];
                        Ui.Click(Ui.Find<Button>(aga, "Upload"));
                        shown.Add(aga.GetType().Name + " " + Ui.Field<RegisterControlAsoc[]>(aga, "_registerControlAsoc")[0].Control.Text);
                        if (type == 1)
                        {
                            // Only the first dialog is edited: 1030 is written as 10300000, a
                            // scale of 10,000, and 10250000 is restored after the loop.
                            ControlOf(aga, 4657).Text = "1030";
                            Ui.Click(Ui.Find<Button>(aga, "Download"));
                        }
                        dialog.Close();
                    });
                }
                Assert.Equal(new[] { "Aga8Gross1ConfigView 1025", "Aga8Gross2ConfigView 95", "Aga8DetailedConfigView 0" }, shown);
                Assert.Equal(10300000, MeterFixture.Read(4657, RegisterType.Int32).GetIntegerValue());
                MeterFixture.Write(4657, 10250000, RegisterType.Int32);
            });
        }

        [Fact]
        public void SnapshotRefreshesWhileShownAndChangesTheOrificeId()
        {
            Host(RegisterViewType.SnapshotView, view =>
            {
                Assert.IsType<SnapshotViewEplus>(view);
                ((BaseView)view).Activate(true);
                // The labels carry the current unit texts.
                Assert.Equal("DP (inH2O)", Ui.Field<Label>(view, "_labelDp").Text);
                Assert.Equal("Gross (Mcf)", Ui.Field<Label>(view, "_labelGrossFlow").Text);
                var dp = Ui.Field<TextBox>(view, "_textBoxDp");
                // Activating the view starts the refresh timer, and Pump waits until a read fills
                // the DP box.
                Assert.True(Ui.Pump(() => dp.Text == "25.5"));
                Assert.Equal("12/14/26", Ui.Field<TextBox>(view, "_textBoxDate").Text);

                // The DP register holds the value times 10,000, so 261000 shows as 26.1 on the
                // next refresh.
                MeterFixture.Write(9095, 261000, RegisterType.Int32);
                Assert.True(Ui.Pump(() => dp.Text == "26.1"));
                // Left while an upload is under way: the finished upload does not start the timer.
                var timer = Ui.Field<Timer>(view, "_timerRead");
                Assert.True(Ui.Pump(() => !timer.Enabled));
                ((BaseView)view).Activate(false);
                MeterFixture.Write(9095, 255000, RegisterType.Int32);

                // The orifice id dialog writes the float at 7026 and updates the box, and 1.25 is
                // restored afterwards. With the view inactive, the timer stays off for 2.5
                // seconds.
                Ui.Answer(() => Ui.Click(Ui.Find<Button>(view, ">")), DialogResult.OK, dialog =>
                {
                    ((ChangeSingleValue)dialog).ValueText = "1.5";
                    Ui.Click(Ui.Find<Button>(dialog, "Apply"));
                });
                Assert.Equal("1.5", Ui.Field<TextBox>(view, "_textBoxOrificeId").Text);
                Assert.Equal(1.5f, MeterFixture.Read(7026, RegisterType.Float).GetFloatValue());
                MeterFixture.Write(7026, 1.25f, RegisterType.Float);
                Assert.False(Ui.Pump(() => timer.Enabled, 2500));
            });
        }

        [Fact]
        public void StandardSnapshotLayoutForOtherModels()
        {
            // A tag other than 788 gets the standard SnapshotView instead of SnapshotViewEplus,
            // and the tag is restored in finally.
            Global.MeterConfig.ApplicationTag.SetValue(738);
            try
            {
                Host(RegisterViewType.SnapshotView, view =>
                {
                    Assert.IsType<SnapshotView>(view);
                    ((BaseView)view).Activate(true);
                    var pressure = Ui.Field<TextBox>(view, "_textBoxP");
                    Assert.True(Ui.Pump(() => pressure.Text == "150.25"));
                    Assert.Equal("Pressure (psig)", Ui.Field<Label>(view, "_labelPressure").Text);
                    ((BaseView)view).Activate(false);
                    // Pumps for 1.5 seconds on a condition that never holds, so queued messages
                    // run before the tag is restored.
                    Ui.Pump(() => false, 1500);
                });
            }
            finally
            {
                Global.MeterConfig.ApplicationTag.SetValue(788);
            }
        }

        static void Calibrate(Control snapshot, int sensor, string menu, Action<Form> onDialog, params string[] messages)
        {
            // Puts the chosen sensor's entry from _calibrationInfo into the private selection
            // field, then clicks the named context menu item. Every message box is answered Yes,
            // and the messages are returned in order.
            Array sensors = Ui.Field<Array>(snapshot, "_calibrationInfo");
            snapshot.GetType().GetField("_lastCalibrationInfoSelected", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(snapshot, sensors.GetValue(sensor));
            MenuItem item = Ui.Field<ContextMenu>(snapshot, "_contextMenuCalibration").MenuItems.Cast<MenuItem>().Single(m => m.Text == menu);
            Assert.Equal(messages, Ui.Answer(() => item.PerformClick(), DialogResult.Yes, onDialog));
        }

        [Fact]
        public void CalibrationResetOffsetAndFull()
        {
            Host(RegisterViewType.SnapshotView, view =>
            {
                // Sensor 0 is differential pressure. Its register 2881 is set to 9 first, so the
                // reset to 0 is visible.
                MeterFixture.Write(2881, 9);
                Calibrate(view, 0, "Reset Calibration", null, "Calibration reseted on Differential pressure succesful");
                Assert.Equal(0, MeterFixture.Read(2881).GetIntegerValue());

                // Offset calibration on sensor 1, pressure, writes 151.5 as 15150 to 4619 and the
                // Offset command to 2882.
                Calibrate(view, 1, "Offset Calibration", dialog =>
                {
                    Control offset = dialog.Controls[0];
                    Assert.Equal("Pressure - Offset calibration", dialog.Text);
                    Ui.Field<TextBox>(offset, "_textBoxInputValue").Text = "151.5";
                    Ui.Click(Ui.Find<Button>(offset, "Set"));
                }, "Offset Calibration Successful.");
                Assert.Equal(15150, MeterFixture.Read(4619, RegisterType.Int32).GetIntegerValue());
                Assert.Equal((int)CalibrationCommand.Offset, MeterFixture.Read(2882).GetIntegerValue());

                // Full calibration on sensor 2 takes two points. Point 1 sends LowPoint to 2883;
                // point 2 writes 212 as 21200 to 4621 and then sends HighPoint.
                Calibrate(view, 2, "Full Calibration", dialog =>
                {
                    Control full = dialog.Controls[0];
                    Ui.Field<TextBox>(full, "_textBoxInputValue1").Text = "32";
                    Ui.Click(Ui.Find<Button>(full, "Set point 1"));
                    Assert.Equal((int)CalibrationCommand.LowPoint, MeterFixture.Read(2883).GetIntegerValue());
                    Ui.Field<TextBox>(full, "_textBoxInputValue2").Text = "212";
                    Ui.Click(Ui.Find<Button>(full, "Set point 2"));
                }, "Full Calibration Successful.");
                Assert.Equal(21200, MeterFixture.Read(4621, RegisterType.Int32).GetIntegerValue());
                Assert.Equal((int)CalibrationCommand.HighPoint, MeterFixture.Read(2883).GetIntegerValue());

                // Cancelling a full calibration midway warns that defaults will be set. Answering
                // Yes resets sensor 0, so 2881 returns to 0.
                Calibrate(view, 0, "Full Calibration", dialog => Ui.Click(Ui.Find<Button>(dialog.Controls[0], "Cancel")),
                    "You are in the middle of a calibration sequence.\r\nIf you decide to abort now, the calibration will be set to default values.\r\nDo you want to Cancel Calibration anyway?",
                    "Calibration reseted on Differential pressure succesful");
                Assert.Equal(0, MeterFixture.Read(2881).GetIntegerValue());
            });
        }

        [Fact]
        public void PlungerShowsCountersAndResetsAfterYes()
        {
            Host(RegisterViewType.PlungerLiftView, view =>
            {
                ((BaseView)view).Activate(true);
                var stage = Ui.Field<TextBox>(view, "_textBoxCurrentStage");
                // While active, the refresh fills the stage. After deactivation, a 1.5 second pump
                // lets the last refresh settle before the counters and the 20 travel times are
                // checked.
                Assert.True(Ui.Pump(() => stage.Text == "On cycle"));
                ((BaseView)view).Activate(false);
                Ui.Pump(() => false, 1500);
                Assert.Equal("120", Ui.Field<TextBox>(view, "_textBoxComplete").Text);
                var travel = Ui.Field<ListView>(view, "_listViewTravelTime");
                Assert.Equal(20, travel.Items.Count);
                Assert.Equal("00:10:07", travel.Items[19].SubItems[1].Text);

                // Answering No leaves the counter at 120, and Yes zeroes all three statistics
                // counters.
                Ui.Answer(() => Ui.Click(Ui.Field<Button>(view, "_btnResetStatistics")), DialogResult.No);
                Assert.Equal(120, MeterFixture.Read(4253, RegisterType.Int32).GetIntegerValue());
                Ui.Answer(() => Ui.Click(Ui.Field<Button>(view, "_btnResetStatistics")), DialogResult.Yes);
                Assert.Equal(new[] { 0, 0, 0 }, new[] { 4253, 4255, 4257 }.Select(a => MeterFixture.Read(a, RegisterType.Int32).GetIntegerValue()));
                // The open time reset zeroes 4259. The cycle and early-arrival resets write 1,
                // which shows because 2608 is set to 5 first.
                Ui.Answer(() => Ui.Click(Ui.Field<Button>(view, "_btnResetOpenTime")), DialogResult.Yes);
                Assert.Equal(0, MeterFixture.Read(4259, RegisterType.Int32).GetIntegerValue());
                MeterFixture.Write(2608, 5);
                Ui.Answer(() => Ui.Click(Ui.Field<Button>(view, "_buttonResetCycle")), DialogResult.Yes);
                Assert.Equal(1, MeterFixture.Read(2608).GetIntegerValue());
                Ui.Answer(() => Ui.Click(Ui.Field<Button>(view, "_btnResetEarlyArrival")), DialogResult.Yes);
                Assert.Equal(1, MeterFixture.Read(2647).GetIntegerValue());
            });
        }

        [Fact]
        public void PlungerConfigUploadsEditsTimesAndDownloads()
        {
            Host(RegisterViewType.PlungerLiftConfig, view =>
            {
                Assert.IsType<PlungerLiftConfigUi>(view);
                Ui.Click(Ui.Find<Button>(view, "Upload"));
                // 4339 holds seconds shown as h:m:s, so 1800 appears as 00:30:00.
                Assert.Equal("00:30:00", ControlOf(view, 4339).Text);
                Assert.Equal("02:00", ControlOf(view, 4347).Text);
                Assert.True(((CheckBox)ControlOf(view, 2606)).Checked);
                var autoTimer = Ui.Field<CheckBox>(view, "_checkBoxAutoTimeEnable");
                // Toggling twice checks that the edit button follows the check box both ways, and
                // leaves the box as uploaded.
                for (int i = 0; i < 2; i++)
                {
                    autoTimer.Checked = !autoTimer.Checked;
                    Assert.Equal(autoTimer.Checked, Ui.Field<Button>(view, "_btnEditAutoOn").Enabled);
                }

                // 45 minutes and 10 seconds show as 00:45:10 and download as 45*60+10 = 2710
                // seconds. 1800 is restored afterwards.
                Ui.Answer(() => Ui.Click(Ui.Field<Button>(view, "_btnEditOn")), DialogResult.OK, dialog =>
                {
                    Ui.Field<NumericUpDown>(dialog, "_numericMinutes").Value = 45;
                    Ui.Field<NumericUpDown>(dialog, "_numericSeconds").Value = 10;
                    Ui.Click(Ui.Field<Button>(dialog, "_btnAccept"));
                });
                Assert.Equal("00:45:10", ControlOf(view, 4339).Text);

                Ui.Answer(() => Ui.Click(Ui.Find<Button>(view, "Download")), DialogResult.Yes);
                Assert.Equal(2710, MeterFixture.Read(4339, RegisterType.Int32).GetIntegerValue());
                MeterFixture.Write(4339, 1800, RegisterType.Int32);
            });
        }

        [Fact]
        public void StorageSettingsEnableCustomFieldsOnlyInCustomMode()
        {
            Host(RegisterViewType.CustomStorage, view =>
            {
                Ui.Click(Ui.Find<Button>(view, "Upload"));
                // Mode index 1 enables the custom fields. Index 0 disables both 2663 and 2664, and
                // Download writes 0 before the test restores 1.
                var mode = (ComboBox)ControlOf(view, 2668);
                Assert.Equal(1, mode.SelectedIndex);
                Assert.Equal("2", ControlOf(view, 2663).Text);
                Assert.True(ControlOf(view, 2663).Enabled);

                mode.SelectedIndex = 0;
                Assert.False(ControlOf(view, 2663).Enabled);
                Assert.False(ControlOf(view, 2664).Enabled);
                Ui.Answer(() => Ui.Click(Ui.Find<Button>(view, "Download")), DialogResult.Yes);
                Assert.Equal(0, MeterFixture.Read(2668).GetIntegerValue());
                MeterFixture.Write(2668, 1);
            });
        }

        [Fact]
        public void ModbusTabReadsAndWritesOneRegister()
        {
            // The Modbus tab needs no register manager, and its Initialize takes no arguments.
            Ui.Run(delegate
            {
                using (var view = new ModbusDriverView())
                {
                    view.Initialize();
                    var address = Ui.Field<TextBox>(view, "txtRegister");
                    var type = Ui.Field<ComboBox>(view, "cmbType");
                    var value = Ui.Field<TextBox>(view, "txtValue");

                    address.Text = "3023";
                    // Type index 0 reads 3023 as an integer and shows 788.
                    type.SelectedIndex = 0;
                    Ui.Click(Ui.Field<Button>(view, "btnReadModbusReg"));
                    Assert.Equal("788", value.Text);

                    address.Text = "7026";
                    // Type index 2 is a float. 2.5 is written, the box is cleared, and a read
                    // shows 2.5 again; 1.25 is restored afterwards.
                    type.SelectedIndex = 2;
                    value.Text = "2.5";
                    Ui.Click(Ui.Field<Button>(view, "btnWriteModbusReg"));
                    value.Text = "";
                    Ui.Click(Ui.Field<Button>(view, "btnReadModbusReg"));
                    Assert.Equal("2.5", value.Text);
                    MeterFixture.Write(7026, 1.25f, RegisterType.Float);

                    // An address that does not parse is refused with a message.
                    address.Text = "x";
                    Assert.Equal(new[] { "Please enter a valid register address" },
                        Ui.Answer(() => Ui.Click(Ui.Field<Button>(view, "btnReadModbusReg"))));

                    // Reading address 10000 leaves the value box empty.
                    address.Text = "10000";
                    type.SelectedIndex = 0;
                    value.Text = "";
                    Ui.Click(Ui.Field<Button>(view, "btnReadModbusReg"));
                    Assert.Equal("", value.Text);
                }
            });
        }
    }
}
