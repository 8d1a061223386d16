using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using BriveVan.Registers;

namespace BriveVan.Views
{
    partial class MainForm
    {
        /// <summary>        
        /// Required method for Designer support - do not modify        
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this._tabMain = new System.Windows.Forms.TabPage();
            this._btnFindDevice = new System.Windows.Forms.Button();
            this._labelConnection = new System.Windows.Forms.Label();
            this._btnConnectMain = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this._tabMeter = new System.Windows.Forms.TabPage();
            this._tabSnapshot = new System.Windows.Forms.TabPage();
            this._tabPlungerLift = new System.Windows.Forms.TabPage();
            this._btnConfigPlunger = new System.Windows.Forms.Button();
            this._tabCustomStorage = new System.Windows.Forms.TabPage();
            this._tabReports = new System.Windows.Forms.TabPage();
            this._reportView = new BriveVan.Views.ReportView();
            this._tabModbus = new System.Windows.Forms.TabPage();
            this._modbusDriverView = new BriveVan.ModbusDriverView();
            this._tabSettings = new System.Windows.Forms.TabPage();
            this._checkBoxIntegratedKeyboard = new System.Windows.Forms.CheckBox();
            this._btnConnect = new System.Windows.Forms.Button();
            this._btnAbout = new System.Windows.Forms.Button();
            this._commSettingsView = new BriveVan.Views.CommSettingsView();
            this._mainMenu = new System.Windows.Forms.MainMenu();
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this._tabMain);
            this.tabControlMain.Controls.Add(this._tabMeter);
            this.tabControlMain.Controls.Add(this._tabSnapshot);
            this.tabControlMain.Controls.Add(this._tabPlungerLift);
            this.tabControlMain.Controls.Add(this._tabCustomStorage);
            this.tabControlMain.Controls.Add(this._tabReports);
            this.tabControlMain.Controls.Add(this._tabModbus);
            this.tabControlMain.Controls.Add(this._tabSettings);
            this.tabControlMain.Location = new System.Drawing.Point(0, 0);
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(240, 268);
            this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
            // 
            // _tabMain
            // 
            this._tabMain.Controls.Add(this._btnFindDevice);
            this._tabMain.Controls.Add(this._labelConnection);
            this._tabMain.Controls.Add(this._btnConnectMain);
            this._tabMain.Controls.Add(this.pictureBox2);
            this._tabMain.Controls.Add(this.pictureBox1);
            this._tabMain.Location = new System.Drawing.Point(0, 0);
            this._tabMain.Size = new System.Drawing.Size(240, 245);
            this._tabMain.Text = "Main";
            // 
            // _btnFindDevice
            // 
            this._btnFindDevice.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this._btnFindDevice.Location = new System.Drawing.Point(24, 208);
            this._btnFindDevice.Size = new System.Drawing.Size(192, 28);
            this._btnFindDevice.Text = "Find Bluetooth device";
            this._btnFindDevice.Click += new System.EventHandler(this._btnFindDevice_Click);
            // 
            // _labelConnection
            // 
            this._labelConnection.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this._labelConnection.Location = new System.Drawing.Point(34, 147);
            this._labelConnection.Size = new System.Drawing.Size(173, 16);
            this._labelConnection.Text = "Disconnected";
            this._labelConnection.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // _btnConnectMain
            // 
            this._btnConnectMain.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this._btnConnectMain.Location = new System.Drawing.Point(64, 170);
            this._btnConnectMain.Size = new System.Drawing.Size(112, 28);
            this._btnConnectMain.Text = "Connect";
            this._btnConnectMain.Click += new System.EventHandler(this.BtnConnectClick);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(34, 0);
            this.pictureBox2.Size = new System.Drawing.Size(173, 52);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(82, 49);
            this.pictureBox1.Size = new System.Drawing.Size(76, 84);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // _tabMeter
            // 
            this._tabMeter.Location = new System.Drawing.Point(0, 0);
            this._tabMeter.Size = new System.Drawing.Size(240, 245);
            this._tabMeter.Text = "Meter";
            // 
            // _tabSnapshot
            // 
            this._tabSnapshot.Location = new System.Drawing.Point(0, 0);
            this._tabSnapshot.Size = new System.Drawing.Size(240, 245);
            this._tabSnapshot.Text = "Snapshot";
            // 
            // _tabPlungerLift
            // 
            this._tabPlungerLift.Controls.Add(this._btnConfigPlunger);
            this._tabPlungerLift.Location = new System.Drawing.Point(0, 0);
            this._tabPlungerLift.Size = new System.Drawing.Size(240, 245);
            this._tabPlungerLift.Text = "Plunger";
            // 
            // _btnConfigPlunger
            // 
            this._btnConfigPlunger.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._btnConfigPlunger.Location = new System.Drawing.Point(145, 220);
            this._btnConfigPlunger.Size = new System.Drawing.Size(72, 17);
            this._btnConfigPlunger.Text = "Config";
            this._btnConfigPlunger.Click += new System.EventHandler(this._btnConfigPlunger_Click);
            // 
            // _tabCustomStorage
            // 
            this._tabCustomStorage.Location = new System.Drawing.Point(0, 0);
            this._tabCustomStorage.Size = new System.Drawing.Size(240, 245);
            this._tabCustomStorage.Text = "Storage";
            // 
            // _tabReports
            // 
            this._tabReports.Controls.Add(this._reportView);
            this._tabReports.Location = new System.Drawing.Point(0, 0);
            this._tabReports.Size = new System.Drawing.Size(240, 245);
            this._tabReports.Text = "Reports";
            // 
            // _reportView
            // 
            this._reportView.Location = new System.Drawing.Point(0, 0);
            this._reportView.Size = new System.Drawing.Size(240, 245);
            this._reportView.Text = "reportView1";
            // 
            // _tabModbus
            // 
            this._tabModbus.Controls.Add(this._modbusDriverView);
            this._tabModbus.Location = new System.Drawing.Point(0, 0);
            this._tabModbus.Size = new System.Drawing.Size(240, 245);
            this._tabModbus.Text = "Modbus";
            // 
            // _modbusDriverView
            // 
            this._modbusDriverView.Location = new System.Drawing.Point(0, 0);
            this._modbusDriverView.Size = new System.Drawing.Size(240, 245);
            this._modbusDriverView.Text = "modbusDriverView1";
            // 
            // _tabSettings
            // 
            this._tabSettings.Controls.Add(this._checkBoxIntegratedKeyboard);
            this._tabSettings.Controls.Add(this._btnConnect);
            this._tabSettings.Controls.Add(this._btnAbout);
            this._tabSettings.Controls.Add(this._commSettingsView);
            this._tabSettings.Location = new System.Drawing.Point(0, 0);
            this._tabSettings.Size = new System.Drawing.Size(240, 245);
            this._tabSettings.Text = "Settings";
            // 
            // _checkBoxIntegratedKeyboard
            // 
            this._checkBoxIntegratedKeyboard.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._checkBoxIntegratedKeyboard.Location = new System.Drawing.Point(7, 185);
            this._checkBoxIntegratedKeyboard.Size = new System.Drawing.Size(134, 15);
            this._checkBoxIntegratedKeyboard.Text = "Use integrated keyboard";
            this._checkBoxIntegratedKeyboard.CheckedChanged += new System.EventHandler(this._checkBoxIntegratedKeyboard_CheckStateChanged);
            // 
            // _btnConnect
            // 
            this._btnConnect.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this._btnConnect.Location = new System.Drawing.Point(149, 213);
            this._btnConnect.Size = new System.Drawing.Size(71, 18);
            this._btnConnect.Text = "Connect";
            this._btnConnect.Click += new System.EventHandler(this.BtnConnectClick);
            // 
            // _btnAbout
            // 
            this._btnAbout.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._btnAbout.Location = new System.Drawing.Point(7, 213);
            this._btnAbout.Size = new System.Drawing.Size(71, 18);
            this._btnAbout.Text = "About";
            this._btnAbout.Click += new System.EventHandler(this.BtnAboutClick);
            // 
            // _commSettingsView
            // 
            this._commSettingsView.Location = new System.Drawing.Point(0, 0);
            this._commSettingsView.Size = new System.Drawing.Size(240, 179);
            this._commSettingsView.Text = "commSettingsView1";
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.tabControlMain);
            this.Menu = this._mainMenu;
            this.MinimizeBox = false;
            this.Text = "BriveVan";

        }

        TabControl tabControlMain;
        TabPage _tabSnapshot;
        TabPage _tabReports;
        TabPage _tabModbus;
        TabPage _tabSettings;
        TabPage _tabPlungerLift;
        Control _plungerLiftView;
        MainMenu _mainMenu;
        Control _snapshotView;
        Button _btnConnect;
        TabPage _tabMeter;
        private CommSettingsView _commSettingsView;
        Control _meterConfigView;
        ModbusDriverView _modbusDriverView;
        ReportView _reportView;
        Button _btnAbout;
        Control _plungerLiftConfigUi;
        TabPage _tabCustomStorage;
        TabPage _tabMain;
        PictureBox pictureBox1;
        Label _labelConnection;
        Button _btnConnectMain;
        PictureBox pictureBox2;
        Button _btnConfigPlunger;
        Button _btnFindDevice;
        CheckBox _checkBoxIntegratedKeyboard;
        Control _customStorageConfigView;
        BriveVan.Registers.RegisterManager _meterConfigManager;
        BriveVan.Registers.RegisterManager _meterConfigManagerVista;
        BriveVan.Registers.RegisterManager _plungerLiftConfigManager;
        BriveVan.Registers.RegisterManager _plungerLiftViewManager;
        BriveVan.Registers.RegisterManager _snapshotViewManager;
        BriveVan.Registers.RegisterManager _customStorageConfigManager;

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            if (!e.Cancel)
            {
                Global.Closing = true;
            }
        }
        void tabControlMain_SelectedIndexChanged(object sender, System.EventArgs e)
        {           
            if (SnapshotView != null)
            {
                SnapshotView.Activate(tabControlMain.SelectedIndex ==
                    tabControlMain.TabPages.IndexOf(_tabSnapshot));                                 
            }

            if (PlungerLiftView != null)
            {
                PlungerLiftView.Activate(tabControlMain.SelectedIndex ==
                    tabControlMain.TabPages.IndexOf(_tabPlungerLift));                
            }
        }

        void BtnConnectClick(object sender, System.EventArgs e)
        {
            if (RegisterManager.ModbusDriver.IsOpen)
            {
                RegisterManager.ModbusDriver.Close();
                Text = "BriveVan";
                return;
            }

            if (Connect())
            {                
                MessageBox.Show(
                    "Succesfully connected to " + Global.MeterName);
                
                tabControlMain.SelectedIndex =
                    tabControlMain.TabPages.IndexOf(_tabMain);
            }
        }

        public bool Connect()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    _commSettingsView.ShowCurrentSettings();

                    RegisterManager.ModbusDriver.Open();
                }
                catch
                {
                    MessageBox.Show(
                        "Unable to open port, please check current comm settings");
                    return false;
                }

                if (!Global.ReadTestRegister())
                {
                    MessageBox.Show("Connection test failed");
                    return false;
                }

                bool ok = _meterConfigManager.Upload();                

                CreateViews();

                return ok;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }     
          
        void BtnAboutClick(object sender, System.EventArgs e)
        {
            AboutDialog d = new AboutDialog();
            try
            {
                d.ShowDialog();
            }
            finally
            {
                d.Dispose();
            }
        }

        void _btnConfigPlunger_Click(object sender, System.EventArgs e)
        {
            Form test = new Form();
            try
            {
                Global.SetupDialog(test);
                test.Text = "Plunger lift configuration";

                test.Controls.Add(_plungerLiftConfigUi);
                _plungerLiftConfigUi.Size = test.ClientSize;
                test.ShowDialog();
            }
            finally
            {
                test.Controls.Remove(_plungerLiftConfigUi);
                test.Dispose();
            }
        }

        #region bluetooth

        void _btnFindDevice_Click(object sender, EventArgs e)
        {            
            if (RegisterManager.ModbusDriver.IsOpen)
            {
                RegisterManager.ModbusDriver.Close();
                Text = "BriveVan";
            }

            BluetoothManager.CreateBluetoothObject();
            BluetoothManager.DiscoverDevices();
            
            if (BluetoothManager.Length == 1)
            {
                int commPort = BluetoothManager.GetOutboundCOMPort();
                if (BluetoothManager.CreateVirtualCommPort(0, commPort) && Connect())
                {
                    MessageBox.Show("Succesfully connected to " + Global.MeterName);
                    
                    return;
                }
            }

            VirtualCommSelection selection = new VirtualCommSelection();
            try
            {
                selection.Initialize(this, false);
                selection.ShowDialog();
            }
            finally
            {
                selection.Dispose();
            }
        }
        #endregion

        void _checkBoxIntegratedKeyboard_CheckStateChanged(object sender, EventArgs e)
        {
            Global.ShowFormMenu = !_checkBoxIntegratedKeyboard.Checked;
            RefreshMenu();
        }     
    }
}
