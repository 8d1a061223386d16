/*
 * Lists Bluetooth devices from BluetoothManager and lets the user pick one and a COM port, then
 * creates a virtual serial port for it. Initialize must run before the form is shown: it stores
 * the main form and a flag that OnLoad passes to RefreshList to choose whether to run discovery
 * first. Selecting a device enables Connect and the port box. Clicking Connect or activating an
 * item both lead to ConnectSelectedDevice, which asks BluetoothManager for the port, then calls
 * the main form's Connect and closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BriveVan;
using BriveVan.Registers;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;


namespace BriveVan.Views
{
	/// <summary>
	/// Summary description for VirtualCommSelection.
	/// </summary>
	public class VirtualCommSelection : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView _listViewDevices;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Label label2;
		internal System.Windows.Forms.ComboBox cmbPortName;
		private System.Windows.Forms.Button _btnConnect;
		private System.Windows.Forms.Button _btnRefresh;
		private System.Windows.Forms.MainMenu mainMenu1;
		private BriveVan.Views.MainForm _form;
		private bool _discoverDevicesAtLoad;

		public VirtualCommSelection()
		{
			InitializeComponent ();
			if(!Global.ShowFormMenu) {
				this.Menu = null;		// Remove Menus
			}
		}    

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this._listViewDevices = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbPortName = new System.Windows.Forms.ComboBox();
            this._btnConnect = new System.Windows.Forms.Button();
            this._btnRefresh = new System.Windows.Forms.Button();
            // 
            // _listViewDevices
            // 
            this._listViewDevices.Activation = System.Windows.Forms.ItemActivation.TwoClick;
            this._listViewDevices.Columns.Add(this.columnHeader1);
            this._listViewDevices.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this._listViewDevices.Location = new System.Drawing.Point(0, 18);
            this._listViewDevices.Size = new System.Drawing.Size(237, 170);
            this._listViewDevices.View = System.Windows.Forms.View.Details;
            this._listViewDevices.ItemActivate += new System.EventHandler(this._listViewDevices_ItemActivate);
            this._listViewDevices.SelectedIndexChanged += new System.EventHandler(this.ListViewDevicesSelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Device name";
            this.columnHeader1.Width = 188;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(2, 3);
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.Text = "Available devices";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(14, 226);
            this.label2.Size = new System.Drawing.Size(81, 19);
            this.label2.Text = "Associated port";
            // 
            // cmbPortName
            // 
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
            this.cmbPortName.Location = new System.Drawing.Point(101, 224);
            this.cmbPortName.Size = new System.Drawing.Size(60, 19);
            // 
            // _btnConnect
            // 
            this._btnConnect.Enabled = false;
            this._btnConnect.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this._btnConnect.Location = new System.Drawing.Point(167, 224);
            this._btnConnect.Size = new System.Drawing.Size(65, 20);
            this._btnConnect.Text = "Connect";
            this._btnConnect.Click += new System.EventHandler(this._btnConnect_Click);
            // 
            // _btnRefresh
            // 
            this._btnRefresh.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this._btnRefresh.Location = new System.Drawing.Point(2, 191);
            this._btnRefresh.Size = new System.Drawing.Size(66, 23);
            this._btnRefresh.Text = "Refresh";
            this._btnRefresh.Click += new System.EventHandler(this._btnRefresh_Click);
            // 
            // VirtualCommSelection
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this._btnRefresh);
            this.Controls.Add(this._btnConnect);
            this.Controls.Add(this.cmbPortName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._listViewDevices);
            this.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Text = "BT Devices";

        }

		#endregion
		public void Initialize(MainForm form, bool discoverDevicesAtLoad)
		{
			_form = form;
			_discoverDevicesAtLoad = discoverDevicesAtLoad;
			// Index 6 selects "COM7" among the nine items added in InitializeComponent.
			cmbPortName.SelectedIndex = 6;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			RefreshList (_discoverDevicesAtLoad);
		}

		private void _btnRefresh_Click(object sender, System.EventArgs e)
		{
			RefreshList(true);
		}

		private void RefreshList(bool discoverDevices)
		{
			try
			{
				// List items must match BluetoothManager device indices by position, since
				// ConnectSelectedDevice passes the selected row index straight to
				// CreateVirtualCommPort.
				_listViewDevices.Items.Clear();

				if(discoverDevices)
				{
                    BluetoothManager.DiscoverDevices();
				}

                // Without discovery, the list shows whatever devices BluetoothManager already
                // holds.
                for (int i = 0; i < BluetoothManager.Length; i++)
				{
                    _listViewDevices.Items.Add(new ListViewItem(BluetoothManager.GetDeviceName(i)));
				}
			}
			catch(Exception ex)
			{
				// The list may be left partly filled if the failure happens during the loop.
				MessageBox.Show("Unable to find devices:" + ex.ToString ());
			}
		}

		private void ListViewDevicesSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The port box follows the button, so a port can only be chosen while a device is
			// selected.
			_btnConnect.Enabled = (_listViewDevices.SelectedIndices.Count > 0);
			cmbPortName.Enabled = _btnConnect.Enabled;
		}

		private void _btnConnect_Click(object sender, System.EventArgs e)
		{
			ConnectSelectedDevice ();
		}

		private void ConnectSelectedDevice ()
		{
			BluetoothManager.GetOutboundCOMPort ();

			if(_listViewDevices.SelectedIndices.Count == 0)
			{
				return;
			}

			int deviceIndex = this._listViewDevices.SelectedIndices[0];

			// SelectedIndex + 1 turns the combo position into a port number, so index 6 ("COM7")
			// gives 7; on false the form stays open.
			if(BluetoothManager.CreateVirtualCommPort (deviceIndex, this.cmbPortName.SelectedIndex + 1) == false)
			{
				return;
			}

			// Connect
			_form.Connect ();

			// Close
			this.Close ();
		}

		private void _listViewDevices_ItemActivate(object sender, System.EventArgs e)
		{
			ConnectSelectedDevice ();
		}
	}
}
