/*
 * Runs a one-point calibration as a BaseView. InitializeRegisters receives the
 * CalibrationRegisters and titles the view from their variable. ActualizeUi keeps the read-only
 * live box current. Set hands the typed value and the Offset command to
 * FullCalibrationView.SetCalibration.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriveVan.Registers;

namespace BriveVan.Views
{
    /// <summary>
    /// One-point sibling of FullCalibrationView: the user enters one reference value while watching
    /// the live reading, and Set writes it followed by the offset command.
    /// </summary>
    public class OffsetCalibrationView : BaseView
    {
        private Label label1;
        private Label label2;
        private Label label3;
        private TextBox _textBoxLiveReading;
        private TextBox _textBoxInputValue;
        private Button _buttonApply;
        private Button _buttonCancel;

        private CalibrationRegisters _calibrationRegisters;

        public OffsetCalibrationView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this._textBoxLiveReading = new TextBox();
            this._textBoxInputValue = new TextBox();
            this._buttonApply = new Button();
            this._buttonCancel = new Button();
            // 
            // label1
            // 
            this.label1.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this.label1.Location = new Point(22, 18);
            this.label1.Size = new Size(191, 60);
            this.label1.Text = "For an offset calibration one reference value must be entered. Once the live reading is steady type in the induced value and press the Set button.";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this.label2.Location = new Point(16, 114);
            this.label2.Size = new Size(95, 15);
            this.label2.Text = "Live reading";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this.label3.Location = new Point(16, 134);
            this.label3.Size = new Size(95, 15);
            this.label3.Text = "Reference value";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _textBoxLiveReading
            // 
            this._textBoxLiveReading.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxLiveReading.Location = new Point(117, 111);
            this._textBoxLiveReading.ReadOnly = true;
            this._textBoxLiveReading.Size = new Size(55, 18);
            this._textBoxLiveReading.Text = "0.0";
            // 
            // _textBoxInputValue
            // 
            this._textBoxInputValue.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxInputValue.Location = new Point(117, 131);
            this._textBoxInputValue.Size = new Size(55, 18);
            this._textBoxInputValue.Text = "0.0";
            // 
            // _buttonApply
            // 
            this._buttonApply.Font = new Font("Tahoma", 7F, FontStyle.Bold);
            this._buttonApply.Location = new Point(57, 174);
            this._buttonApply.Size = new Size(60, 17);
            this._buttonApply.Text = "Set";
            this._buttonApply.Click += new EventHandler(this.ButtonApplyClick);
            // 
            // _buttonCancel
            // 
            this._buttonCancel.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._buttonCancel.Location = new Point(123, 174);
            this._buttonCancel.Size = new Size(60, 17);
            this._buttonCancel.Text = "Cancel";
            this._buttonCancel.Click += new EventHandler(this.ButtonCancelClick);
            // 
            // OffsetCalibrationView
            // 
            this.ClientSize = new Size(240, 294);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._textBoxLiveReading);
            this.Controls.Add(this._textBoxInputValue);
            this.Controls.Add(this._buttonApply);
            this.Controls.Add(this._buttonCancel);
            this.Text = "OffsetCalibrationView";
        }

        protected override void InitializeRegisters(BaseRegisters baseRegisters)
        {
            // The cast throws for any other BaseRegisters type, so this view must be given
            // CalibrationRegisters.
            _calibrationRegisters = (CalibrationRegisters)baseRegisters;

            Text = string.Format("{0} - Offset calibration", _calibrationRegisters.VariableRegister.Description);
        }

        /// <summary>
        /// Refreshes the live reading so the user can wait until it is steady.
        /// </summary>
        protected override void ActualizeUi()
        {
            _textBoxLiveReading.Text = _calibrationRegisters.VariableRegister.GetStringValue();
        }

        private void ButtonApplyClick(object sender, EventArgs e)
        {
            // The write happens in FullCalibrationView.SetCalibration. On false nothing closes, so
            // the user can change the value and press Set again.
            if (FullCalibrationView.SetCalibration(_textBoxInputValue, CalibrationCommand.Offset, _calibrationRegisters))
            {
                MessageBox.Show("Offset Calibration Successful.");
                CloseDialog(DialogResult.OK);
            }
        }

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            CloseDialog(DialogResult.Cancel);
        }
    }
}
