/*
 * Builds the dialog and fills two labels: the program name with its assembly version, and either
 * the meter's application tag and firmware or Not connected. OK closes it through its
 * DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriveVan.Registers;

namespace BriveVan.Views
{
    /// <summary>
    /// Shows the program's name and version and, while connected, the meter's model and firmware.
    /// </summary>
    public class AboutDialog : Form
    {
        private Label _labelProgram;
        private Label _labelMeter;
        private Button _btnOk;

        public AboutDialog()
        {
            InitializeComponent();
            Global.SetupDialog(this);

            _labelProgram.Text = "BriveVan\r\nVersion " + typeof(AboutDialog).Assembly.GetName().Version;

            // Both checks must pass, so an open port with no meter configuration loaded still
            // shows Not connected.
            if (RegisterManager.ModbusDriver.IsOpen && Global.MeterConfig != null)
            {
                _labelMeter.Text = "Meter: " + Global.MeterConfig.GetAppTagText() +
                    "\r\nFirmware: " + Global.MeterConfig.GetFirmwareVersion();
            }
            else
            {
                _labelMeter.Text = "Not connected";
            }
        }

        private void InitializeComponent()
        {
            this._labelProgram = new Label();
            this._labelMeter = new Label();
            this._btnOk = new Button();
            // 
            // _labelProgram
            // 
            this._labelProgram.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this._labelProgram.Location = new Point(10, 20);
            this._labelProgram.Size = new Size(220, 40);
            this._labelProgram.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // _labelMeter
            // 
            this._labelMeter.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            this._labelMeter.Location = new Point(10, 80);
            this._labelMeter.Size = new Size(220, 40);
            this._labelMeter.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // _btnOk
            // 
            this._btnOk.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            this._btnOk.Location = new Point(85, 200);
            this._btnOk.Size = new Size(70, 22);
            this._btnOk.Text = "OK";
            this._btnOk.DialogResult = DialogResult.OK;
            // 
            // AboutDialog
            // 
            this.ClientSize = new Size(240, 268);
            this.Controls.Add(this._labelProgram);
            this.Controls.Add(this._labelMeter);
            this.Controls.Add(this._btnOk);
            this.AcceptButton = this._btnOk;
            this.Text = "About";
        }
    }
}
