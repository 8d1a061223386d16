/*
 * Provides the shared polling and connection handling for register screens. Initialize hooks a
 * RegisterManager's upload event and, once per view, the static Modbus driver's state event, then
 * asks the subclass to set up its registers. Activate turns polling on only while the driver is
 * open, and a closed driver turns it off. Both event handlers hand their work to the UI thread
 * with Invoke and do nothing once Global.Closing is set.
 */
using System;
using System.Windows.Forms;
using BriveVan.Registers;

namespace BriveVan.Views
{
    /// <summary>
    /// Base for screens that show register values. Polling is a one-shot cycle: the timer starts an
    /// upload, the upload-finished event refreshes the UI and re-arms the timer
    /// while the view is active.
    /// </summary>
    public class BaseView : System.Windows.Forms.ContainerControl
    {
        private System.Windows.Forms.Timer _timerRead;
        private RegisterManager _registerManager;
        private bool _alreadyInitialized;
        private bool _active;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_timerRead != null)
                {
                    _timerRead.Tick -= TimerReadTick;
                    _timerRead.Dispose();
                }
                DisconnectEvents();
                // The driver's state event is unhooked only if Initialize subscribed to it, which
                // the flag records.
                if ((_alreadyInitialized) && (RegisterManager.ModbusDriver != null))
                {
                    RegisterManager.ModbusDriver.StateChanged -= ModbusDriverStateChanged;
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ClientSize = new System.Drawing.Size(240, 294);
            Text = "BaseView";
        }

        public BaseView()
        {
            InitializeComponent();
            _timerRead = new System.Windows.Forms.Timer();
            // Since the timer is off while an upload runs, the 1000 ms counts from the end of one
            // upload to the next tick.
            _timerRead.Interval = 1000;
            _timerRead.Tick += TimerReadTick;
            _timerRead.Enabled = false;
        }

        public void Initialize(RegisterManager registerManager)
        {
            // Dropping the old manager's subscription first means that calling Initialize again,
            // even with the same manager, leaves exactly one UploadFinished handler.
            DisconnectEvents();
            _registerManager = registerManager;
            _registerManager.UploadFinished += RegisterManagerUploadFinished;
            // ModbusDriver is static, so the flag keeps this view from subscribing to its state
            // event more than once.
            if (!_alreadyInitialized)
            {
                RegisterManager.ModbusDriver.StateChanged += ModbusDriverStateChanged;
                _alreadyInitialized = true;
            }
            InitializeRegisters(registerManager.Registers);
            ActualizeConnectionStatus();
        }

        private void DisconnectEvents()
        {
            if (_registerManager != null)
            {
                _registerManager.UploadFinished -= RegisterManagerUploadFinished;
            }
        }

        private void ModbusDriverStateChanged(object sender, EventArgs e)
        {
            if (Global.Closing)
            {
                return;
            }
            Invoke(new EventHandler(ModbusDriverStateChangedSync));
        }

        private void ModbusDriverStateChangedSync(object sender, EventArgs e)
        {
            ActualizeConnectionStatus();
        }

        protected virtual void ActualizeConnectionStatus()
        {
            // This base version only stops polling; it never restarts it.
            if (BriveVan.Registers.RegisterManager.ModbusDriver.IsClosed)
            {
                _timerRead.Enabled = false;
            }
        }

        protected virtual void InitializeRegisters(BaseRegisters baseRegisters)
        {
            // Subclasses must override this, because Initialize calls it and the base version
            // throws.
            throw new Exception("The method or operation is not implemented.");
        }

        private void RegisterManagerUploadFinished(object sender, EventArgs e)
        {
            if (Global.Closing)
            {
                return;
            }
            Invoke(new EventHandler(RegisterManagerUploadFinishedSync));
        }

        private void RegisterManagerUploadFinishedSync(object sender, EventArgs e)
        {
            ActualizeUi();
            // The timer is re-armed only while the view is active, so deactivating during an
            // upload ends the cycle.
            _timerRead.Enabled = _active;
        }

        protected virtual void ActualizeUi()
        {
        }

        protected void CloseDialog(DialogResult result)
        {
            if (Parent is Form)
            {
                ((Form)Parent).DialogResult = result;
                ((Form)Parent).Close();
            }
        }

        private void TimerReadTick(object sender, EventArgs e)
        {
            // Turning the timer off before starting the upload keeps ticks from piling up while
            // the upload runs.
            _timerRead.Enabled = false;
            _registerManager.UploadAsync();
        }

        public virtual void Activate(bool value)
        {
            _active = value;
            _timerRead.Enabled = value && BriveVan.Registers.RegisterManager.ModbusDriver.IsOpen;
        }
    }
}
