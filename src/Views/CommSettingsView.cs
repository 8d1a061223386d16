/*
 * A Windows Forms container control for editing the serial-port and Modbus unit settings of the
 * shared RegisterManager.ModbusDriver, which it persists under the LocalMachine registry key
 * DFC\Comm. Initialize loads the stored values (or defaults) into the controls and pushes them to
 * the driver. Any edit enables Apply and Cancel. Apply pushes the UI values to the driver and
 * saves them only if that succeeds, while Cancel reloads the controls from the driver's live port.
 * Two extra buttons pick a Bluetooth virtual port through a dialog and write unit id 1 to the
 * device.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using OpenNETCF.Win32;
using OpenNETCF.IO.Ports;
using InTheHand.Net.Bluetooth;
using System.Threading;


using BriveVan.Registers;
namespace BriveVan.Views
{
    public class CommSettingsView : System.Windows.Forms.ContainerControl
    {

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        internal System.Windows.Forms.TextBox txtDataBits;
        /// <summary>
        /// The selected index is cast straight to the Parity enum and back, so the item order None,
        /// Odd, Even must line up with that enum's numeric values.
        /// </summary>
        internal System.Windows.Forms.ComboBox cmbParity;
        /// <summary>
        /// The registry stores this combo's index, but ApplyCurrentUiSettings parses the selected
        /// item's text, so both must stay consistent with the item list.
        /// </summary>
        internal System.Windows.Forms.ComboBox cmbBaudRate;
        /// <summary>
        /// Item i is COM(i+1); the Bluetooth handler relies on this when it selects PortIndex - 1.
        /// </summary>
        internal System.Windows.Forms.ComboBox cmbPortName;
        internal System.Windows.Forms.Label label14;
        internal System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button btnCancelCommSettings;
        internal System.Windows.Forms.TextBox txtUnitId;
        internal System.Windows.Forms.Label label24;
        internal System.Windows.Forms.Label label27;
        internal System.Windows.Forms.Label label28;
        private System.Windows.Forms.Button btnApplyCommSettings;
        internal System.Windows.Forms.Label label23;
        internal System.Windows.Forms.Label label17;
        internal System.Windows.Forms.Label label16;
        /// <summary>
        /// Hidden at runtime, yet still loaded, saved and applied to both read and write buffer
        /// sizes.
        /// </summary>
        internal System.Windows.Forms.TextBox txtBufferSize;
        internal System.Windows.Forms.Label label26;
        internal System.Windows.Forms.TextBox txtTimeout;
        /// <summary>
        /// The index is cast directly to the StopBits enum, so the item order "0", "1", "2", "1.5"
        /// must match that enum's numeric values.
        /// </summary>
        internal System.Windows.Forms.ComboBox cmbStopBits;
        private System.Windows.Forms.Button _btnBlueToothVirtualPort;
        private System.Windows.Forms.Button _btnResetUnitId;
        internal System.Windows.Forms.Label label25;

        /// <summary>
        /// Settings are not loaded here; Initialize must be called once the control is in place.
        /// </summary>
        public CommSettingsView()
            : base()
        {

            //This call is required by the Windows.Forms Designer.
            InitializeComponent();
         

        }

        /// <summary>
        /// Every input's change event goes to CommSettingsChanged, so values set from code
        /// (loading, Cancel, Bluetooth selection) also enable Apply and Cancel unless a later call
        /// disables them.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtDataBits = new System.Windows.Forms.TextBox();
            this.cmbParity = new System.Windows.Forms.ComboBox();
            this.cmbBaudRate = new System.Windows.Forms.ComboBox();
            this.cmbPortName = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.btnCancelCommSettings = new System.Windows.Forms.Button();
            this.txtUnitId = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.btnApplyCommSettings = new System.Windows.Forms.Button();
            this.label23 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.txtBufferSize = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.txtTimeout = new System.Windows.Forms.TextBox();
            this.cmbStopBits = new System.Windows.Forms.ComboBox();
            this.label25 = new System.Windows.Forms.Label();
            this._btnBlueToothVirtualPort = new System.Windows.Forms.Button();
            this._btnResetUnitId = new System.Windows.Forms.Button();
            this.txtDataBits.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.txtDataBits.Location = new System.Drawing.Point(49, 64);
            this.txtDataBits.Size = new System.Drawing.Size(60, 18);
            this.txtDataBits.TextChanged += new System.EventHandler(this.CommSettingsChanged);
            this.cmbParity.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.cmbParity.Items.Add("None");
            this.cmbParity.Items.Add("Odd");
            this.cmbParity.Items.Add("Even");
            this.cmbParity.Location = new System.Drawing.Point(49, 84);
            this.cmbParity.Size = new System.Drawing.Size(60, 19);
            this.cmbParity.SelectedIndexChanged += new System.EventHandler(this.CommSettingsChanged);
            this.cmbBaudRate.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.cmbBaudRate.Items.Add("9600");
            this.cmbBaudRate.Location = new System.Drawing.Point(49, 43);
            this.cmbBaudRate.Size = new System.Drawing.Size(60, 19);
            this.cmbBaudRate.SelectedIndexChanged += new System.EventHandler(this.CommSettingsChanged);
            this.cmbPortName.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.cmbPortName.Items.Add("COM1");
            this.cmbPortName.Items.Add("COM2");
            this.cmbPortName.Items.Add("COM3");
            this.cmbPortName.Items.Add("COM4");
            this.cmbPortName.Items.Add("COM5");
            this.cmbPortName.Items.Add("COM6");
            this.cmbPortName.Items.Add("COM7");
            this.cmbPortName.Items.Add("COM8");
            this.cmbPortName.Items.Add("COM9");
            this.cmbPortName.Location = new System.Drawing.Point(49, 22);
            this.cmbPortName.Size = new System.Drawing.Size(60, 19);
            this.cmbPortName.SelectedIndexChanged += new System.EventHandler(this.CommSettingsChanged);
            this.label14.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label14.Location = new System.Drawing.Point(3, 25);
            this.label14.Size = new System.Drawing.Size(64, 16);
            this.label14.Text = "Name";
            this.label15.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.label15.Location = new System.Drawing.Point(3, 10);
            this.label15.Size = new System.Drawing.Size(80, 10);
            this.label15.Text = "Comm Settings";
            this.btnCancelCommSettings.Enabled = false;
            this.btnCancelCommSettings.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.btnCancelCommSettings.Location = new System.Drawing.Point(183, 152);
            this.btnCancelCommSettings.Size = new System.Drawing.Size(50, 18);
            this.btnCancelCommSettings.Text = "Cancel";
            this.btnCancelCommSettings.Click += new System.EventHandler(this.btnCancelCommSettings_Click);
            this.txtUnitId.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.txtUnitId.Location = new System.Drawing.Point(49, 124);
            this.txtUnitId.Size = new System.Drawing.Size(60, 18);
            this.txtUnitId.TextChanged += new System.EventHandler(this.CommSettingsChanged);
            this.label24.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label24.Location = new System.Drawing.Point(3, 46);
            this.label24.Size = new System.Drawing.Size(64, 16);
            this.label24.Text = "Baud Rate";
            this.label27.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.label27.Location = new System.Drawing.Point(3, 109);
            this.label27.Size = new System.Drawing.Size(101, 11);
            this.label27.Text = "Modbus Settings";
            this.label28.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label28.Location = new System.Drawing.Point(3, 128);
            this.label28.Size = new System.Drawing.Size(31, 14);
            this.label28.Text = "Unit id";
            this.btnApplyCommSettings.Enabled = false;
            this.btnApplyCommSettings.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.btnApplyCommSettings.Location = new System.Drawing.Point(127, 152);
            this.btnApplyCommSettings.Size = new System.Drawing.Size(50, 18);
            this.btnApplyCommSettings.Text = "Apply";
            this.btnApplyCommSettings.Click += new System.EventHandler(this.btnApplyCommSettings_Click);
            this.label23.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label23.Location = new System.Drawing.Point(3, 67);
            this.label23.Size = new System.Drawing.Size(56, 16);
            this.label23.Text = "Data Bits";
            this.label17.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label17.Location = new System.Drawing.Point(3, 87);
            this.label17.Size = new System.Drawing.Size(48, 16);
            this.label17.Text = "Parity";
            this.label16.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label16.Location = new System.Drawing.Point(116, 46);
            this.label16.Size = new System.Drawing.Size(56, 16);
            this.label16.Text = "Stop Bits";
            this.txtBufferSize.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.txtBufferSize.Location = new System.Drawing.Point(173, 84);
            this.txtBufferSize.Size = new System.Drawing.Size(60, 18);
            this.txtBufferSize.Visible = false;
            this.txtBufferSize.TextChanged += new System.EventHandler(this.CommSettingsChanged);
            this.label26.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label26.Location = new System.Drawing.Point(116, 87);
            this.label26.Size = new System.Drawing.Size(56, 16);
            this.label26.Text = "Buffer size";
            this.label26.Visible = false;
            this.txtTimeout.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.txtTimeout.Location = new System.Drawing.Point(173, 64);
            this.txtTimeout.Size = new System.Drawing.Size(60, 18);
            this.txtTimeout.TextChanged += new System.EventHandler(this.CommSettingsChanged);
            this.cmbStopBits.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.cmbStopBits.Items.Add("0");
            this.cmbStopBits.Items.Add("1");
            this.cmbStopBits.Items.Add("2");
            this.cmbStopBits.Items.Add("1.5");
            this.cmbStopBits.Location = new System.Drawing.Point(173, 43);
            this.cmbStopBits.Size = new System.Drawing.Size(60, 19);
            this.cmbStopBits.SelectedIndexChanged += new System.EventHandler(this.CommSettingsChanged);
            this.label25.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label25.Location = new System.Drawing.Point(116, 67);
            this.label25.Size = new System.Drawing.Size(64, 16);
            this.label25.Text = "Timeout(ms)";
            this._btnBlueToothVirtualPort.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._btnBlueToothVirtualPort.Location = new System.Drawing.Point(115, 22);
            this._btnBlueToothVirtualPort.Size = new System.Drawing.Size(118, 18);
            this._btnBlueToothVirtualPort.Text = "Use Bluetooth port";
            this._btnBlueToothVirtualPort.Click += new System.EventHandler(this._btnBlueToothVirtualPort_Click);
            this._btnResetUnitId.Enabled = true;
            this._btnResetUnitId.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._btnResetUnitId.Location = new System.Drawing.Point(110, 124);
            this._btnResetUnitId.Size = new System.Drawing.Size(12, 18);
            this._btnResetUnitId.Text = "R";
            this._btnResetUnitId.Click += new System.EventHandler(this._btnResetUnitId_Click);

            //
            // CommSettingsView
            //

            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this._btnResetUnitId);
            this.Controls.Add(this._btnBlueToothVirtualPort);
            this.Controls.Add(this.txtTimeout);
            this.Controls.Add(this.txtDataBits);
            this.Controls.Add(this.cmbParity);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.cmbBaudRate);
            this.Controls.Add(this.label25);
            this.Controls.Add(this.cmbPortName);
            this.Controls.Add(this.cmbStopBits);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label26);
            this.Controls.Add(this.btnCancelCommSettings);
            this.Controls.Add(this.txtBufferSize);
            this.Controls.Add(this.txtUnitId);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.label27);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.label28);
            this.Controls.Add(this.btnApplyCommSettings);
            this.Text = "CommSettings";

        }

        /// <summary>
        /// Controls must be filled before they are applied to the driver. On success the apply step
        /// disables the buttons that the loading just enabled; on failure a message is shown and
        /// they stay enabled.
        /// </summary>
        internal void Initialize()
        {
            RetrieveCommSettings();
            ApplyCurrentUiSettings();
        }

        /// <summary>
        /// Each setting gets its own subkey holding a value named "Key". Combos store their
        /// selected index as an integer (except the port, stored as text), and text boxes store
        /// their raw string. Errors are shown in a message box, not rethrown.
        /// </summary>
        private void SaveCommSettings()
        {
            RegistryKey regKey = null;
            try
            {
                regKey = Registry.LocalMachine.CreateSubKey("DFC\\Comm");    
                regKey.CreateSubKey("Port").SetValue("Key", this.cmbPortName.Text);
                regKey.CreateSubKey("StopBits").SetValue("Key", this.cmbStopBits.SelectedIndex);
                regKey.CreateSubKey("Parity").SetValue("Key", this.cmbParity.SelectedIndex);
                regKey.CreateSubKey("Baud").SetValue("Key", this.cmbBaudRate.SelectedIndex);
                regKey.CreateSubKey("DataBits").SetValue("Key", this.txtDataBits.Text);
                regKey.CreateSubKey("Timeout").SetValue("Key", this.txtTimeout.Text);
                regKey.CreateSubKey("BufferSz").SetValue("Key", this.txtBufferSize.Text);
                regKey.CreateSubKey("UnitID").SetValue("Key", this.txtUnitId.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (regKey != null)
                    regKey.Close();
            }

        }
        /// <summary>
        /// Reads back the layout written by SaveCommSettings. A missing value returns null, so
        /// ToString throws, and a non-integer stored for an index fails the cast. Either failure
        /// drops into the catch, which resets every field to defaults, including ones already read.
        /// </summary>
        private void RetrieveCommSettings()
        {
            RegistryKey regKey = null;
            try
            {
                regKey = Registry.LocalMachine.CreateSubKey("DFC\\Comm");
                this.cmbPortName.Text = regKey.CreateSubKey("Port").GetValue("Key").ToString();
                this.cmbStopBits.SelectedIndex = (int)regKey.CreateSubKey("StopBits").GetValue("Key");
                this.cmbParity.SelectedIndex = (int)regKey.CreateSubKey("Parity").GetValue("Key");
                this.cmbBaudRate.SelectedIndex = (int)regKey.CreateSubKey("Baud").GetValue("Key");
                this.txtDataBits.Text = regKey.CreateSubKey("DataBits").GetValue("Key").ToString();
                this.txtTimeout.Text = regKey.CreateSubKey("Timeout").GetValue("Key").ToString();
                this.txtBufferSize.Text = regKey.CreateSubKey("BufferSz").GetValue("Key").ToString();
                this.txtUnitId.Text = regKey.CreateSubKey("UnitID").GetValue("Key").ToString();
            }
            catch
            {
                // Defaults: COM4, stop-bits index 1 ("1"), parity None, 9600 baud, 8 data bits,
                // 3000 ms timeout, 4096-byte buffer, unit id 1.
                this.cmbPortName.Text = "COM4";
                this.cmbStopBits.SelectedIndex = 1;
                this.cmbParity.SelectedIndex = 0;
                this.cmbBaudRate.SelectedIndex = 0;
                this.txtDataBits.Text = "8";
                this.txtTimeout.Text = "3000";
                this.txtBufferSize.Text = "4096";
                this.txtUnitId.Text = "1";
            }
            finally
            {
                if (regKey != null)
                    regKey.Close();
            }
        }

        #region Events and Actions


        private void CommSettingsChanged(object sender, EventArgs e)
        {
            ActualizeSettingsControls(true);
        }

        /// <summary>
        /// True marks unapplied edits and enables Apply and Cancel; false disables both.
        /// </summary>
        private void ActualizeSettingsControls(bool newData)
        {
            this.btnApplyCommSettings.Enabled = newData;
            this.btnCancelCommSettings.Enabled = newData;
        }

        private void btnCancelCommSettings_Click(object sender, EventArgs e)
        {
            ShowCurrentSettings();
        }
        /// <summary>
        /// Driver port names carry a trailing colon that is stripped here, so "COM4:" shows as
        /// "COM4", the reverse of ApplyCurrentUiSettings. The buttons are disabled last because
        /// each assignment above re-enables them through CommSettingsChanged.
        /// </summary>
        internal void ShowCurrentSettings()
        {
            this.cmbPortName.Text = RegisterManager.ModbusDriver.SerialPort.PortName.TrimEnd(':');
            this.cmbBaudRate.SelectedItem = RegisterManager.ModbusDriver.SerialPort.BaudRate.ToString();
            this.cmbParity.SelectedIndex = (int)RegisterManager.ModbusDriver.SerialPort.Parity;
            this.txtDataBits.Text = RegisterManager.ModbusDriver.SerialPort.DataBits.ToString();
            this.cmbStopBits.SelectedIndex = (int)RegisterManager.ModbusDriver.SerialPort.StopBits;
            this.txtTimeout.Text = RegisterManager.ModbusDriver.SerialPort.ReadTimeout.ToString();
            this.txtBufferSize.Text = RegisterManager.ModbusDriver.SerialPort.ReadBufferSize.ToString();
            this.txtUnitId.Text = RegisterManager.ModbusDriver.UnitId.ToString();
            ActualizeSettingsControls(false);
        }

        /// <summary>
        /// Saving happens only after every field parsed and was accepted by the driver.
        /// </summary>
        private void btnApplyCommSettings_Click(object sender, EventArgs e)
        {
            if (ApplyCurrentUiSettings())
                SaveCommSettings();
        }

        /// <summary>
        /// Most port properties are assigned only when they differ from the driver's current
        /// values; PortName and UnitId are always assigned. A parse error (empty or non-numeric
        /// text, or no baud item selected) or a setter exception stops partway. Properties already
        /// assigned keep their new values, a message is shown, false is returned, and the buttons
        /// stay enabled.
        /// </summary>
        private bool ApplyCurrentUiSettings()
        {

            try
            {
                int Value = int.Parse(this.txtDataBits.Text);
                if (Value != RegisterManager.ModbusDriver.SerialPort.DataBits)
                {
                    RegisterManager.ModbusDriver.SerialPort.DataBits = Value;
                }
                if (this.cmbStopBits.SelectedIndex != (int)RegisterManager.ModbusDriver.SerialPort.StopBits)
                {
                    RegisterManager.ModbusDriver.SerialPort.StopBits = (OpenNETCF.IO.Ports.StopBits)this.cmbStopBits.SelectedIndex;
                }
                Value = int.Parse((string)this.cmbBaudRate.SelectedItem);
                if (Value != RegisterManager.ModbusDriver.SerialPort.BaudRate)
                {
                    RegisterManager.ModbusDriver.SerialPort.BaudRate = Value;
                }
                if (this.cmbParity.SelectedIndex != (int)RegisterManager.ModbusDriver.SerialPort.Parity)
                {
                    RegisterManager.ModbusDriver.SerialPort.Parity = (OpenNETCF.IO.Ports.Parity)this.cmbParity.SelectedIndex;
                }
                // Adds the colon the driver's port names use, e.g. "COM4" becomes "COM4:".
                RegisterManager.ModbusDriver.SerialPort.PortName = this.cmbPortName.Text + ":";

                Value = int.Parse(this.txtTimeout.Text);
                if (Value != RegisterManager.ModbusDriver.SerialPort.ReadTimeout)
                {
                    // One timeout value is shared by reads and writes.
                    RegisterManager.ModbusDriver.SerialPort.ReadTimeout = Value;
                    RegisterManager.ModbusDriver.SerialPort.WriteTimeout = Value;
                }
                Value = int.Parse(this.txtBufferSize.Text);
                if (Value != RegisterManager.ModbusDriver.SerialPort.ReadBufferSize)
                {
                    RegisterManager.ModbusDriver.SerialPort.ReadBufferSize = Value;
                    RegisterManager.ModbusDriver.SerialPort.WriteBufferSize = Value;
                }
                RegisterManager.ModbusDriver.UnitId = int.Parse(this.txtUnitId.Text);
                ActualizeSettingsControls(false);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The driver is closed before the Bluetooth object is created and the dialog opens. The
        /// dialog's owner is taken as the MainForm three parents up, so this control must sit at
        /// that nesting depth.
        /// </summary>
        private void _btnBlueToothVirtualPort_Click(object sender, EventArgs e)
        {
            using (VirtualCommSelection mfrm = new VirtualCommSelection())
            {
                RegisterManager.ModbusDriver.Close();
                BluetoothManager.CreateBluetoothObject();
                mfrm.Initialize((MainForm)this.Parent.Parent.Parent, true);
                mfrm.ShowDialog();
                
                // Show only virtual port if activated
                try
                {
                    // Only when nActiveStackProtocol is 0 and a virtual port exists is a port
                    // selected, e.g. PortIndex 5 gives index 4, "COM5". That selection only marks
                    // the settings as edited; Apply must still be pressed. Exceptions are ignored.
                    if (BluetoothManager.nActiveStackProtocol == 0)
                    {
                        if (BluetoothManager.GetCurrentVirtualPort() != null)
                        {
                            this.cmbPortName.SelectedIndex = BluetoothManager.GetCurrentVirtualPort().PortIndex - 1;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        private void _btnResetUnitId_Click(object sender, EventArgs e)
        {
            this.ResetUnitId();
        }

        /// <summary>
        /// Opens the driver and writes 1 to the unit-id register. It reports failure only when the
        /// write fails and the driver's UnitId is not 0, so with UnitId 0 a failed write still
        /// reports success. The txtUnitId box and the driver's UnitId are left unchanged.
        /// </summary>
        private bool ResetUnitId()
        {
            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                try
                {
                    RegisterManager.ModbusDriver.Open();
                }
                catch
                {
                    MessageBox.Show("Unable to open port, please check current comm settings.");
                    return false;
                }
                Register aReg = Factory.GetNewUnitIdRegister();
                aReg.SetValue(1);
                if (RegisterManager.WriteRegister(aReg) == false && 
                    RegisterManager.ModbusDriver.UnitId != 0)
                {
                    MessageBox.Show("Connection test failed");
                    return false;
                }
                MessageBox.Show("The unit Id was reset to 1");
                return true;
            }
            finally
            {
                // Runs on every path, including the early returns, so the wait cursor is always
                // cleared.
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }
        #endregion
    }
}
