/*
 * Shows plunger lift controller readings on a Windows Forms view and lets the user reset some of
 * them over the Modbus link. The base view supplies the registers through InitializeRegisters.
 * That must happen before ActualizeUi copies each register's string value into read-only text
 * boxes and a 20-row travel-time list. ActualizeConnectionStatus enables the four reset buttons
 * only while the driver reports open. Each reset handler asks for confirmation with a wait cursor
 * and writes through RegisterManager.WriteRegister, restoring the default cursor in a finally
 * block.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriveVan.Registers;

namespace BriveVan.Views
{
    public class PlungerLiftView : BaseView
    {
        #region Private attributes
        /// <summary>
        /// Register built from 2608 and Int16 that lives outside _registers; the reset-cycle
        /// handler overwrites its value on every click before writing it.
        /// </summary>
        private Register _resetResetCycleShutdown = new Register(2608, RegisterType.Int16);
        /// <summary>
        /// Register built from 2647 and Int16; the early-arrival handler sets it to 1 before each
        /// write.
        /// </summary>
        private Register _resetEarlyArrivalShutdown = new Register(2647, RegisterType.Int16);

        /// <summary>
        /// Stays null until InitializeRegisters runs, and ActualizeUi and the reset handlers
        /// dereference it, so they throw NullReferenceException if called earlier.
        /// </summary>
        private PlungerLiftRegisters _registers = null;

        internal TextBox _textBoxUnsuccessful;
        internal Label label1;
        internal TextBox _textBoxAverage;
        internal Label label2;
        internal TextBox _textBoxComplete;
        internal Label label3;
        internal TextBox _textBoxSuccessful;
        internal Label label10;
        private ListView _listViewTravelTime;
        private ColumnHeader _travelOrderColumn;
        internal TextBox _textBoxValveOpenTime;
        internal Label label4;
        private Button _btnResetOpenTime;
        private Button _btnResetStatistics;
        internal TextBox _textBoxEarlyArrivals;
        internal Label label5;
        internal TextBox _textBoxTimeRemaining;
        internal Label label6;
        internal TextBox _textBoxCurrentStage;
        internal Label label7;
        private Button _buttonResetCycle;
        private Button _btnResetEarlyArrival;
        private ColumnHeader _travelTimeColumn;
        #endregion
        #region Protected methods

        /// <summary>
        /// Only forwards to the base class; nothing owned by this view is released here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion
        #region Constructors

        public PlungerLiftView()
        {
            InitializeComponent();

            // Runs after InitializeComponent because the list view is created there, and it adds
            // rows counting down, so row 0 reads "20th" and row 19 reads "1th". Each row gets an
            // empty second cell for ActualizeUi to fill, and ActualizeUi relies on this exact row
            // order.
            for (int i = 20; i > 0; i--)
            {
                ListViewItem item = _listViewTravelTime.Items.Add(new ListViewItem(new string[] {i.ToString() + "th",
                                                                               ""}));
            }
        }

        #endregion

        #region Protected Methods

        protected override void InitializeRegisters(BaseRegisters baseRegisters)
        {
            // A direct cast, so passing any other BaseRegisters subclass throws
            // InvalidCastException instead of leaving _registers null.
            _registers = (PlungerLiftRegisters)baseRegisters;
        }

        protected override void ActualizeUi()
        {
            _textBoxComplete.Text = _registers.CompleteCycles.GetStringValue();
            _textBoxSuccessful.Text = _registers.SuccessfulCycles.GetStringValue();
            _textBoxUnsuccessful.Text = _registers.UnsuccessfulCycles.GetStringValue();
            _textBoxAverage.Text = _registers.AveragePlungerTravelTime.GetStringValue();

            // Row index i takes Previous(20 - i): row 0, labelled "20th" by the constructor, gets
            // Previous20, and row 19 gets Previous1, so changing the constructor loop direction
            // would mislabel every time.
            _listViewTravelTime.Items[0].SubItems[1].Text = _registers.Previous20TravelTime.GetStringValue();
            _listViewTravelTime.Items[1].SubItems[1].Text = _registers.Previous19TravelTime.GetStringValue();
            _listViewTravelTime.Items[2].SubItems[1].Text = _registers.Previous18TravelTime.GetStringValue();
            _listViewTravelTime.Items[3].SubItems[1].Text = _registers.Previous17TravelTime.GetStringValue();
            _listViewTravelTime.Items[4].SubItems[1].Text = _registers.Previous16TravelTime.GetStringValue();
            _listViewTravelTime.Items[5].SubItems[1].Text = _registers.Previous15TravelTime.GetStringValue();
            _listViewTravelTime.Items[6].SubItems[1].Text = _registers.Previous14TravelTime.GetStringValue();
            _listViewTravelTime.Items[7].SubItems[1].Text = _registers.Previous13TravelTime.GetStringValue();
            _listViewTravelTime.Items[8].SubItems[1].Text = _registers.Previous12TravelTime.GetStringValue();
            _listViewTravelTime.Items[9].SubItems[1].Text = _registers.Previous11TravelTime.GetStringValue();
            _listViewTravelTime.Items[10].SubItems[1].Text = _registers.Previous10TravelTime.GetStringValue();
            _listViewTravelTime.Items[11].SubItems[1].Text = _registers.Previous9TravelTime.GetStringValue();
            _listViewTravelTime.Items[12].SubItems[1].Text = _registers.Previous8TravelTime.GetStringValue();
            _listViewTravelTime.Items[13].SubItems[1].Text = _registers.Previous7TravelTime.GetStringValue();
            _listViewTravelTime.Items[14].SubItems[1].Text = _registers.Previous6TravelTime.GetStringValue();
            _listViewTravelTime.Items[15].SubItems[1].Text = _registers.Previous5TravelTime.GetStringValue();
            _listViewTravelTime.Items[16].SubItems[1].Text = _registers.Previous4TravelTime.GetStringValue();
            _listViewTravelTime.Items[17].SubItems[1].Text = _registers.Previous3TravelTime.GetStringValue();
            _listViewTravelTime.Items[18].SubItems[1].Text = _registers.Previous2TravelTime.GetStringValue();
            _listViewTravelTime.Items[19].SubItems[1].Text = _registers.Previous1TravelTime.GetStringValue();

            _textBoxValveOpenTime.Text = _registers.OpenValveTime.GetStringValue();
            _textBoxTimeRemaining.Text = _registers.RemainingTime.GetStringValue();
            _textBoxEarlyArrivals.Text = _registers.EarlyPlungerArrivals.GetStringValue();
            _textBoxCurrentStage.Text = _registers.CurrentStage.GetStringValue();
        }

        protected override void ActualizeConnectionStatus()
        {
            // The base handling runs first, then the reset buttons follow the driver's IsOpen
            // flag, so none of the writes below can be started from these buttons while the link
            // is closed.
            base.ActualizeConnectionStatus();

            bool unlock = RegisterManager.ModbusDriver.IsOpen;

            _btnResetOpenTime.Enabled = unlock;
            _btnResetStatistics.Enabled = unlock;
            _btnResetEarlyArrival.Enabled = unlock;
            _buttonResetCycle.Enabled = unlock;
        }
        #endregion
        #region Event handler

        private void BtnResetOpenTimeClick(object sender, EventArgs e)
        {
            // Button2 is the default, so pressing Enter answers No and nothing is written.
            DialogResult result = MessageBox.Show("This will clear the accumulated open valve time.\r\n" +
                                      "Are you sure you want proceed ?",
                                      "Confirm",
                                      MessageBoxButtons.YesNo,
                                      MessageBoxIcon.Exclamation,
                                      MessageBoxDefaultButton.Button2);

            if (result == DialogResult.Yes)
            {
                try
                {
                    // The finally block restores the cursor even if the write throws, and the true
                    // or false from ResetRegister is not used here.
                    Cursor.Current = Cursors.WaitCursor;
                    ResetRegister(_registers.OpenValveTime);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        private static bool ResetRegister(Register register)
        {
            // Sets 0 on a clone rather than on the passed register and returns exactly what
            // WriteRegister reports, letting callers stop on a failed write.
            Register reset = (Register)register.Clone();
            reset.SetValue(0);
            return RegisterManager.WriteRegister(reset);
        }

        private void BtnResetStatisticsClick(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("This will clear the controller stats.\r\n" +
                                                     "Are you sure you want proceed ?",
                                                     "Confirm",
                                                     MessageBoxButtons.YesNo,
                                                     MessageBoxIcon.Exclamation,
                                                     MessageBoxDefaultButton.Button2);

            if (result == DialogResult.Yes)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // The three counters are cleared in order and the handler stops at the first
                    // failed write. For example, if the SuccessfulCycles write fails,
                    // CompleteCycles is already zero and UnsuccessfulCycles is left unchanged. The
                    // return still passes through finally, so the cursor is restored.
                    if (!ResetRegister(_registers.CompleteCycles))
                    {
                        return;
                    }

                    if (!ResetRegister(_registers.SuccessfulCycles))
                    {
                        return;
                    }

                    if (!ResetRegister(_registers.UnsuccessfulCycles))
                    {
                        return;
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        private void _buttonResetCycle_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("This will abort the current cycle and restart again.\r\n" +
                "Controller will resume in 'On' cycle\r\n" +
                                                     "Are you sure you want proceed ?",
                                                     "Confirm",
                                                     MessageBoxButtons.YesNo,
                                                     MessageBoxIcon.Exclamation,
                                                     MessageBoxDefaultButton.Button2);

            if (result == DialogResult.Yes)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // Sends 0 and then 1 to the same register, and the 1 is sent only if the 0 was
                    // written. The result of the second write is not checked.
                    _resetResetCycleShutdown.SetValue(0);
                    if (!RegisterManager.WriteRegister(_resetResetCycleShutdown))
                    {
                        return;
                    }
                    _resetResetCycleShutdown.SetValue(1);
                    RegisterManager.WriteRegister(_resetResetCycleShutdown);

                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        private void _btnResetEarlyArrival_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("This will clear early arrival shutdown.\r\n" +
                "Controller will resume in 'On' cycle\r\n" +
                                      "Are you sure you want proceed ?",
                                      "Confirm",
                                      MessageBoxButtons.YesNo,
                                      MessageBoxIcon.Exclamation,
                                      MessageBoxDefaultButton.Button2);

            if (result == DialogResult.Yes)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // Sends a single 1 with no preceding 0, unlike the cycle reset, and the write
                    // result is not checked.
                    _resetEarlyArrivalShutdown.SetValue(1);
                    RegisterManager.WriteRegister(_resetEarlyArrivalShutdown);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }
        #endregion
        #region InitializeComponent methods
        /// <summary>
        /// Creates every control, gives each a 7-point Tahoma font and a fixed position, and wires
        /// the four button Click handlers. It sets up the travel list in Details view with "Order"
        /// and "Time" columns but leaves it empty until the constructor adds the rows.
        /// </summary>
        private void InitializeComponent()
        {
            this._textBoxUnsuccessful = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this._textBoxAverage = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this._textBoxComplete = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this._textBoxSuccessful = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this._listViewTravelTime = new System.Windows.Forms.ListView();
            this._travelOrderColumn = new System.Windows.Forms.ColumnHeader();
            this._travelTimeColumn = new System.Windows.Forms.ColumnHeader();
            this._textBoxValveOpenTime = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this._btnResetOpenTime = new System.Windows.Forms.Button();
            this._btnResetStatistics = new System.Windows.Forms.Button();
            this._textBoxEarlyArrivals = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this._textBoxTimeRemaining = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this._textBoxCurrentStage = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this._buttonResetCycle = new System.Windows.Forms.Button();
            this._btnResetEarlyArrival = new System.Windows.Forms.Button();
            // 
            // _textBoxUnsuccessful
            // 
            this._textBoxUnsuccessful.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxUnsuccessful.Location = new System.Drawing.Point(168, 21);
            this._textBoxUnsuccessful.ReadOnly = true;
            this._textBoxUnsuccessful.Size = new System.Drawing.Size(49, 18);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(113, 23);
            this.label1.Size = new System.Drawing.Size(62, 16);
            this.label1.Text = "Unsuccessful";
            // 
            // _textBoxAverage
            // 
            this._textBoxAverage.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxAverage.Location = new System.Drawing.Point(168, 59);
            this._textBoxAverage.ReadOnly = true;
            this._textBoxAverage.Size = new System.Drawing.Size(49, 18);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(3, 24);
            this.label2.Size = new System.Drawing.Size(58, 16);
            this.label2.Text = "Successful";
            // 
            // _textBoxComplete
            // 
            this._textBoxComplete.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxComplete.Location = new System.Drawing.Point(50, 2);
            this._textBoxComplete.ReadOnly = true;
            this._textBoxComplete.Size = new System.Drawing.Size(48, 18);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(3, 4);
            this.label3.Size = new System.Drawing.Size(44, 16);
            this.label3.Text = "Complete";
            // 
            // _textBoxSuccessful
            // 
            this._textBoxSuccessful.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxSuccessful.Location = new System.Drawing.Point(50, 21);
            this._textBoxSuccessful.ReadOnly = true;
            this._textBoxSuccessful.Size = new System.Drawing.Size(48, 18);
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label10.Location = new System.Drawing.Point(113, 61);
            this.label10.Size = new System.Drawing.Size(58, 16);
            this.label10.Text = "Average";
            // 
            // _listViewTravelTime
            // 
            this._listViewTravelTime.Columns.Add(this._travelOrderColumn);
            this._listViewTravelTime.Columns.Add(this._travelTimeColumn);
            this._listViewTravelTime.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._listViewTravelTime.FullRowSelect = true;
            this._listViewTravelTime.Location = new System.Drawing.Point(3, 104);
            this._listViewTravelTime.Size = new System.Drawing.Size(214, 115);
            this._listViewTravelTime.View = System.Windows.Forms.View.Details;
            // 
            // _travelOrderColumn
            // 
            this._travelOrderColumn.Text = "Order";
            this._travelOrderColumn.Width = 43;
            // 
            // _travelTimeColumn
            // 
            this._travelTimeColumn.Text = "Time";
            this._travelTimeColumn.Width = 150;
            // 
            // _textBoxValveOpenTime
            // 
            this._textBoxValveOpenTime.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxValveOpenTime.Location = new System.Drawing.Point(50, 40);
            this._textBoxValveOpenTime.ReadOnly = true;
            this._textBoxValveOpenTime.Size = new System.Drawing.Size(48, 18);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(3, 42);
            this.label4.Size = new System.Drawing.Size(52, 16);
            this.label4.Text = "Open time";
            // 
            // _btnResetOpenTime
            // 
            this._btnResetOpenTime.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this._btnResetOpenTime.Location = new System.Drawing.Point(99, 40);
            this._btnResetOpenTime.Size = new System.Drawing.Size(11, 18);
            this._btnResetOpenTime.Text = "R";
            this._btnResetOpenTime.Click += new System.EventHandler(this.BtnResetOpenTimeClick);
            // 
            // _btnResetStatistics
            // 
            this._btnResetStatistics.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this._btnResetStatistics.Location = new System.Drawing.Point(79, 81);
            this._btnResetStatistics.Size = new System.Drawing.Size(66, 18);
            this._btnResetStatistics.Text = "Reset stats";
            this._btnResetStatistics.Click += new System.EventHandler(this.BtnResetStatisticsClick);
            // 
            // _textBoxEarlyArrivals
            // 
            this._textBoxEarlyArrivals.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxEarlyArrivals.Location = new System.Drawing.Point(50, 59);
            this._textBoxEarlyArrivals.ReadOnly = true;
            this._textBoxEarlyArrivals.Size = new System.Drawing.Size(48, 18);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(3, 61);
            this.label5.Size = new System.Drawing.Size(44, 16);
            this.label5.Text = "Early Arr.";
            // 
            // _textBoxTimeRemaining
            // 
            this._textBoxTimeRemaining.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxTimeRemaining.Location = new System.Drawing.Point(168, 40);
            this._textBoxTimeRemaining.ReadOnly = true;
            this._textBoxTimeRemaining.Size = new System.Drawing.Size(49, 18);
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(112, 42);
            this.label6.Size = new System.Drawing.Size(58, 16);
            this.label6.Text = "Time remai.";
            // 
            // _textBoxCurrentStage
            // 
            this._textBoxCurrentStage.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxCurrentStage.Location = new System.Drawing.Point(168, 2);
            this._textBoxCurrentStage.ReadOnly = true;
            this._textBoxCurrentStage.Size = new System.Drawing.Size(49, 18);
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label7.Location = new System.Drawing.Point(113, 4);
            this.label7.Size = new System.Drawing.Size(44, 16);
            this.label7.Text = "Stage";
            // 
            // _buttonResetCycle
            // 
            this._buttonResetCycle.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this._buttonResetCycle.Location = new System.Drawing.Point(7, 81);
            this._buttonResetCycle.Size = new System.Drawing.Size(66, 18);
            this._buttonResetCycle.Text = "Reset cycle";
            this._buttonResetCycle.Click += new System.EventHandler(this._buttonResetCycle_Click);
            // 
            // _btnResetEarlyArrival
            // 
            this._btnResetEarlyArrival.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this._btnResetEarlyArrival.Location = new System.Drawing.Point(99, 59);
            this._btnResetEarlyArrival.Size = new System.Drawing.Size(11, 18);
            this._btnResetEarlyArrival.Text = "R";
            this._btnResetEarlyArrival.Click += new System.EventHandler(this._btnResetEarlyArrival_Click);
            // 
            // PlungerLiftView
            // 
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this._btnResetEarlyArrival);
            this.Controls.Add(this._buttonResetCycle);
            this.Controls.Add(this._textBoxCurrentStage);
            this.Controls.Add(this.label7);
            this.Controls.Add(this._textBoxTimeRemaining);
            this.Controls.Add(this.label6);
            this.Controls.Add(this._textBoxEarlyArrivals);
            this.Controls.Add(this.label5);
            this.Controls.Add(this._btnResetStatistics);
            this.Controls.Add(this._btnResetOpenTime);
            this.Controls.Add(this._textBoxValveOpenTime);
            this.Controls.Add(this.label4);
            this.Controls.Add(this._listViewTravelTime);
            this.Controls.Add(this._textBoxAverage);
            this.Controls.Add(this._textBoxSuccessful);
            this.Controls.Add(this.label10);
            this.Controls.Add(this._textBoxUnsuccessful);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._textBoxComplete);
            this.Controls.Add(this.label3);

        }
        #endregion
    }
}
