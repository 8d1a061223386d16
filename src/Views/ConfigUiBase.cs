/*
 * A Windows Forms base control that ties an array of register-to-control pairs to a
 * RegisterManager. Initialize subscribes to the manager's download, upload and progress events and
 * to the static ModbusDriver's connection events, then fills the controls from the registers. The
 * upload button starts Upload and, when it finishes, refreshes the controls from the registers.
 * The download button first copies the control values into the registers, runs ValidateData and
 * asks for confirmation before it starts Download. Events from the manager and the driver are
 * passed to the UI thread with Invoke unless Global.Closing is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriveVan.Registers;

namespace BriveVan.Views
{
	public class ConfigUiBase : ContainerControl
	{	
		public ConfigUiBase()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The driver handlers are removed only if Initialize added them; ModbusDriver is static,
		/// so its handlers would otherwise keep this disposed control reachable.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
      			DisconnectEvents();

				if (_alreadyInitialized && RegisterManager.ModbusDriver != null)
				{
					RegisterManager.ModbusDriver.ConnectionFailed -= ModbusDriverConnectionFailed;
					RegisterManager.ModbusDriver.StateChanged -= ModbusDriverStateChanged;
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Text = "ConfigUiBase";
		}

		/// <summary>
		/// Derived classes override these three properties to expose their own controls. Every use
		/// checks for null except ActualizeConnectionStatus, so a subclass must return both buttons
		/// or override that method.
		/// </summary>
		protected virtual Button DownloadButton
		{
			get { return null; }
		}
		
		protected virtual Button UploadButton
		{
			get { return null; }
		}

		protected virtual ProgressBar ProgressBar
		{
			get { return null; }
		}

		private RegisterManager _registerManager;
		/// <summary>
		/// This flag makes the static driver's events get subscribed at most once per instance,
		/// however many times Initialize runs.
		/// </summary>
		private bool _alreadyInitialized;
		private RegisterControlAsoc[] _registerControlAsoc;

		public virtual void Initialize(RegisterManager registerManager)
		{
			// Unhooking first lets Initialize be called again, even with a different manager,
			// without stacking duplicate handlers on the old manager or on the buttons.
			DisconnectEvents();

			_registerManager = registerManager;

			_registerManager.DownloadFinished += DownloadFinished;
			_registerManager.UploadFinished += UploadFinished;
			_registerManager.PercentChanged += PercentChanged;

			if (!_alreadyInitialized)
			{
				RegisterManager.ModbusDriver.ConnectionFailed += ModbusDriverConnectionFailed;
				RegisterManager.ModbusDriver.StateChanged += ModbusDriverStateChanged;

				_alreadyInitialized = true;
			}

			if (DownloadButton != null)
				DownloadButton.Click += BtnDownloadClick;

			if (UploadButton != null)
				UploadButton.Click += BtnUploadClick;

			if (ProgressBar != null)
			{
				ProgressBar.Visible = false;
				ProgressBar.Maximum = 100;
				ProgressBar.Minimum = 0;
			}

			// RefreshControls reads RegisterControlAsoc.Length, so a subclass must set that array
			// before calling Initialize.
			ActualizeConnectionStatus();

			RefreshControls();
		}

		/// <summary>
		/// Disconnects all events connected to the manager and the buttons.
		/// </summary>
		private void DisconnectEvents()
		{
			if (_registerManager != null)
			{
				_registerManager.DownloadFinished -= DownloadFinished;
				_registerManager.UploadFinished -= UploadFinished;
				_registerManager.PercentChanged -= PercentChanged;
			}

			if (DownloadButton != null)
				DownloadButton.Click -= BtnDownloadClick;

			if (UploadButton != null)
				UploadButton.Click -= BtnUploadClick;
		}

		private void ModbusDriverStateChanged(object sender, EventArgs e)
		{
			if (Global.Closing)
				return;

			// Invoke blocks the driver's calling thread until the handler has run on the UI
			// thread. Global.Closing is checked first so that nothing is marshalled during
			// shutdown.
			Invoke(new EventHandler(ModbusDriverStateChangedSync));
		}

		private void ModbusDriverStateChangedSync(object sender, EventArgs e)
		{
			ActualizeConnectionStatus();
		}

		protected virtual void ActualizeConnectionStatus()
		{
			DownloadButton.Enabled = RegisterManager.ModbusDriver.IsOpen;
			UploadButton.Enabled = DownloadButton.Enabled;
		}


		private void ModbusDriverConnectionFailed(object sender, EventArgs e)
		{
			if (Global.Closing)
				return;
			Invoke(new EventHandler(ModbusDriverConnectionFailedSync));
		}

		private void ModbusDriverConnectionFailedSync(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.Default;
			if (ProgressBar != null)
				ProgressBar.Visible = false;
		}


		private void PercentChanged(object sender, EventArgs e)
		{
			if (Global.Closing)
				return;
			Invoke(new EventHandler(PercentChangedSync));
		}

		private void PercentChangedSync(object sender, EventArgs e)
		{
			if (ProgressBar != null)
				ProgressBar.Value = (int)(_registerManager.Percent*100);
		}

		protected RegisterControlAsoc[] RegisterControlAsoc
		{
			get { return _registerControlAsoc; }
			set { _registerControlAsoc = value; }
		}

		private void BtnUploadClick(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			ResetProgressBar();
			_registerManager.Upload();
		}

		private void UploadFinished(object sender, EventArgs e)
		{
			if (Global.Closing)
				return;
			
			Invoke(new EventHandler(UploadFinishedSync));
		}
		
		/// <summary>
		/// Unlike DownloadFinishedSync, this also calls RefreshControls, so the controls show the
		/// register values after the upload.
		/// </summary>
		private void UploadFinishedSync(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.Default;
			HideProgressBar();
			RefreshControls();
		}

		protected virtual void RefreshControls()
		{
			// Each control is tried as a TextBox, then a CheckBox, then a ComboBox. Any nonzero
			// integer checks the box, and the integer becomes the combo box index directly. Any
			// other control type throws NotSupportedException.
			for (int xx = 0; xx < RegisterControlAsoc.Length; xx++)
			{
				TextBox tb = RegisterControlAsoc[xx].Control as TextBox;
				if (tb != null)
				{
					tb.Text = RegisterControlAsoc[xx].Register.GetStringValue();
					continue;
				}

				CheckBox cb = RegisterControlAsoc[xx].Control as CheckBox;
				if (cb != null)
				{
					cb.Checked = RegisterControlAsoc[xx].Register.GetIntegerValue() == 0 ? false : true;
					continue;
				}

				ComboBox com = RegisterControlAsoc[xx].Control as ComboBox;
				if (com != null)
				{
					com.SelectedIndex = RegisterControlAsoc[xx].Register.GetIntegerValue();
					continue;
				}

				throw new NotSupportedException("Control not expected");
			}
		}

		private void BtnDownloadClick(object sender, EventArgs e)
		{
			// The registers are filled from the controls before ValidateData runs, so validation
			// sees the entered values. Any failure, or a No answer, returns before Download is
			// called.
			if (!UpdateRegistersFromUi())
				return;

			if (!ValidateData())
				return;

			// Button2 makes No the default answer.
			if (DialogResult.Yes != MessageBox.Show(
				"This action will overwrite the actual values on the FC with the ones you entered, are you sure you want to continue?",
				"Download",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2))
				return;

			Cursor.Current = Cursors.WaitCursor;
			ResetProgressBar();
			_registerManager.Download();
		}

		protected virtual bool ValidateData()
		{
			return true;
		}

		private void ResetProgressBar()
		{
			if (ProgressBar != null)
			{
				ProgressBar.Value = 0;
				ProgressBar.Visible = true;
			}
		}

		private void DownloadFinished(object sender, EventArgs e)
		{
			if (Global.Closing)
				return;
			
			Invoke(new EventHandler(DownloadFinishedSync));
		}

		private void DownloadFinishedSync(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.Default;
			HideProgressBar();
		}

		private void HideProgressBar()
		{
			if (ProgressBar != null)
				ProgressBar.Visible = false;
		}
		/// <summary>
		/// Updates the registers with data from the UI
		/// </summary>
		protected virtual bool UpdateRegistersFromUi()
		{
			// The loop stops at the first control that fails to convert. Registers earlier in the
			// array already hold their new values, while later ones keep their old values.
			for (int xx = 0; xx < RegisterControlAsoc.Length; xx++)
			{
				if (!UpdateSingleRegisterFromUi(RegisterControlAsoc[xx]))
					return false;
			}
			return true;
		}
		
		protected static bool UpdateSingleRegisterFromUi(RegisterControlAsoc registerControlAsoc)
		{
			// value is filled only for text boxes, so a failing check box or combo box shows an
			// empty value in the message. NotSupportedException is also caught here and reported
			// as a conversion error.
			string value = string.Empty;
			try
			{
				TextBox tb = registerControlAsoc.Control as TextBox;
				if (tb != null)
				{
					value = tb.Text;
					registerControlAsoc.Register.SetStringValue(tb.Text);
				}
				else
				{
					CheckBox cb = registerControlAsoc.Control as CheckBox;
					if (cb != null)
					{
						registerControlAsoc.Register.SetValue(cb.Checked ? 1 : 0);
					}
					else
					{
						ComboBox com = registerControlAsoc.Control as ComboBox;
						if (com != null)
						{
							registerControlAsoc.Register.SetValue(com.SelectedIndex);
						}
						else
						{
							throw new NotSupportedException("Control not expected");
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error converting value: " + value + "\r\n" + ex.Message);
				return false;
			}
			return true;
		}
	}

}
