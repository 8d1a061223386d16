/*
 * Reads or writes one Modbus register chosen by address and type. Initialize must run before use:
 * it subscribes once to the driver's StateChanged, and Dispose unsubscribes only when that flag is
 * set. Both buttons stay enabled only while the driver is open.
 */
using System;
using System.Windows.Forms;
using BriveVan.Registers;

namespace BriveVan
{
	public partial class ModbusDriverView : ContainerControl
	{
		private bool _alreadyInitialized;

		public ModbusDriverView()
		{
			InitializeComponent();
		}
		public void Initialize()
		{
			// Index 1 selects "32-Bit Integer"; the index is later cast straight to RegisterType,
			// so the combo's item order decides the type.
			cmbType.SelectedIndex = 1;

			if (!_alreadyInitialized)
			{
				RegisterManager.ModbusDriver.StateChanged += ModbusDriverStateChanged;
				_alreadyInitialized = true;
			}

			ActualizeConnectionStatus();
		}
		private void ModbusDriverStateChanged(object sender, EventArgs e)
		{
			if (Registers.Global.Closing) return;
			// Invoke runs the refresh on the UI thread and waits; it is skipped once
			// Global.Closing is set.
			Invoke(new EventHandler(ModbusDriverStateChangedSync));
		}
		private void ModbusDriverStateChangedSync(object sender, EventArgs e)
		{
			ActualizeConnectionStatus();
		}

		private void ActualizeConnectionStatus()
		{
			btnReadModbusReg.Enabled = RegisterManager.ModbusDriver.IsOpen;
			btnWriteModbusReg.Enabled = btnReadModbusReg.Enabled;
		}
		private void BtnReadModbusRegClick(object sender, EventArgs e)
		{
			Register reg;
			try
			{
				reg = new Register(Int32.Parse(txtRegister.Text), (RegisterType) cmbType.SelectedIndex);
			}
			catch
			{
				MessageBox.Show("Please enter a valid register address");
				return;
			}
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// On a failed read, txtValue keeps its previous text.
				if (!RegisterManager.ReadRegister(reg))
					return;
				txtValue.Text = reg.GetStringValue();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void BtnWriteModbusRegClick(object sender, EventArgs e)
		{
			Register reg;
			try
			{
				reg = new Register(Int32.Parse(txtRegister.Text), (RegisterType) cmbType.SelectedIndex);
				// The value is parsed as float for every type, and any parse failure reaches the
				// catch below.
				reg.SetValue(float.Parse(txtValue.Text));
			}
			catch
			{
				MessageBox.Show("Please enter a valid register address");
				return;
			}
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				if (!RegisterManager.WriteRegister(reg))
					return;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
	}
}
