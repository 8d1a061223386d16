/*
 * A WinForms panel for configuring the plunger lift controller. It lays out checkboxes, time text
 * boxes and small "E" edit buttons. Initialize then binds fourteen rows, each pairing a control
 * with a register, and hands off to the base class. Checkbox handlers enable or disable text boxes
 * and recompute which edit buttons are usable, based on the row's own checkbox and whether the
 * Modbus driver is open. An edit button click finds its row, reads the typed value into the
 * register, and opens a time editor whose result is written back to the text box.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BriveVan.Registers;

namespace BriveVan.Views
{
    /// <summary>
    /// Configuration view for the plunger lift controller.
    /// </summary>
    public class PlungerLiftConfigUi : ConfigUiBase
    {
        #region Constructor
        public PlungerLiftConfigUi()
        {
            InitializeComponent();
        }
        #endregion // Constructor

        #region Disposal
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Always propagate
            base.Dispose(disposing);
        }
        #endregion // Disposal

        #region View management
        #region Form Designer
        private Button _buttonDownload;
        private Button _buttonUpload;
        private CheckBox _checkBoxControlEnable;
        private CheckBox _checkBoxAutoTimeEnable;
        private CheckBox _checkBoxArrivalSensor;
        internal TextBox _textBoxAutoOff;
        internal Label label4;
        internal TextBox _textBoxAutoOn;
        internal Label label5;
        internal TextBox _textBoxShutDown;
        internal Label label6;
        internal TextBox _textBoxDelay;
        internal Label label7;
        internal TextBox _textBoxOff;
        internal Label label8;
        internal TextBox _textBoxOn;
        private Label label9;
        private Button _btnEditOn;
        private Button _btnEditDelay;
        private Button _btnEditShutDown;
        private Button _btnEditOff;
        private Button _btnEditAutoOn;
        private Button _btnEditAutoOff;
        private Button _buttonEditCompleteCycle;
        internal TextBox _textBoxCompleteCycleWellSync;
        internal Label label2;
        private CheckBox _checkBoxWellSync;
        private Button _btnEditMinimumArrivalTime;
        internal TextBox _textBoxMinimumArrivalTime;
        internal Label label1;
        private CheckBox _checkBoxEarlyArrival;
        internal TextBox _textBoxArrivalsAllowed;
        internal Label label3;
        /// <summary>
        /// Built in InitializeComponent and handed to the base class through the ProgressBar
        /// override, in the same way as the download and upload buttons.
        /// </summary>
        ProgressBar _progressBar;

        /// <summary>
        /// Every control uses 7pt Tahoma. Each edit button sits just right of its 43-pixel text
        /// box; for example, a box at x 43 ends at 86 and its button starts at 87. Four checkboxes
        /// subscribe to CheckedChanged, and the controls are added to Controls only after all are
        /// configured.
        /// </summary>
        private void InitializeComponent()
        {
            _buttonDownload = new Button();
            _buttonUpload = new Button();
            _checkBoxControlEnable = new CheckBox();
            _checkBoxAutoTimeEnable = new CheckBox();
            _checkBoxArrivalSensor = new CheckBox();
            this._textBoxAutoOff = new TextBox();
            this.label4 = new Label();
            this._textBoxAutoOn = new TextBox();
            this.label5 = new Label();
            this._textBoxShutDown = new TextBox();
            this.label6 = new Label();
            this._textBoxDelay = new TextBox();
            this.label7 = new Label();
            this._textBoxOff = new TextBox();
            this.label8 = new Label();
            this._textBoxOn = new TextBox();
            this.label9 = new Label();
            this._btnEditOn = new Button();
            this._btnEditDelay = new Button();
            this._btnEditShutDown = new Button();
            this._btnEditOff = new Button();
            this._btnEditAutoOn = new Button();
            this._btnEditAutoOff = new Button();
            this._buttonEditCompleteCycle = new Button();
            this._textBoxCompleteCycleWellSync = new TextBox();
            this.label2 = new Label();
            this._checkBoxWellSync = new CheckBox();
            this._btnEditMinimumArrivalTime = new Button();
            this._textBoxMinimumArrivalTime = new TextBox();
            this.label1 = new Label();
            this._checkBoxEarlyArrival = new CheckBox();
            this._textBoxArrivalsAllowed = new TextBox();
            this.label3 = new Label();

            // Progress bar
            _progressBar = new ProgressBar();
            _progressBar.Location = new Point(3, 204);
            _progressBar.Size = new Size(213, 20);
            // 
            // _btnEditOn
            // 
            this._btnEditOn.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._btnEditOn.Location = new Point(87, 14);
            this._btnEditOn.Size = new Size(12, 18);
            this._btnEditOn.Text = "E";
            // 
            // _btnEditDelay
            // 
            this._btnEditDelay.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._btnEditDelay.Location = new Point(87, 33);
            this._btnEditDelay.Size = new Size(12, 18);
            this._btnEditDelay.Text = "E";
            // 
            // _btnEditShutDown
            // 
            this._btnEditShutDown.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._btnEditShutDown.Location = new Point(206, 33);
            this._btnEditShutDown.Size = new Size(12, 18);
            this._btnEditShutDown.Text = "E";
            // 
            // _btnEditOff
            // 
            this._btnEditOff.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._btnEditOff.Location = new Point(206, 14);
            this._btnEditOff.Size = new Size(12, 18);
            this._btnEditOff.Text = "E";
            // 
            // _btnEditAutoOn
            // 
            this._btnEditAutoOn.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._btnEditAutoOn.Location = new Point(87, 138);
            this._btnEditAutoOn.Size = new Size(12, 18);
            this._btnEditAutoOn.Text = "E";
            // 
            // _btnEditAutoOff
            // 
            this._btnEditAutoOff.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._btnEditAutoOff.Location = new Point(206, 138);
            this._btnEditAutoOff.Size = new Size(12, 18);
            this._btnEditAutoOff.Text = "E";
            // 
            // _buttonEditCompleteCycle
            // 
            this._buttonEditCompleteCycle.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._buttonEditCompleteCycle.Location = new Point(87, 98);
            this._buttonEditCompleteCycle.Size = new Size(12, 18);
            this._buttonEditCompleteCycle.Text = "E";
            // 
            // _textBoxCompleteCycleWellSync
            // 
            this._textBoxCompleteCycleWellSync.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxCompleteCycleWellSync.Location = new Point(43, 98);
            this._textBoxCompleteCycleWellSync.Size = new Size(43, 18);
            // 
            // label2
            // 
            this.label2.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this.label2.Location = new Point(1, 96);
            this.label2.Size = new Size(54, 24);
            this.label2.Text = "Complete cycle";
            // 
            // _checkBoxWellSync
            // 
            this._checkBoxWellSync.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._checkBoxWellSync.Location = new Point(0, 81);
            this._checkBoxWellSync.Size = new Size(183, 15);
            this._checkBoxWellSync.Text = "Use well synchronization   (hh:mm)";
            this._checkBoxWellSync.CheckedChanged += new System.EventHandler(this.CheckBoxEditTimeCheckedChanged);
            // 
            // _btnEditMinimumArrivalTime
            // 
            this._btnEditMinimumArrivalTime.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._btnEditMinimumArrivalTime.Location = new Point(87, 176);
            this._btnEditMinimumArrivalTime.Size = new Size(12, 18);
            this._btnEditMinimumArrivalTime.Text = "E";
            // 
            // _textBoxMinimumArrivalTime
            // 
            this._textBoxMinimumArrivalTime.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxMinimumArrivalTime.Location = new Point(43, 176);
            this._textBoxMinimumArrivalTime.Size = new Size(43, 18);
            // 
            // label1
            // 
            this.label1.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this.label1.Location = new Point(1, 174);
            this.label1.Size = new Size(54, 24);
            this.label1.Text = "Minimum time";
            // 
            // _checkBoxEarlyArrival
            // 
            this._checkBoxEarlyArrival.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._checkBoxEarlyArrival.Location = new Point(0, 159);
            this._checkBoxEarlyArrival.Size = new Size(216, 15);
            this._checkBoxEarlyArrival.Text = "Use early arrival protection   (hh:mm:ss)";
            this._checkBoxEarlyArrival.CheckedChanged += new System.EventHandler(this.CheckBoxEditTimeCheckedChanged);
            // 
            // _textBoxArrivalsAllowed
            // 
            this._textBoxArrivalsAllowed.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxArrivalsAllowed.Location = new Point(162, 176);
            this._textBoxArrivalsAllowed.Size = new Size(43, 18);
            // 
            // label3
            // 
            this.label3.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this.label3.Location = new Point(101, 179);
            this.label3.Size = new Size(57, 16);
            this.label3.Text = "Max arrivals";

            // 
            // _checkBoxArrivalSensor
            // 
            this._checkBoxArrivalSensor.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._checkBoxArrivalSensor.Location = new Point(0, 54);
            this._checkBoxArrivalSensor.Size = new Size(180, 21);
            this._checkBoxArrivalSensor.Text = "Enable plunger arrival sensor";
            // 
            // _buttonDownload
            // 
            this._buttonDownload.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._buttonDownload.Location = new Point(117, 205);
            this._buttonDownload.Size = new Size(66, 18);
            this._buttonDownload.Text = "Download";
            // 
            // _buttonUpload
            // 
            this._buttonUpload.Font = new Font("Tahoma", 7F, FontStyle.Bold);
            this._buttonUpload.Location = new Point(27, 205);
            this._buttonUpload.Size = new Size(66, 18);
            this._buttonUpload.Text = "Upload";
            // 
            // _checkBoxControlEnable
            // 
            this._checkBoxControlEnable.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._checkBoxControlEnable.Location = new Point(0, -2);
            this._checkBoxControlEnable.Size = new Size(200, 21);
            this._checkBoxControlEnable.Text = "Enable plunger controller   (hh:mm:ss)";
            this._checkBoxControlEnable.CheckedChanged += new System.EventHandler(this._checkBoxTimeBased_CheckStateChanged);
            // 
            // _checkBoxAutoTimeEnable
            // 
            this._checkBoxAutoTimeEnable.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._checkBoxAutoTimeEnable.Location = new Point(0, 123);
            this._checkBoxAutoTimeEnable.Size = new Size(183, 15);
            this._checkBoxAutoTimeEnable.Text = "Use auto On/Off Timer   (hh:mm)";
            this._checkBoxAutoTimeEnable.CheckedChanged += new System.EventHandler(this._checkBoxEnablePlunger_CheckStateChanged);
            // 
            // _textBoxAutoOff
            // 
            this._textBoxAutoOff.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxAutoOff.Location = new System.Drawing.Point(162, 138);
            this._textBoxAutoOff.Size = new System.Drawing.Size(43, 18);
            // 
            // label4
            // 
            this.label4.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this.label4.Location = new Point(101, 142);
            this.label4.Size = new Size(57, 16);
            this.label4.Text = "Auto off";
            // 
            // _textBoxAutoOn
            // 
            this._textBoxAutoOn.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxAutoOn.Location = new Point(43, 138);
            this._textBoxAutoOn.Size = new Size(43, 18);
            // 
            // label5
            // 
            this.label5.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this.label5.Location = new Point(2, 142);
            this.label5.Size = new Size(42, 14);
            this.label5.Text = "Auto On";
            // 
            // _textBoxShutDown
            // 
            this._textBoxShutDown.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxShutDown.Location = new Point(162, 33);
            this._textBoxShutDown.Size = new Size(43, 18);
            // 
            // label6
            // 
            this.label6.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this.label6.Location = new Point(101, 35);
            this.label6.Size = new Size(67, 16);
            this.label6.Text = "Shut down";
            // 
            // _textBoxDelay
            // 
            this._textBoxDelay.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxDelay.Location = new Point(43, 33);
            this._textBoxDelay.Size = new Size(43, 18);
            // 
            // label7
            // 
            this.label7.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this.label7.Location = new Point(2, 35);
            this.label7.Size = new Size(54, 16);
            this.label7.Text = "Delay";
            // 
            // _textBoxOff
            // 
            this._textBoxOff.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxOff.Location = new Point(162, 14);
            this._textBoxOff.Size = new Size(43, 18);
            // 
            // label8
            // 
            this.label8.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this.label8.Location = new Point(101, 16);
            this.label8.Size = new Size(36, 16);
            this.label8.Text = "Off";
            // 
            // _textBoxOn
            // 
            this._textBoxOn.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxOn.Location = new Point(43, 14);
            this._textBoxOn.Size = new Size(43, 18);
            // 
            // label9
            // 
            this.label9.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this.label9.Location = new Point(2, 18);
            this.label9.Size = new Size(42, 16);
            this.label9.Text = "On";
            // 
            // PlungerLiftConfigUi
            // 
            this.ClientSize = new Size(240, 294);
            this.Controls.Add(this._textBoxArrivalsAllowed);
            this.Controls.Add(this.label3);
            this.Controls.Add(_btnEditMinimumArrivalTime);
            this.Controls.Add(_textBoxMinimumArrivalTime);
            this.Controls.Add(this.label1);
            this.Controls.Add(_checkBoxEarlyArrival);
            this.Controls.Add(_buttonEditCompleteCycle);
            this.Controls.Add(_textBoxCompleteCycleWellSync);
            this.Controls.Add(this.label2);
            this.Controls.Add(_checkBoxWellSync);
            this.Controls.Add(_btnEditAutoOff);
            this.Controls.Add(_btnEditAutoOn);
            this.Controls.Add(_btnEditShutDown);
            this.Controls.Add(_btnEditOff);
            this.Controls.Add(_btnEditDelay);
            this.Controls.Add(_btnEditOn);
            this.Controls.Add(_textBoxDelay);
            this.Controls.Add(_textBoxAutoOn);
            this.Controls.Add(_textBoxAutoOff);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this._textBoxShutDown);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this._textBoxOff);
            this.Controls.Add(this.label8);
            this.Controls.Add(this._textBoxOn);
            this.Controls.Add(this.label9);
            this.Controls.Add(_progressBar);
            this.Controls.Add(_buttonDownload);
            this.Controls.Add(_buttonUpload);
            this.Controls.Add(_checkBoxControlEnable);
            this.Controls.Add(_checkBoxArrivalSensor);
            this.Controls.Add(_checkBoxAutoTimeEnable);
            this.Text = "PlungerLiftConfigUi";
        }
        #endregion // Form Designer

        public override void Initialize(RegisterManager registerManager)
        {
            PlungerLiftConfigRegisters registers = (PlungerLiftConfigRegisters)registerManager.Registers;

            // The array has fourteen rows, so the last index used below must stay at 13. Rows with
            // an EditButton also set CheckBoxEnable, which ActualizeEditTimeButtons reads without
            // a null check.
            this.RegisterControlAsoc = new RegisterControlAsoc[14];
            for (int i = 0; i < RegisterControlAsoc.Length; i++)
            {
                // Every slot gets its own row object before the fields below are assigned.
                RegisterControlAsoc[i] = new RegisterControlAsoc();
            }

            // Config
            this.RegisterControlAsoc[0].Control = this._textBoxOn;
            // Rows 0 to 3 are the On, Delay, Off and Shut down times, all gated by the controller
            // enable checkbox.
            this.RegisterControlAsoc[0].Register = registers.OnTime;
            this.RegisterControlAsoc[0].EditButton = this._btnEditOn;
            this.RegisterControlAsoc[0].CheckBoxEnable = this._checkBoxControlEnable;

            this.RegisterControlAsoc[1].Control = this._textBoxDelay;
            this.RegisterControlAsoc[1].Register = registers.DelayTime;
            this.RegisterControlAsoc[1].EditButton = this._btnEditDelay;
            this.RegisterControlAsoc[1].CheckBoxEnable = this._checkBoxControlEnable;

            this.RegisterControlAsoc[2].Control = this._textBoxOff;
            this.RegisterControlAsoc[2].Register = registers.OffTime;
            this.RegisterControlAsoc[2].EditButton = this._btnEditOff;
            this.RegisterControlAsoc[2].CheckBoxEnable = this._checkBoxControlEnable;

            this.RegisterControlAsoc[3].Control = this._textBoxShutDown;
            this.RegisterControlAsoc[3].Register = registers.ShutDownTime;
            this.RegisterControlAsoc[3].EditButton = this._btnEditShutDown;
            this.RegisterControlAsoc[3].CheckBoxEnable = this._checkBoxControlEnable;

            // Rows 4 and 5 are the auto on/off times, gated by the auto timer checkbox.
            this.RegisterControlAsoc[4].Control = this._textBoxAutoOn;
            this.RegisterControlAsoc[4].Register = registers.AutoOnTime;
            this.RegisterControlAsoc[4].EditButton = this._btnEditAutoOn;
            this.RegisterControlAsoc[4].CheckBoxEnable = this._checkBoxAutoTimeEnable;

            this.RegisterControlAsoc[5].Control = this._textBoxAutoOff;
            this.RegisterControlAsoc[5].Register = registers.AutoOffTime;
            this.RegisterControlAsoc[5].EditButton = this._btnEditAutoOff;
            this.RegisterControlAsoc[5].CheckBoxEnable = this._checkBoxAutoTimeEnable;

            // Rows 6 to 9 bind checkboxes straight to their enable registers; they have no edit
            // button or gating checkbox.
            this.RegisterControlAsoc[6].Control = this._checkBoxArrivalSensor;
            this.RegisterControlAsoc[6].Register = registers.ArrivalSensorEnable;

            this.RegisterControlAsoc[7].Control = this._checkBoxAutoTimeEnable;
            this.RegisterControlAsoc[7].Register = registers.AutoTimeEnable;

            this.RegisterControlAsoc[8].Control = this._checkBoxControlEnable;
            this.RegisterControlAsoc[8].Register = registers.ControlEnable;

            this.RegisterControlAsoc[9].Control = this._checkBoxWellSync;
            this.RegisterControlAsoc[9].Register = registers.WellSyncEnable;

            this.RegisterControlAsoc[10].Control = this._textBoxCompleteCycleWellSync;
            this.RegisterControlAsoc[10].Register = registers.CompleteSyncCycleTime;
            this.RegisterControlAsoc[10].EditButton = this._buttonEditCompleteCycle;
            this.RegisterControlAsoc[10].CheckBoxEnable = this._checkBoxWellSync;

            this.RegisterControlAsoc[11].Control = this._checkBoxEarlyArrival;
            this.RegisterControlAsoc[11].Register = registers.EarlyArrivalProtectionEnable;

            this.RegisterControlAsoc[12].Control = this._textBoxMinimumArrivalTime;
            this.RegisterControlAsoc[12].Register = registers.MinimumArrivalTime;
            this.RegisterControlAsoc[12].EditButton = this._btnEditMinimumArrivalTime;
            this.RegisterControlAsoc[12].CheckBoxEnable = this._checkBoxEarlyArrival;

            // Row 13 has a gating checkbox but no edit button, so the button loops skip it and its
            // value is typed directly.
            this.RegisterControlAsoc[13].Control = this._textBoxArrivalsAllowed;
            this.RegisterControlAsoc[13].Register = registers.ArrivalsAllowed;
            this.RegisterControlAsoc[13].CheckBoxEnable = this._checkBoxEarlyArrival;
            

            // Add events
            foreach (RegisterControlAsoc asoc in this.RegisterControlAsoc)
            {
                // Only time rows get the shared click handler, which finds its row again by
                // matching the sender. Initialize runs again after every connect, so the handler
                // is removed before being added to keep exactly one subscription.
                if (asoc.EditButton != null)
                {
                    asoc.EditButton.Click -= new EventHandler(this.ButtonEditClick);
                    asoc.EditButton.Click += new EventHandler(this.ButtonEditClick);
                }
            }

            // Called only after all rows are filled and the click handlers are attached.
            base.Initialize(registerManager);
        }

        /// <summary>
        /// These overrides give the base class the controls it drives for download, upload and
        /// progress.
        /// </summary>
        protected override Button DownloadButton
        {
            get { return this._buttonDownload; }
        }

        protected override Button UploadButton
        {
            get { return this._buttonUpload; }
        }

        protected override ProgressBar ProgressBar
        {
            get { return this._progressBar; }
        }
        #endregion // View management

        #region Private methods

        /// <summary>
        /// Wired to the controller enable checkbox. It refreshes the edit buttons, then sets the
        /// four rows 0 to 3 text boxes to match the checkbox.
        /// </summary>
        void _checkBoxTimeBased_CheckStateChanged(object sender, EventArgs e)
        {
            this.ActualizeEditTimeButtons();

            this._textBoxOn.Enabled = this._checkBoxControlEnable.Checked;
            this._textBoxOff.Enabled = this._checkBoxControlEnable.Checked;
            this._textBoxDelay.Enabled = this._checkBoxControlEnable.Checked;
            this._textBoxShutDown.Enabled = this._checkBoxControlEnable.Checked;
        }

        /// <summary>
        /// Wired to the auto on/off timer checkbox: refreshes the edit buttons and toggles the
        /// AutoOn and AutoOff text boxes.
        /// </summary>
        void _checkBoxEnablePlunger_CheckStateChanged(object sender, EventArgs e)
        {
            this.ActualizeEditTimeButtons();
            this._textBoxAutoOn.Enabled = this._checkBoxAutoTimeEnable.Checked;
            this._textBoxAutoOff.Enabled = this._checkBoxAutoTimeEnable.Checked;
        }

        /// <summary>
        /// Wired to the well synchronization and early arrival checkboxes.
        /// </summary>
        void CheckBoxEditTimeCheckedChanged(object sender, EventArgs e)
        {
            // Only the edit buttons change here; the well sync and early arrival text boxes keep
            // their enabled state.
            this.ActualizeEditTimeButtons();
        }

        /// <summary>
        /// This is a linear search over the rows. The break stops at the first match, so a single
        /// click opens at most one editor.
        /// </summary>
        void ButtonEditClick(object sender, EventArgs e)
        {
            Button editButton = (Button)sender;

            // Find the associated register
            foreach (RegisterControlAsoc asoc in this.RegisterControlAsoc)
            {
                if (asoc.EditButton == editButton)
                {
                    // Found
                    this.EditValue(asoc);
                    break;
                }
            }
        }

        /// <summary>
        /// The register is refreshed from the text box first, so the editor opens on what the user
        /// typed rather than the last stored value.
        /// </summary>
        void EditValue(RegisterControlAsoc asoc)
        {
            // Take current value
            try
            {
                // Any exception while parsing is ignored, and the register keeps its previous
                // value for the editor's starting point.
                UpdateSingleRegisterFromUi(asoc);
            }
            catch 
            {
                // Shrug
            }

            // Show editor
            EditTime editor = new EditTime();
            try
            {
                switch (asoc.Register.Format)
                {
                    // A register holding 90 becomes 01:30:00. The editor is initialised with a
                    // second argument of false, and the result is formatted back with
                    // GetMinutesString.
                    case Register.RegisterFormat.TimeInMinutes:
                        // Convert current value to TimeSpan and initialize
                        editor.Initialize(TimeSpan.FromMinutes((double)asoc.Register.GetIntegerValue()), false);
                        if (DialogResult.OK != editor.ShowDialog())
                        {
                            // Cancelling leaves the text box unchanged; the finally block still
                            // disposes the editor.
                            return;
                        }

                        // Set 
                        asoc.Control.Text = Register.GetMinutesString(editor.GetSpan());
                        break;

                    // A register holding 3725 becomes 01:02:05. The chosen span is written with
                    // TimeSpan.ToString, which gives the hh:mm:ss form.
                    case Register.RegisterFormat.TimeInSeconds:
                        // Convert current value to timespan and initialize
                        editor.Initialize(TimeSpan.FromSeconds((double)asoc.Register.GetIntegerValue()));
                        if (DialogResult.OK != editor.ShowDialog())
                        {
                            return;
                        }

                        // Set 
                        asoc.Control.Text = editor.GetSpan().ToString();
                        break;

                    default:
                        // Only the two time formats are handled; any other format throws after the
                        // editor is created, and the finally block still disposes it.
                        throw new NotSupportedException();
                }
            }
            finally
            {
                // This runs on every path out of the try, including cancel and exception.
                editor.Dispose();
            }

        }

        /// <summary>
        /// A change in connection state also re-evaluates the edit buttons, so they turn off when
        /// the driver closes.
        /// </summary>
        protected override void ActualizeConnectionStatus()
        {
            base.ActualizeConnectionStatus();

            // Actualize enable status of the editing controls
            this.ActualizeEditTimeButtons();
        }

        void ActualizeEditTimeButtons()
        {
            // Connection state
            bool isOpen = RegisterManager.ModbusDriver.IsOpen;

            // Rows without an EditButton are skipped; text box enabling is left to the checkbox
            // handlers.
            foreach (RegisterControlAsoc asoc in this.RegisterControlAsoc)
            {
                if (asoc.EditButton != null)
                {
                    // For example, with the driver open but early arrival unchecked, the minimum
                    // time button stays disabled. With the driver closed, every edit button is
                    // disabled whatever the checkboxes show.
                    asoc.EditButton.Enabled = (isOpen && asoc.CheckBoxEnable.Checked);
                }
            }
        }
        #endregion // Private methods
    }
}
