/*
 * Runs the application and the main form's side of connecting to a meter. Main keeps a marker file
 * open for the whole run and tears down the Bluetooth port and Modbus driver afterwards. OnLoad
 * reads registry settings, subscribes to the shared Modbus driver's events, builds the meter
 * config RegisterManager and calls CreateViews, which Connect calls again after each upload.
 * CreateViews reuses or rebuilds each tab's view and its RegisterManager according to Factory, and
 * shows or hides the optional tabs. Driver and upload handlers return once Global.Closing is set,
 * and otherwise run their Sync counterpart on the form's thread through Invoke.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using BriveVan.Registers;

namespace BriveVan.Views
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Tab positions follow the order the tab pages are added to tabControlMain: Main 0, Meter
        /// 1, Snapshot 2, Plunger 3, Storage 4.
        /// </summary>
        int _indexTabPlunger = 3;
        int _indexTabCustomStorage = 4;

        public MainForm()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because it uses _reportView and _commSettingsView,
            // which are created there.
            InitializeUi();
        }

        [STAThread]
        static void Main()
        {
            StreamWriter writer = null;            
            try
            {
                try
                {
                    // StreamWriter opens the file for writing and lets others only read it, so a
                    // second open for writing fails; in that case Main returns before any form is
                    // shown.
                    writer = new StreamWriter("RunOnceBriveVanMobile");
                }
                catch
                {
                    // This return still runs the outer finally; the Bluetooth teardown happens,
                    // but the writer block is skipped because writer is null.
                    return;
                }            

                // Blocks until the form closes; the finally below runs whether Run returns or
                // throws.
                Application.Run(new MainForm());
            }
            finally
            {
                BluetoothManager.DestroyCurrentVirtualPort();
                BluetoothManager.DestroyCommunicationObject();

                if (writer != null)
                {
                    writer.WriteLine(".");
                    writer.Close();

                    // The driver is only closed here when the marker file was opened, which is
                    // always the case once Run has started.
                    if (RegisterManager.ModbusDriver.IsOpen)
                    {
                        RegisterManager.ModbusDriver.Close();
                    }
                }
            }
        }

        void InitializeUi()
        {
            _reportView.InitializeReports();
            _commSettingsView.Initialize();            
        }

        /// <summary>
        /// Places a freshly created view on its tab page; view types not listed here throw
        /// NotSupportedException.
        /// </summary>
        private void LocateView(RegisterViewType registerView, Control view, TabPage tabPage)
        {
            switch (registerView)
            {

                case RegisterViewType.MeterConfig:                    
                    tabPage.Controls.Add(view);
                    view.Location = new Point(0, 0);
					view.Size = tabPage.ClientSize;
				break;

                case RegisterViewType.PlungerLiftView:
                    tabPage.Controls.Add(view);                    
                    view.Location = new Point(0, 0);
					// Fixed 220 pixel height stops the view above _btnConfigPlunger, which sits at
					// y 220 with height 17 on the 245 pixel tab page.
					view.Size = new Size(240, 220);
                    break;

                case RegisterViewType.SnapshotView:
                    tabPage.Controls.Add(view);
                    view.Location = new Point(0, 1);                    
					view.Size = tabPage.ClientSize;
				break;

				case RegisterViewType.CustomStorage:
                    tabPage.Controls.Add(view);
                    view.Location = new Point(0, 0);
                    view.Size = tabPage.ClientSize;							
				break;

                default:
                throw new NotSupportedException();

                // The config view gets no parent here; _btnConfigPlunger_Click adds it to a
                // temporary dialog and removes it before disposing that dialog, so the control
                // survives.
                case RegisterViewType.PlungerLiftConfig:
                    //Not need this for Pocket
                break;
             }
        }    

		protected override void OnLoad(EventArgs e)
		{			
			base.OnLoad(e);
            
            Global.InitializeRegistryValues();

            // Setting Checked can raise CheckedChanged, whose handler writes back the same
            // ShowFormMenu value and refreshes the menu.
            _checkBoxIntegratedKeyboard.Checked = !Global.ShowFormMenu;
            RefreshMenu();

            // Both subscriptions are removed in Dispose.
            RegisterManager.ModbusDriver.ConnectionFailed += new EventHandler(ModbusDriverConnectionFailed);
            RegisterManager.ModbusDriver.StateChanged += new EventHandler(ModbusDriverStateChanged);
            
            _modbusDriverView.Initialize();

            // _meterConfigManager must exist before CreateViews, because the DownloadFinished
            // handler that CreateViews hooks calls its Upload.
            Global.MeterConfig = new MeterConfigRegisters();
            _meterConfigManager = new RegisterManager();
            _meterConfigManager.Initialize(Global.MeterConfig);
            _meterConfigManager.UploadFinished += new EventHandler(MeterConfigManagerUploadFinished);

            CreateViews();                                    
		}

        /// <summary>
        /// The menu bar is removed when the integrated keyboard option is checked.
        /// </summary>
        void RefreshMenu()
        {
            if (Global.ShowFormMenu)
            {
                Menu = _mainMenu;
            }
            else
            {
                Menu = null;
            }
        }

        void MeterConfigManagerUploadFinished(object sender, EventArgs e)
        {                        
            // Global.Closing is set in OnClosing once a close is not cancelled; skipping Invoke
            // then keeps the handler from marshalling onto a closing form.
            if (Global.Closing)
                return;

            // Invoke runs the Sync method on the form's thread and blocks the caller until it
            // returns.
            Invoke(new EventHandler(MeterConfigManagerUploadFinishedSync));            
        }

        void MeterConfigManagerUploadFinishedSync(object sender, EventArgs e)
        {
            Text = Global.MeterName;
            // ActualizeConnectionStatus also writes this label, so whichever of the two handlers
            // runs last sets its text.
            _labelConnection.Text = "Connected to " + Global.MeterName;
        }


        void ModbusDriverStateChanged(object sender, EventArgs e)
        {            
            if (Global.Closing)
                return;

            Invoke(new EventHandler(ModbusDriverStateChangedSync));            
        }

        void ModbusDriverStateChangedSync(object sender, EventArgs e)
        {            
            ActualizeConnectionStatus();
        }

        void ActualizeConnectionStatus()
        {        
            if (RegisterManager.ModbusDriver.IsOpen)
            {
                _labelConnection.Text = "Connected";
                _btnConnect.Text = "Disconnect";
            }
            else
            {
                _labelConnection.Text = "Disconnected";
                _btnConnect.Text = "Connect";
            }

            // Both connect buttons share one caption; BtnConnectClick closes the driver when it is
            // open and connects otherwise, matching that caption.
            _btnConnectMain.Text = _btnConnect.Text;
        }

        void ModbusDriverConnectionFailed(object sender, EventArgs e)
        {
            if (Global.Closing)
                return;

            Invoke(new EventHandler(ModbusDriverConnectionFailedSync));     
        }
    			

		void ModbusDriverConnectionFailedSync(object sender, EventArgs e)
		{			
			MessageBox.Show("Connection with the device failed, please check the device is ready.");
		}


		/// <summary>
		/// Runs at load and after each Connect; tabs are only hidden or shown, never removed, so
		/// TabPages.IndexOf stays stable for the tab change handler.
		/// </summary>
		void CreateViews()
		{            
            CreateView(ref _meterConfigView, ref _meterConfigManagerVista, 
                RegisterViewType.MeterConfig, _tabMeter);

            if (Global.SupportsPlungerLift)
            {
                CreateView(ref _plungerLiftConfigUi, ref _plungerLiftConfigManager,
                    RegisterViewType.PlungerLiftConfig, _tabPlungerLift);

                CreateView(ref _plungerLiftView, ref _plungerLiftViewManager,
                    RegisterViewType.PlungerLiftView, _tabPlungerLift);

                ShowTab(tabControlMain, _tabPlungerLift, _indexTabPlunger);
            }
            else
            {                
                HideTab(tabControlMain, _tabPlungerLift);                
            }
                        
            CreateView(ref _snapshotView, ref _snapshotViewManager, 
                RegisterViewType.SnapshotView, _tabSnapshot);

            if (Global.SupportsCustomStorage)
            {
                CreateView(ref _customStorageConfigView, ref _customStorageConfigManager,
                    RegisterViewType.CustomStorage, _tabCustomStorage);

                ShowTab(tabControlMain, _tabCustomStorage, _indexTabCustomStorage);
            }
            else
            {
                HideTab(tabControlMain, _tabCustomStorage);
            }

            _reportView.ActualizeVisibleControls();            
       
            // Removing first keeps repeated CreateViews calls from stacking handlers; removing a
            // handler that is not subscribed does nothing.
            _meterConfigManagerVista.DownloadFinished -= new EventHandler(MeterConfigManagerVistaDownloadFinished);
            _meterConfigManagerVista.DownloadFinished += new EventHandler(MeterConfigManagerVistaDownloadFinished);
		}
	

        /// <summary>
        /// A null field casts to null, which tabControlMain_SelectedIndexChanged checks before
        /// calling Activate.
        /// </summary>
        private BaseView PlungerLiftView
        {
            get { return (BaseView)_plungerLiftView; }
        }

        private BaseView SnapshotView
        {
            get { return (BaseView)_snapshotView; }            
        }

        void MeterConfigManagerVistaDownloadFinished(object sender, EventArgs e)
		{						
            // A finished download on the meter view's manager triggers a fresh upload, whose
            // UploadFinished updates the title and connection label.
            _meterConfigManager.Upload();
		}

        void HideTab(TabControl tabControl, TabPage tabPage)
        {
            tabPage.Hide();            
        }

        void ShowTab(TabControl tabControl, TabPage tabPage, int indexTab)
        {
            // On the desktop a page made visible shows over the selected one, so only the selected
            // page is shown here; the others show when selected.
            if (tabControl.SelectedTab == tabPage)
                tabPage.Show();
        }
    
        /// <summary>
        /// Reuses what matches the meter: for example, if Factory now reports another view type for
        /// SnapshotView, the old control is removed and disposed and a new one is placed.
        /// </summary>
        void CreateView(ref Control view, ref RegisterManager viewManager,
            RegisterViewType registerViewType, TabPage tabPage)
        {                                            
            if (view == null ||                
                Factory.GetViewType(registerViewType) != view.GetType())
            {
                if (view != null)
                {                    
                    tabPage.Controls.Remove(view);
                    view.Dispose();
                }

                view = Factory.CreateView(registerViewType);
                LocateView(registerViewType, view, tabPage);
                // Windows CE gives a control its window when it is created; the desktop waits until
                // it is shown, so the window is made here for the driver events the view marshals
                // with Invoke.
                GC.KeepAlive(view.Handle);
            }
                        
            // The manager object is kept and only reinitialized when the register type changes, so
            // handlers attached to it, such as DownloadFinished, stay attached.
            if (viewManager == null ||             
                Factory.GetConfigRegistersType(registerViewType) !=
                viewManager.Registers.GetType())
            {
                if (viewManager == null)
                {
                    viewManager = new RegisterManager();
                }

                viewManager.Initialize(Factory.CreateConfigRegisters(registerViewType));                
            }

            // Runs on every call, even when nothing was rebuilt, so each view is bound to its
            // current manager.
            if (view is ConfigUiBase)
            {
                ((ConfigUiBase)view).Initialize(viewManager);
            }
            else if (view is BaseView)
            {
                ((BaseView)view).Initialize(viewManager);                
            }
            else
            {
                throw new NotSupportedException();
            }            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The driver is reached through the type, so without these removals it would keep
                // calling into this form after disposal.
                RegisterManager.ModbusDriver.ConnectionFailed -= new EventHandler(ModbusDriverConnectionFailed);
                RegisterManager.ModbusDriver.StateChanged -= new EventHandler(ModbusDriverStateChanged);
            }

            base.Dispose(disposing);
        }
    }
}
