/*
 * A two-step calibration dialog for one variable: InitializeRegisters receives the calibration
 * registers and starts at step one, where the user enters a low reference value, then at step two
 * a high one. SetCalibration writes the typed value to the calibration register and then the
 * matching command to the command register. _isFirstPoint tracks the active step, and
 * AdjustControls swaps which input box is enabled, which step text is shown and the button
 * caption. ActualizeUi refreshes the live reading, and a confirmed cancel writes command 0 through
 * ResetCalibration before closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriveVan.Registers;

namespace BriveVan.Views
{
	// Summary description for FullCalibrationView.
	public class FullCalibrationView : BaseView
	{
		private Label _labelStep2;
		private Label _labelStep1;
		private Button _buttonCancel;
		private Button _buttonApply;
		private TextBox _textBoxInputValue2;
		private Label label4;
		private TextBox _textBoxLiveReading;
		private Label label5;
		private Label label6;
		private TextBox _textBoxInputValue1;
		private Label label7;
		private Label label1;

		private CalibrationRegisters _calibrationRegisters;
		/// <summary>
		/// True while the low point is awaited; it turns false only after the low point has been
		/// written successfully.
		/// </summary>
		private bool _isFirstPoint;

		//lest form designer crying
		public FullCalibrationView()
		{
			InitializeComponent();
		}

		protected override void Dispose(Boolean disposing)
		{
			base.Dispose (disposing);
		}
		#region
		// This method is required by the Smart Device Designer. Do not remove/modify.
		private void InitializeComponent()
		{
			this.label1 = new Label();
			this._labelStep2 = new Label();
			this._labelStep1 = new Label();
			this._buttonCancel = new Button();
			this._buttonApply = new Button();
			this._textBoxInputValue2 = new TextBox();
			this.label4 = new Label();
			this._textBoxLiveReading = new TextBox();
			this.label5 = new Label();
			this.label6 = new Label();
			this._textBoxInputValue1 = new TextBox();
			this.label7 = new Label();

			// 
			// label1
			// 
			this.label1.Font = new Font("Tahoma", 7F, FontStyle.Regular);
			this.label1.Location = new Point(22, 18);
			this.label1.Size = new Size(191, 38);
			this.label1.Text = "For a full calibration two reference values must be entered. (generally low and high range).";
			this.label1.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// _labelStep2
			// 
			this._labelStep2.Font = new Font("Tahoma", 7F, FontStyle.Regular);
			this._labelStep2.Location = new Point(22, 59);
			this._labelStep2.Size = new Size(191, 49);
			this._labelStep2.Text = "STEP 2 - Now induce the second reference value.\n Once the live reading is steady type in the reference value and press the Set Button.";
			this._labelStep2.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// _labelStep1
			// 
			this._labelStep1.Font = new Font("Tahoma", 7F, FontStyle.Regular);
			this._labelStep1.Location = new Point(22, 56);
			this._labelStep1.Size = new Size(191, 49);
			this._labelStep1.Text = "STEP 1 - Please induce the first reference value in the input. Once the live reading is steady type in the induced value and press the Set button.";
			this._labelStep1.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// _buttonCancel
			// 
			this._buttonCancel.Font = new Font("Tahoma", 7F, FontStyle.Regular);
			this._buttonCancel.Location = new Point(123, 174);
			this._buttonCancel.Size = new Size(60, 17);
			this._buttonCancel.Text = "Cancel";
			this._buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
			// 
			// _buttonApply
			// 
			this._buttonApply.Font = new Font("Tahoma", 7F, FontStyle.Bold);
			this._buttonApply.Location = new Point(57, 174);
			this._buttonApply.Size = new Size(60, 17);
			this._buttonApply.Text = "Set point 1";
			this._buttonApply.Click += new System.EventHandler(this.ButtonApplyClick);
			// 
			// _textBoxInputValue2
			// 
			this._textBoxInputValue2.Font = new Font("Tahoma", 7F, FontStyle.Regular);
			this._textBoxInputValue2.Location = new Point(117, 150);
			this._textBoxInputValue2.Size = new Size(55, 18);
			this._textBoxInputValue2.Text = "0.0";
			// 
			// label4
			// 
			this.label4.Font = new Font("Tahoma", 7F, FontStyle.Regular);
			this.label4.Location = new Point(16, 154);
			this.label4.Size = new Size(95, 15);
			this.label4.Text = "Calibration point 2";
			this.label4.TextAlign = ContentAlignment.MiddleRight;
			// 
			// _textBoxLiveReading
			// 
			this._textBoxLiveReading.Font = new Font("Tahoma", 7F, FontStyle.Regular);
			this._textBoxLiveReading.Location = new Point(117, 111);
			this._textBoxLiveReading.ReadOnly = true;
			this._textBoxLiveReading.Size = new Size(55, 18);
			this._textBoxLiveReading.Text = "0.0";
			// 
			// label5
			// 
			this.label5.Font = new Font("Tahoma", 7F, FontStyle.Regular);
			this.label5.Location = new Point(16, 134);
			this.label5.Size = new Size(95, 15);
			this.label5.Text = "Calibration point 1";
			this.label5.TextAlign = ContentAlignment.MiddleRight;
			// 
			// label6
			// 
			this.label6.Font = new Font("Tahoma", 7F, FontStyle.Regular);
			this.label6.Location = new Point(22, 199);
			this.label6.Size = new Size(191, 49);
			this.label6.Text = "For Example, if 4mA were induced in the input and the live reading shows 3.8, type in 4 to adjust the flow computer's reading value.";
			this.label6.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// _textBoxInputValue1
			// 
			this._textBoxInputValue1.Font = new Font("Tahoma", 7F, FontStyle.Regular);
			this._textBoxInputValue1.Location = new Point(117, 131);
			this._textBoxInputValue1.Size = new Size(55, 18);
			this._textBoxInputValue1.Text = "0.0";
			// 
			// label7
			// 
			this.label7.Font = new Font("Tahoma", 7F, FontStyle.Regular);
			this.label7.Location = new Point(16, 114);
			this.label7.Size = new Size(95, 15);
			this.label7.Text = "Live reading";
			this.label7.TextAlign = ContentAlignment.MiddleRight;
			// 
			// FullCalibrationView
			// 
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this._textBoxInputValue1);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this._buttonCancel);
			this.Controls.Add(this._buttonApply);
			this.Controls.Add(this._textBoxInputValue2);
			this.Controls.Add(this.label4);
			this.Controls.Add(this._textBoxLiveReading);
			this.Controls.Add(this.label5);
			this.Controls.Add(this._labelStep2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this._labelStep1);
			this.Text = "FullCalibrationView";
		}
		#endregion

		protected override void InitializeRegisters(BaseRegisters baseRegisters)
		{
			_calibrationRegisters = (CalibrationRegisters)baseRegisters;

			Text = string.Format("{0} - Full calibration", _calibrationRegisters.VariableRegister.Description);
			// Each new set of registers restarts the sequence at step one.
			_isFirstPoint = true;
			AdjustControls(_isFirstPoint);
		}

		private void SetCaption(string value)
		{
			if(Parent is Form)
				((Form)Parent).Text = value;
		}

		protected override void ActualizeUi()
		{
			// Shows the variable register's current value as text in the read-only live box.
			_textBoxLiveReading.Text = _calibrationRegisters.VariableRegister.GetStringValue();
		}

		private void ButtonCancelClick(object sender, EventArgs e)
		{
			DialogResult dr = MessageBox.Show("You are in the middle of a calibration sequence.\r\n" +
				"If you decide to abort now, the calibration will be set to default values.\r\n" +
				"Do you want to Cancel Calibration anyway?", "Calibration",
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

			if(dr == DialogResult.Yes)
			{
				ResetCalibration(_calibrationRegisters);
				CloseDialog(DialogResult.Cancel);
			}
		}

		public static bool ResetCalibration(CalibrationRegisters calibrationRegisters)
		{
			bool success;

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// Writing 0 to the command register is how a reset is requested; the write result
				// is reported to the user and also returned.
				calibrationRegisters.CommandRegister.SetValue(0);
				success = RegisterManager.WriteRegister(calibrationRegisters.CommandRegister);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			if(success)
				MessageBox.Show(string.Format("Calibration reseted on {0} succesful", calibrationRegisters.VariableRegister.Description));
			else
				MessageBox.Show(string.Format("Unable to reset calibration for {0}", calibrationRegisters.VariableRegister.Description));

			return success;
		}

		private void ButtonApplyClick(object sender, EventArgs e)
		{
			if(_isFirstPoint)
			{
				// If this fails, the view stays on step one so the user can retry.
				bool success = SetCalibration(_textBoxInputValue1, CalibrationCommand.LowPoint, _calibrationRegisters); 

				if(success)
				{
					_isFirstPoint = false;
					AdjustControls(_isFirstPoint);
				}
			}
			else
			{
				bool success = SetCalibration(_textBoxInputValue2, CalibrationCommand.HighPoint, _calibrationRegisters); 

				if(success)
				{
					MessageBox.Show("Full Calibration Successful.");
					CloseDialog(DialogResult.OK);
				}
			}
		}

		public static bool SetCalibration(TextBox textBoxInputValue, CalibrationCommand command, CalibrationRegisters calibrationRegisters)
		{
			bool success = true;

			try
			{
				// Any exception from parsing or from SetValue falls into the catch below, so
				// nothing is written to the device.
				float inputValue = float.Parse(textBoxInputValue.Text);
				calibrationRegisters.CalibrationRegister.SetValue(inputValue);
			}
			catch
			{
				MessageBox.Show("Invalid input data");
				success = false;
			}

			if(success)
			{
				try
				{
					Cursor.Current = Cursors.WaitCursor;
					// The command register is written only after the value write succeeds. For
					// example, "4" with LowPoint writes 4.0 and then (int)LowPoint, and a failure
					// of either write returns false.
					success = RegisterManager.WriteRegister(calibrationRegisters.CalibrationRegister);

					if(success)
					{
						calibrationRegisters.CommandRegister.SetValue((int)command);
						success = RegisterManager.WriteRegister(calibrationRegisters.CommandRegister);
					}
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}

				if(!success)
					MessageBox.Show("Unable to Set Calibration.\nPlease Try Again.");
			}

			return success;
		}

		private void AdjustControls(bool isFirstPoint)
		{
			// Exactly one input box is enabled and one step label is visible at a time.
			_textBoxInputValue1.Enabled = isFirstPoint;
			_textBoxInputValue2.Enabled = !isFirstPoint;

			_labelStep1.Visible = isFirstPoint;
			_labelStep2.Visible = !isFirstPoint;

			if(isFirstPoint)
			{
				_buttonApply.Text = "Set point 1";
				_textBoxInputValue1.Focus();
			}
			else
			{
				_buttonApply.Text = "Set point 2";
				_textBoxInputValue2.Focus();
			}
		}
	}
}
