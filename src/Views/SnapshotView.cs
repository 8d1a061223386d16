/*
 * Shows a snapshot of flow-measurement registers in read-only text boxes: date, time, pipe and
 * orifice size, gravity, density, Dp, P, T, and hourly, daily and cumulative gross, net, mass and
 * energy totals. InitializeRegisters takes the view's SnapshotRegisters and builds three
 * calibration entries, each pairing a "C" button with its own RegisterManager. ActualizeUi copies
 * every register's string value into its box. A calibrate button click stores its entry in
 * _lastCalibrationInfoSelected and pops the calibration menu, whose items act on that stored
 * entry. Activate refreshes the unit labels, and ActualizeConnectionStatus ties the buttons'
 * Enabled state to whether the Modbus driver is open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BriveVan.Registers;

namespace BriveVan.Views
{
    public class SnapshotView : BaseView {
        /// <summary>
        /// Pairs a calibrate button with the RegisterManager holding its calibration registers.
        /// Being a struct, it is copied on assignment and in foreach, but every copy shares the
        /// same Button and manager objects.
        /// </summary>
        struct CalibrationInfo {
            /// <summary>
            /// Casts the manager's registers on each read, so it needs Manager set and throws if
            /// those registers are not CalibrationRegisters.
            /// </summary>
            public CalibrationRegisters Registers { get{ return (CalibrationRegisters) Manager.Registers; } }

            private Button _button;
            public Button Button{ get{ return _button; } set{ _button = value; } }

            private CalibrationRegisters _registers;
            
            private RegisterManager _manager;
            public RegisterManager Manager{ get{ return _manager; } set{ _manager = value; } }
        }

        #region Objetos gerados pelo Designer

        internal System.Windows.Forms.TextBox _textBoxP;
        internal System.Windows.Forms.Label _labelPressure;
        internal System.Windows.Forms.TextBox _textBoxT;
        internal System.Windows.Forms.Label _labelTemperature;
        internal System.Windows.Forms.TextBox _textBoxDp;
        internal System.Windows.Forms.Label _labelDp;
        internal System.Windows.Forms.TextBox _textBoxDensity;
        internal System.Windows.Forms.Label _labelDensity;
        internal System.Windows.Forms.TextBox _textBoxSpecGrav;
        internal System.Windows.Forms.Label label5;
        internal System.Windows.Forms.TextBox _textBoxOrificeId;
        internal System.Windows.Forms.Label _labelOrificeId;
        internal System.Windows.Forms.TextBox _textBoxPipeId;
        internal System.Windows.Forms.Label _labelPipeId;
        internal System.Windows.Forms.TextBox _textBoxTime;
        internal System.Windows.Forms.Label label8;
        internal System.Windows.Forms.TextBox _textBoxDate;
        internal System.Windows.Forms.Label label9;
        private System.Windows.Forms.Timer _timerSnapshot;
        internal System.Windows.Forms.Label label10;
        internal System.Windows.Forms.Label label11;
        internal System.Windows.Forms.Label label12;
        internal System.Windows.Forms.Label label13;
        internal System.Windows.Forms.TextBox _textBoxGrossHour;
        internal System.Windows.Forms.TextBox _textBoxGrossDay;
        internal System.Windows.Forms.TextBox _textBoxGrossCum;
        internal System.Windows.Forms.Label _labelGrossFlow;
        internal System.Windows.Forms.Label _labelNetFlow;
        internal System.Windows.Forms.TextBox _textBoxNetCum;
        internal System.Windows.Forms.TextBox _textBoxNetDay;
        internal System.Windows.Forms.TextBox _textBoxNetHour;
        internal System.Windows.Forms.Label _labelMass;
        internal System.Windows.Forms.TextBox _textBoxMassCum;
        internal System.Windows.Forms.TextBox _textBoxMassDay;
        internal System.Windows.Forms.TextBox _textBoxMassHour;
        internal System.Windows.Forms.Label _labelEnergy;
        internal System.Windows.Forms.TextBox _textBoxEnergyCum;
        internal System.Windows.Forms.TextBox _textBoxEnergyDay;


        internal System.Windows.Forms.TextBox _textBoxEnergyHour;
        private System.Windows.Forms.Button _btnCalibrateDp;
        private System.Windows.Forms.Button _btnCalibrateP;
        private System.Windows.Forms.Button _btnCalibrateT;
        private System.Windows.Forms.ContextMenu _contextMenuCalibration;
        private System.Windows.Forms.MenuItem _menuItemResetCalibration;
        private System.Windows.Forms.MenuItem _menuItemOffsetCalibration;
        private System.Windows.Forms.MenuItem _menuItemFullCalibration;
        
        #endregion

        private Button _btnChangeOrificeId;
        private SnapshotRegisters _registers;
        /// <summary>
        /// Holds three entries, in the order Dp, P, T. It stays null until InitializeRegisters
        /// runs, and ActualizeConnectionStatus and BtnCalibrateClick both iterate it.
        /// </summary>
        private CalibrationInfo[] _calibrationInfo;
        /// <summary>
        /// A copy of the entry whose button was clicked last. Until a click it is the default
        /// struct with a null Manager; the menu handlers rely on BtnCalibrateClick having run,
        /// since only it shows the menu.
        /// </summary>
        private CalibrationInfo _lastCalibrationInfoSelected;

        public SnapshotView() {
            InitializeComponent();
        }
        
        protected override void Dispose( bool disposing ) {
            base.Dispose( disposing );
        }

        #region CÓDIGO GERADO PELO DESIGNER

        /// <summary>
        /// All three calibrate buttons share BtnCalibrateClick, which tells them apart by sender.
        /// The context menu is attached to no control here and is only opened from code.
        /// </summary>
        private void InitializeComponent() {
            this._textBoxP = new System.Windows.Forms.TextBox();
            this._labelPressure = new System.Windows.Forms.Label();
            this._textBoxT = new System.Windows.Forms.TextBox();
            this._labelTemperature = new System.Windows.Forms.Label();
            this._textBoxDp = new System.Windows.Forms.TextBox();
            this._labelDp = new System.Windows.Forms.Label();
            this._textBoxDensity = new System.Windows.Forms.TextBox();
            this._labelDensity = new System.Windows.Forms.Label();
            this._textBoxSpecGrav = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this._textBoxOrificeId = new System.Windows.Forms.TextBox();
            this._labelOrificeId = new System.Windows.Forms.Label();
            this._textBoxPipeId = new System.Windows.Forms.TextBox();
            this._labelPipeId = new System.Windows.Forms.Label();
            this._textBoxTime = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this._textBoxDate = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this._timerSnapshot = new System.Windows.Forms.Timer();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this._textBoxGrossHour = new System.Windows.Forms.TextBox();
            this._textBoxGrossDay = new System.Windows.Forms.TextBox();
            this._textBoxGrossCum = new System.Windows.Forms.TextBox();
            this._labelGrossFlow = new System.Windows.Forms.Label();
            this._labelNetFlow = new System.Windows.Forms.Label();
            this._textBoxNetCum = new System.Windows.Forms.TextBox();
            this._textBoxNetDay = new System.Windows.Forms.TextBox();
            this._textBoxNetHour = new System.Windows.Forms.TextBox();
            this._labelMass = new System.Windows.Forms.Label();
            this._textBoxMassCum = new System.Windows.Forms.TextBox();
            this._textBoxMassDay = new System.Windows.Forms.TextBox();
            this._textBoxMassHour = new System.Windows.Forms.TextBox();
            this._labelEnergy = new System.Windows.Forms.Label();
            this._textBoxEnergyCum = new System.Windows.Forms.TextBox();
            this._textBoxEnergyDay = new System.Windows.Forms.TextBox();
            this._textBoxEnergyHour = new System.Windows.Forms.TextBox();
            this._btnChangeOrificeId = new System.Windows.Forms.Button();
            this._btnCalibrateDp = new System.Windows.Forms.Button();
            this._contextMenuCalibration = new System.Windows.Forms.ContextMenu();
            this._menuItemResetCalibration = new System.Windows.Forms.MenuItem();
            this._menuItemOffsetCalibration = new System.Windows.Forms.MenuItem();
            this._menuItemFullCalibration = new System.Windows.Forms.MenuItem();
            this._btnCalibrateP = new System.Windows.Forms.Button();
            this._btnCalibrateT = new System.Windows.Forms.Button();
            // 
            // _textBoxP
            // 
            this._textBoxP.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxP.Location = new System.Drawing.Point(47, 90);
            this._textBoxP.ReadOnly = true;
            this._textBoxP.Size = new System.Drawing.Size(45, 18);
            // 
            // _labelPressure
            // 
            this._labelPressure.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._labelPressure.Location = new System.Drawing.Point(3, 88);
            this._labelPressure.Size = new System.Drawing.Size(42, 26);
            this._labelPressure.Text = "Pressure (KPA)";
            // 
            // _textBoxT
            // 
            this._textBoxT.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxT.Location = new System.Drawing.Point(155, 68);
            this._textBoxT.ReadOnly = true;
            this._textBoxT.Size = new System.Drawing.Size(45, 18);
            // 
            // _labelTemperature
            // 
            this._labelTemperature.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._labelTemperature.Location = new System.Drawing.Point(108, 71);
            this._labelTemperature.Size = new System.Drawing.Size(52, 16);
            this._labelTemperature.Text = "Temp (°C)";
            // 
            // _textBoxDp
            // 
            this._textBoxDp.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxDp.Location = new System.Drawing.Point(47, 68);
            this._textBoxDp.ReadOnly = true;
            this._textBoxDp.Size = new System.Drawing.Size(45, 18);
            // 
            // _labelDp
            // 
            this._labelDp.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._labelDp.Location = new System.Drawing.Point(3, 65);
            this._labelDp.Size = new System.Drawing.Size(42, 24);
            this._labelDp.Text = "Dp (mbar)";
            // 
            // _textBoxDensity
            // 
            this._textBoxDensity.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxDensity.Location = new System.Drawing.Point(155, 46);
            this._textBoxDensity.ReadOnly = true;
            this._textBoxDensity.Size = new System.Drawing.Size(45, 18);
            // 
            // _labelDensity
            // 
            this._labelDensity.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._labelDensity.Location = new System.Drawing.Point(107, 44);
            this._labelDensity.Size = new System.Drawing.Size(43, 23);
            this._labelDensity.Text = "Density (lb/ft3)";
            // 
            // _textBoxSpecGrav
            // 
            this._textBoxSpecGrav.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxSpecGrav.Location = new System.Drawing.Point(47, 46);
            this._textBoxSpecGrav.ReadOnly = true;
            this._textBoxSpecGrav.Size = new System.Drawing.Size(45, 18);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(3, 48);
            this.label5.Size = new System.Drawing.Size(54, 16);
            this.label5.Text = "Spc Gty";
            // 
            // _textBoxOrificeId
            // 
            this._textBoxOrificeId.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxOrificeId.Location = new System.Drawing.Point(155, 24);
            this._textBoxOrificeId.ReadOnly = true;
            this._textBoxOrificeId.Size = new System.Drawing.Size(45, 18);
            // 
            // _labelOrificeId
            // 
            this._labelOrificeId.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._labelOrificeId.Location = new System.Drawing.Point(106, 21);
            this._labelOrificeId.Size = new System.Drawing.Size(54, 24);
            this._labelOrificeId.Text = "Orifice Id (mm)";
            // 
            // _textBoxPipeId
            // 
            this._textBoxPipeId.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxPipeId.Location = new System.Drawing.Point(47, 24);
            this._textBoxPipeId.ReadOnly = true;
            this._textBoxPipeId.Size = new System.Drawing.Size(45, 18);
            // 
            // _labelPipeId
            // 
            this._labelPipeId.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._labelPipeId.Location = new System.Drawing.Point(3, 21);
            this._labelPipeId.Size = new System.Drawing.Size(42, 24);
            this._labelPipeId.Text = "Pipe ID (mm)";
            // 
            // _textBoxTime
            // 
            this._textBoxTime.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxTime.Location = new System.Drawing.Point(155, 2);
            this._textBoxTime.ReadOnly = true;
            this._textBoxTime.Size = new System.Drawing.Size(45, 18);
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label8.Location = new System.Drawing.Point(108, 5);
            this.label8.Size = new System.Drawing.Size(36, 16);
            this.label8.Text = "Time";
            // 
            // _textBoxDate
            // 
            this._textBoxDate.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxDate.Location = new System.Drawing.Point(47, 2);
            this._textBoxDate.ReadOnly = true;
            this._textBoxDate.Size = new System.Drawing.Size(45, 18);
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label9.Location = new System.Drawing.Point(3, 6);
            this.label9.Size = new System.Drawing.Size(33, 16);
            this.label9.Text = "Date";
            // 
            // _timerSnapshot
            // 
            this._timerSnapshot.Interval = 1000;
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.label10.Location = new System.Drawing.Point(3, 118);
            this.label10.Size = new System.Drawing.Size(54, 16);
            this.label10.Text = "Flow rate";
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.label11.Location = new System.Drawing.Point(63, 118);
            this.label11.Size = new System.Drawing.Size(33, 16);
            this.label11.Text = "Hour";
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.label12.Location = new System.Drawing.Point(114, 118);
            this.label12.Size = new System.Drawing.Size(48, 16);
            this.label12.Text = "Daily";
            // 
            // label13
            // 
            this.label13.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.label13.Location = new System.Drawing.Point(165, 118);
            this.label13.Size = new System.Drawing.Size(47, 16);
            this.label13.Text = "Cumulat.";
            // 
            // _textBoxGrossHour
            // 
            this._textBoxGrossHour.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxGrossHour.Location = new System.Drawing.Point(63, 132);
            this._textBoxGrossHour.ReadOnly = true;
            this._textBoxGrossHour.Size = new System.Drawing.Size(45, 18);
            // 
            // _textBoxGrossDay
            // 
            this._textBoxGrossDay.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxGrossDay.Location = new System.Drawing.Point(114, 132);
            this._textBoxGrossDay.ReadOnly = true;
            this._textBoxGrossDay.Size = new System.Drawing.Size(45, 18);
            // 
            // _textBoxGrossCum
            // 
            this._textBoxGrossCum.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxGrossCum.Location = new System.Drawing.Point(165, 132);
            this._textBoxGrossCum.ReadOnly = true;
            this._textBoxGrossCum.Size = new System.Drawing.Size(45, 18);
            // 
            // _labelGrossFlow
            // 
            this._labelGrossFlow.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._labelGrossFlow.Location = new System.Drawing.Point(3, 133);
            this._labelGrossFlow.Size = new System.Drawing.Size(63, 19);
            this._labelGrossFlow.Text = "Gross (KM3)";
            // 
            // _labelNetFlow
            // 
            this._labelNetFlow.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._labelNetFlow.Location = new System.Drawing.Point(3, 154);
            this._labelNetFlow.Size = new System.Drawing.Size(54, 20);
            this._labelNetFlow.Text = "Net (KM3)";
            // 
            // _textBoxNetCum
            // 
            this._textBoxNetCum.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxNetCum.Location = new System.Drawing.Point(165, 154);
            this._textBoxNetCum.ReadOnly = true;
            this._textBoxNetCum.Size = new System.Drawing.Size(45, 18);
            // 
            // _textBoxNetDay
            // 
            this._textBoxNetDay.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxNetDay.Location = new System.Drawing.Point(114, 154);
            this._textBoxNetDay.ReadOnly = true;
            this._textBoxNetDay.Size = new System.Drawing.Size(45, 18);
            // 
            // _textBoxNetHour
            // 
            this._textBoxNetHour.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxNetHour.Location = new System.Drawing.Point(63, 154);
            this._textBoxNetHour.ReadOnly = true;
            this._textBoxNetHour.Size = new System.Drawing.Size(45, 18);
            // 
            // _labelMass
            // 
            this._labelMass.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._labelMass.Location = new System.Drawing.Point(3, 176);
            this._labelMass.Size = new System.Drawing.Size(54, 21);
            this._labelMass.Text = "Mass (TON)";
            // 
            // _textBoxMassCum
            // 
            this._textBoxMassCum.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxMassCum.Location = new System.Drawing.Point(165, 176);
            this._textBoxMassCum.ReadOnly = true;
            this._textBoxMassCum.Size = new System.Drawing.Size(45, 18);
            // 
            // _textBoxMassDay
            // 
            this._textBoxMassDay.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxMassDay.Location = new System.Drawing.Point(114, 176);
            this._textBoxMassDay.ReadOnly = true;
            this._textBoxMassDay.Size = new System.Drawing.Size(45, 18);
            // 
            // _textBoxMassHour
            // 
            this._textBoxMassHour.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxMassHour.Location = new System.Drawing.Point(63, 176);
            this._textBoxMassHour.ReadOnly = true;
            this._textBoxMassHour.Size = new System.Drawing.Size(45, 18);
            // 
            // _labelEnergy
            // 
            this._labelEnergy.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._labelEnergy.Location = new System.Drawing.Point(3, 200);
            this._labelEnergy.Size = new System.Drawing.Size(55, 24);
            this._labelEnergy.Text = "Energy (GJ)";
            // 
            // _textBoxEnergyCum
            // 
            this._textBoxEnergyCum.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxEnergyCum.Location = new System.Drawing.Point(165, 198);
            this._textBoxEnergyCum.ReadOnly = true;
            this._textBoxEnergyCum.Size = new System.Drawing.Size(45, 18);
            // 
            // _textBoxEnergyDay
            // 
            this._textBoxEnergyDay.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxEnergyDay.Location = new System.Drawing.Point(114, 198);
            this._textBoxEnergyDay.ReadOnly = true;
            this._textBoxEnergyDay.Size = new System.Drawing.Size(45, 18);
            // 
            // _textBoxEnergyHour
            // 
            this._textBoxEnergyHour.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxEnergyHour.Location = new System.Drawing.Point(63, 198);
            this._textBoxEnergyHour.ReadOnly = true;
            this._textBoxEnergyHour.Size = new System.Drawing.Size(45, 18);
            // 
            // _btnChangeOrificeId
            // 
            this._btnChangeOrificeId.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this._btnChangeOrificeId.Location = new System.Drawing.Point(201, 24);
            this._btnChangeOrificeId.Size = new System.Drawing.Size(11, 18);
            this._btnChangeOrificeId.Text = ">";
            this._btnChangeOrificeId.Click += new System.EventHandler(this.BtnChangeOrificeIdClick);
            // 
            // _btnCalibrateDp
            // 
            this._btnCalibrateDp.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this._btnCalibrateDp.Location = new System.Drawing.Point(93, 68);
            this._btnCalibrateDp.Size = new System.Drawing.Size(11, 18);
            this._btnCalibrateDp.Text = "C";
            this._btnCalibrateDp.Click += new System.EventHandler(this.BtnCalibrateClick);
            // 
            // _contextMenuCalibration
            // 
            this._contextMenuCalibration.MenuItems.Add(this._menuItemResetCalibration);
            this._contextMenuCalibration.MenuItems.Add(this._menuItemOffsetCalibration);
            this._contextMenuCalibration.MenuItems.Add(this._menuItemFullCalibration);
            // 
            // _menuItemResetCalibration
            // 
            this._menuItemResetCalibration.Text = "Reset Calibration";
            this._menuItemResetCalibration.Click += new System.EventHandler(this.MenuItemResetCalibrationClick);
            // 
            // _menuItemOffsetCalibration
            // 
            this._menuItemOffsetCalibration.Text = "Offset Calibration";
            this._menuItemOffsetCalibration.Click += new System.EventHandler(this.MenuItemOffsetCalibrationClick);
            // 
            // _menuItemFullCalibration
            // 
            this._menuItemFullCalibration.Text = "Full Calibration";
            this._menuItemFullCalibration.Click += new System.EventHandler(this.MenuItemFullCalibrationClick);
            // 
            // _btnCalibrateP
            // 
            this._btnCalibrateP.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this._btnCalibrateP.Location = new System.Drawing.Point(93, 90);
            this._btnCalibrateP.Size = new System.Drawing.Size(11, 18);
            this._btnCalibrateP.Text = "C";
            this._btnCalibrateP.Click += new System.EventHandler(this.BtnCalibrateClick);
            // 
            // _btnCalibrateT
            // 
            this._btnCalibrateT.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this._btnCalibrateT.Location = new System.Drawing.Point(201, 68);
            this._btnCalibrateT.Size = new System.Drawing.Size(11, 18);
            this._btnCalibrateT.Text = "C";
            this._btnCalibrateT.Click += new System.EventHandler(this.BtnCalibrateClick);
            // 
            // SnapshotView
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            // 
            // SnapshotView
            // 
            this.Controls.Add(this._btnCalibrateT);
            this.Controls.Add(this._btnCalibrateP);
            this.Controls.Add(this._btnCalibrateDp);
            this.Controls.Add(this._btnChangeOrificeId);
            this.Controls.Add(this._labelEnergy);
            this.Controls.Add(this._textBoxEnergyCum);
            this.Controls.Add(this._textBoxEnergyDay);
            this.Controls.Add(this._textBoxEnergyHour);
            this.Controls.Add(this._labelMass);
            this.Controls.Add(this._textBoxMassCum);
            this.Controls.Add(this._textBoxMassDay);
            this.Controls.Add(this._textBoxMassHour);
            this.Controls.Add(this._labelNetFlow);
            this.Controls.Add(this._textBoxNetCum);
            this.Controls.Add(this._textBoxNetDay);
            this.Controls.Add(this._textBoxNetHour);
            this.Controls.Add(this._textBoxGrossCum);
            this.Controls.Add(this._textBoxGrossDay);
            this.Controls.Add(this._textBoxGrossHour);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this._textBoxP);
            this.Controls.Add(this._labelPressure);
            this.Controls.Add(this._textBoxT);
            this.Controls.Add(this._labelTemperature);
            this.Controls.Add(this._textBoxDp);
            this.Controls.Add(this._labelDp);
            this.Controls.Add(this._textBoxDensity);
            this.Controls.Add(this._labelDensity);
            this.Controls.Add(this._textBoxSpecGrav);
            this.Controls.Add(this.label5);
            this.Controls.Add(this._textBoxOrificeId);
            this.Controls.Add(this._labelOrificeId);
            this.Controls.Add(this._textBoxPipeId);
            this.Controls.Add(this._labelPipeId);
            this.Controls.Add(this._textBoxTime);
            this.Controls.Add(this.label8);
            this.Controls.Add(this._textBoxDate);
            this.Controls.Add(this.label9);
            this.Controls.Add(this._labelGrossFlow);
            this.Text = "SnapshotView";

        }
        #endregion

        /// <summary>
        /// Gives each calibration entry a separate RegisterManager, initialized with the Factory's
        /// calibration registers for Dp, P or T.
        /// </summary>
        protected override void InitializeRegisters( BaseRegisters baseRegisters ){
            _registers = (SnapshotRegisters) baseRegisters;

            _calibrationInfo = new CalibrationInfo[ 3 ];

            // Writing through the array index changes the stored struct itself; the same
            // assignment on a foreach copy would be lost.
            _calibrationInfo[ 0 ].Button = _btnCalibrateDp;
            _calibrationInfo[ 0 ].Manager = new RegisterManager();
            _calibrationInfo[ 0 ].Manager.Initialize( Factory.CreateCalibrationRegister( CalibrationRegisterType.Dp ) );

            _calibrationInfo[ 1 ].Button = _btnCalibrateP;
            _calibrationInfo[ 1 ].Manager = new RegisterManager();
            _calibrationInfo[ 1 ].Manager.Initialize( Factory.CreateCalibrationRegister( CalibrationRegisterType.P ) );

            _calibrationInfo[ 2 ].Button = _btnCalibrateT;
            _calibrationInfo[ 2 ].Manager = new RegisterManager();
            _calibrationInfo[ 2 ].Manager.Initialize( Factory.CreateCalibrationRegister( CalibrationRegisterType.T ) );
        }

        /// <summary>
        /// Overwrites every box from the registers, including an orifice ID just entered through
        /// the change dialog.
        /// </summary>
        protected override void ActualizeUi() {
            _textBoxDate.Text = _registers.Date.GetStringValue();
            _textBoxTime.Text = _registers.Time.GetStringValue();
            _textBoxPipeId.Text = _registers.PipeId.GetStringValue();
            _textBoxOrificeId.Text = _registers.OrificeId.GetStringValue();

            _textBoxSpecGrav.Text = _registers.SpecificGravity.GetStringValue();
            _textBoxDensity.Text = _registers.Density.GetStringValue();
            _textBoxDp.Text = _registers.Dp.GetStringValue();
            _textBoxP.Text = _registers.P.GetStringValue();
            _textBoxT.Text = _registers.T.GetStringValue();

            _textBoxEnergyCum.Text = _registers.FlowEnergyCumulativeTotal.GetStringValue();
            _textBoxEnergyDay.Text = _registers.FlowEnergyDailyTotal.GetStringValue();
            _textBoxEnergyHour.Text = _registers.FlowEnergyHour.GetStringValue();

            _textBoxGrossCum.Text = _registers.FlowGrossCumulativeTotal.GetStringValue();
            _textBoxGrossDay.Text = _registers.FlowGrossDailyTotal.GetStringValue();
            _textBoxGrossHour.Text = _registers.FlowGrossHour.GetStringValue();

            _textBoxMassCum.Text = _registers.FlowMassCumulativeTotal.GetStringValue();
            _textBoxMassDay.Text = _registers.FlowMassDailyTotal.GetStringValue();
            _textBoxMassHour.Text = _registers.FlowMassHour.GetStringValue();

            _textBoxNetCum.Text = _registers.FlowNetCumulativeTotal.GetStringValue();
            _textBoxNetDay.Text = _registers.FlowNetDailyTotal.GetStringValue();
            _textBoxNetHour.Text = _registers.FlowNetHour.GetStringValue();
        }

        /// <summary>
        /// The dialog is disposed by the using whether it closes with OK or not. Any result other
        /// than OK returns early and leaves the box as it was.
        /// </summary>
        private void BtnChangeOrificeIdClick( object sender , System.EventArgs e ) {
            using( ChangeSingleValue view = new ChangeSingleValue() ) {
                // Builds a float register at address 7026 for the dialog to edit, seeded with the
                // text currently shown.
                Register register = new Register( 7026, RegisterType.Float );
                view.Initialize( register, _textBoxOrificeId.Text );
                if( DialogResult.OK != view.ShowDialog() )
                    return;

                // This method itself only updates the text; the next ActualizeUi call replaces it
                // with the register's value.
                _textBoxOrificeId.Text = view.ValueText;
            }
        }
        
        protected override void ActualizeConnectionStatus() {
            base.ActualizeConnectionStatus();
            // Read from the static driver, so the orifice button and all three calibrate buttons
            // follow the connection state together.
            bool enabled = RegisterManager.ModbusDriver.IsOpen;

            _btnChangeOrificeId.Enabled = enabled;
            foreach( CalibrationInfo calibrationInfo in _calibrationInfo )
                calibrationInfo.Button.Enabled = enabled;
        }

        /// <summary>
        /// Acts at once on the selected entry's registers through FullCalibrationView's static
        /// method, without opening a dialog.
        /// </summary>
        private void MenuItemResetCalibrationClick( object sender, System.EventArgs e ) {
            FullCalibrationView.ResetCalibration( _lastCalibrationInfoSelected.Registers );
        }

        private void MenuItemOffsetCalibrationClick( object sender, System.EventArgs e ) {
            // Each click creates a new view, which ShowViewDialog disposes.
            ShowViewDialog( new OffsetCalibrationView() );
        }

        private void MenuItemFullCalibrationClick( object sender, System.EventArgs e ) {
            ShowViewDialog( new FullCalibrationView() );
        }

        /// <summary>
        /// Hosts a view in a modal Form bound to the selected entry's manager. The view is sized to
        /// the form's client area and activated only while the dialog is open.
        /// </summary>
        private void ShowViewDialog( BaseView view ) {
            using( Form form = new Form() ) {
                try {
                    Global.SetupDialog( form );
                    view.Initialize( _lastCalibrationInfoSelected.Manager );
                    form.Text = view.Text;
                    form.Controls.Add( view );
                    view.Size = form.ClientSize;

                    view.Activate( true );

                    form.ShowDialog();

                    // Skipped if ShowDialog throws, though the finally block still runs.
                    view.Activate( false );
                }
                finally {
                    // Removing the view first keeps the form's own disposal at the end of the
                    // using from reaching it. That way the view is disposed only on the next line.
                    form.Controls.Remove( view );
                    view.Dispose();
                }
            }
        }

        /// <summary>
        /// Compares the sender with each entry's button by reference. The matching copy becomes the
        /// selection, and the menu opens at offset 4,4 inside that button. A sender that matches no
        /// entry does nothing.
        /// </summary>
        private void BtnCalibrateClick( object sender, System.EventArgs e ) {
            Button button = (Button) sender;
            foreach( CalibrationInfo calibrationInfo in _calibrationInfo ) {
                if( button != calibrationInfo.Button )
                    continue;

                _lastCalibrationInfoSelected = calibrationInfo;
                _contextMenuCalibration.Show( button, new Point( 4, 4 ) );
                return;
            }
        }

        #region BaseView Members

        /// <summary>
        /// Refreshes the unit labels on every call, whether the view is being activated or
        /// deactivated.
        /// </summary>
        public override void Activate( bool value ){
            base.Activate( value );
            ActualizeMeasureUnits();
        }

        /// <summary>
        /// Atualiza os labels com a unidade de medida atual.
        /// </summary>
        private void ActualizeMeasureUnits() {
            //* densidade
            _labelDensity.Text = "Density (" + Global.GetUnitText( UnitType.Density ) + ")";

            //* pressão diferencial
            _labelDp.Text = "DP (" + Global.GetUnitText( UnitType.DifferentialPressure ) + ")";

            //* energia
            _labelEnergy.Text = "Energy (" + Global.GetUnitText( UnitType.LargeEnergy ) + ")";

            //* vazão grossa
            _labelGrossFlow.Text = "Gross (" + Global.GetUnitText( UnitType.LargeFlow ) + ")";

            //* vazão mássica
            _labelMass.Text = "Mass (" + Global.GetUnitText( UnitType.LargeMass ) + ")";

            //* vazão líquida
            _labelNetFlow.Text = "Net (" + Global.GetUnitText( UnitType.LargeFlow ) + ")";

            //* tamanho do orifício
            _labelOrificeId.Text = "Orifice Id (" + Global.GetUnitText( UnitType.SmallLenght ) + ")";

            //* tamanho do duto
            _labelPipeId.Text = "Pipe Id (" + Global.GetUnitText( UnitType.SmallLenght ) + ")";

            //* pressão
            _labelPressure.Text = "Pressure (" + Global.GetUnitText( UnitType.Pressure ) + ")";

            //* temperatura
            _labelTemperature.Text = "Temp (" + Global.GetUnitText( UnitType.Temperature ) + ")";
        }
        #endregion

    }
}
