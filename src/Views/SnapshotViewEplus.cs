/*
 * Shows a read-only snapshot of flow-computer registers and gives access to Dp, P and T
 * calibration. InitializeRegisters casts the configured registers to SnapshotEplusRegisters and
 * builds three CalibrationInfo entries, each pairing a "C" button with its own RegisterManager.
 * ActualizeUi copies every register's string value into its text box, and Activate rewrites the
 * unit labels from the global settings. Pressing a "C" button records its entry and pops up a
 * menu, and each menu item then acts on that recorded entry's registers or manager.
 * ActualizeConnectionStatus enables the buttons when the Modbus driver is open and disables them
 * otherwise.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriveVan.Registers;

namespace BriveVan.Views
{
    /// <summary>
    /// Description of SnapshotViewEplus.
    /// </summary>
    public class SnapshotViewEplus : BaseView
    {
        #region Init

        /// <summary>
        /// Calibration data tied to a calibration button.
        /// </summary>
        private struct CalibrationInfo
        {
            /// <summary>
            /// Button that starts the calibration.
            /// </summary>
            private Button _button;

            /// <summary>
            /// Calibration Registers.
            /// </summary>
            private CalibrationRegisters _registers;

            /// <summary>
            /// Manager.
            /// </summary>
            private RegisterManager _manager;

            /// <summary>
            /// BtnCalibrateClick finds the pressed entry by comparing the sender against this
            /// reference.
            /// </summary>
            public Button Button
            {
                get { return _button; }

                set { _button = value; }
            }

            /// <summary>
            /// Read through Manager rather than stored, so Manager must be set first; the explicit
            /// cast throws if the manager holds another register type.
            /// </summary>
            public CalibrationRegisters Registers
            {
                get { return (CalibrationRegisters)Manager.Registers; }
            }

            public RegisterManager Manager
            {
                get { return _manager; }
                set { _manager = value; }
            }
        }

        /// <summary>
        /// Created and placed by InitializeComponent; every text box is read-only and is filled
        /// only by code.
        /// </summary>
        internal TextBox _textBoxP;
        internal Label _labelPressure;
        internal TextBox _textBoxT;
        internal Label _labelTemperature;
        internal TextBox _textBoxDp;
        internal Label _labelDp;
        internal TextBox _textBoxDensity;
        internal Label _labelDensity;
        internal TextBox _textBoxSpecGrav;
        internal Label label5;
        internal TextBox _textBoxOrificeId;
        internal Label _labelOrificeId;
        internal TextBox _textBoxPipeId;
        internal Label _labelPipeId;
        internal TextBox _textBoxTime;
        internal Label label8;
        internal TextBox _textBoxDate;
        internal Label label9;
        private Timer _timerSnapshot;
        internal Label label10;
        internal Label label11;
        internal Label label12;
        internal Label label13;
        internal TextBox _textBoxGrossHour;
        internal TextBox _textBoxGrossDay;
        internal TextBox _textBoxGrossCum;
        internal Label _labelGrossFlow;
        internal Label _labelNetFlow;
        internal TextBox _textBoxNetCum;
        internal TextBox _textBoxNetDay;
        internal TextBox _textBoxNetHour;
        internal Label _labelMass;
        internal TextBox _textBoxMassCum;
        internal TextBox _textBoxMassDay;
        internal TextBox _textBoxMassHour;
        internal Label _labelEnergy;
        internal TextBox _textBoxEnergyCum;
        internal TextBox _textBoxEnergyDay;
        internal TextBox _textBoxEnergyHour;
        /// <summary>
        /// All three share BtnCalibrateClick, which tells them apart by the sender.
        /// </summary>
        private Button _btnCalibrateDp;
        private Button _btnCalibrateP;
        private Button _btnCalibrateT;
        /// <summary>
        /// Shown next to the pressed "C" button; its items act on _lastCalibrationInfoSelected.
        /// </summary>
        private ContextMenu _contextMenuCalibration;
        private MenuItem _menuItemResetCalibration;
        private MenuItem _menuItemOffsetCalibration;
        private MenuItem _menuItemFullCalibration;
        internal Label _labelAuxCumTotal;
        internal TextBox _textBoxCumTurbine2;
        internal TextBox _textBoxCumTurbine1;
        internal Label _labelAuxDailyTotal;
        internal TextBox _textBoxDailyTurbine2;
        internal TextBox _textBoxDailyTurbine1;
        internal TextBox _textBoxRateTurbine2;
        internal TextBox _textBoxRateTurbine1;
        private Label label4;
        internal Label label6;
        internal Label label7;
        internal Label _labelAuxGross;
        private Button _btnChangeOrificeId;

        /// <summary>
        /// Snapshot registers shown by the view.
        /// </summary>
        private SnapshotEplusRegisters _registers;

        /// <summary>
        /// Calibration info for Dp, P and T.
        /// </summary>
        private CalibrationInfo[] _calibrationInfo;

        /// <summary>
        /// Calibration info of the last pressed calibration button.
        /// </summary>
        private CalibrationInfo _lastCalibrationInfoSelected;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SnapshotViewEplus()
        {
            // Register-dependent state (_registers, _calibrationInfo) stays null until
            // InitializeRegisters runs.
            InitializeComponent();
        }

        /// <summary>
        /// Dispose Objects.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Controls in the Controls collection are disposed by the base Control implementation.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls.
        /// </summary>
        private void InitializeComponent()
        {
            this._textBoxP = new TextBox();
            this._labelPressure = new Label();
            this._textBoxT = new TextBox();
            this._labelTemperature = new Label();
            this._textBoxDp = new TextBox();
            this._labelDp = new Label();
            this._textBoxDensity = new TextBox();
            this._labelDensity = new Label();
            this._textBoxSpecGrav = new TextBox();
            this.label5 = new Label();
            this._textBoxOrificeId = new TextBox();
            this._labelOrificeId = new Label();
            this._textBoxPipeId = new TextBox();
            this._labelPipeId = new Label();
            this._textBoxTime = new TextBox();
            this.label8 = new Label();
            this._textBoxDate = new TextBox();
            this.label9 = new Label();
            this._timerSnapshot = new Timer();
            this.label10 = new Label();
            this.label11 = new Label();
            this.label12 = new Label();
            this.label13 = new Label();
            this._textBoxGrossHour = new TextBox();
            this._textBoxGrossDay = new TextBox();
            this._textBoxGrossCum = new TextBox();
            this._labelGrossFlow = new Label();
            this._labelNetFlow = new Label();
            this._textBoxNetCum = new TextBox();
            this._textBoxNetDay = new TextBox();
            this._textBoxNetHour = new TextBox();
            this._labelMass = new Label();
            this._textBoxMassCum = new TextBox();
            this._textBoxMassDay = new TextBox();
            this._textBoxMassHour = new TextBox();
            this._labelEnergy = new Label();
            this._textBoxEnergyCum = new TextBox();
            this._textBoxEnergyDay = new TextBox();
            this._textBoxEnergyHour = new TextBox();
            this._btnChangeOrificeId = new Button();
            this._btnCalibrateDp = new Button();
            this._contextMenuCalibration = new ContextMenu();
            this._menuItemResetCalibration = new MenuItem();
            this._menuItemOffsetCalibration = new MenuItem();
            this._menuItemFullCalibration = new MenuItem();
            this._btnCalibrateP = new Button();
            this._btnCalibrateT = new Button();
            this._labelAuxCumTotal = new Label();
            this._textBoxCumTurbine2 = new TextBox();
            this._textBoxCumTurbine1 = new TextBox();
            this._labelAuxDailyTotal = new Label();
            this._textBoxDailyTurbine2 = new TextBox();
            this._textBoxDailyTurbine1 = new TextBox();
            this._textBoxRateTurbine2 = new TextBox();
            this._textBoxRateTurbine1 = new TextBox();
            this.label4 = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this._labelAuxGross = new Label();
            // 
            // _textBoxP
            // 
            this._textBoxP.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxP.Location = new Point(47, 58);
            this._textBoxP.ReadOnly = true;
            this._textBoxP.Size = new Size(45, 18);
            // 
            // _labelPressure
            // 
            this._labelPressure.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._labelPressure.Location = new Point(3, 56);
            this._labelPressure.Size = new Size(42, 23);
            this._labelPressure.Text = "Pressure (KPA)";
            // 
            // _textBoxT
            // 
            this._textBoxT.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxT.Location = new Point(155, 58);
            this._textBoxT.ReadOnly = true;
            this._textBoxT.Size = new Size(45, 18);
            // 
            // _labelTemperature
            // 
            this._labelTemperature.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._labelTemperature.Location = new Point(108, 61);
            this._labelTemperature.Size = new Size(52, 16);
            this._labelTemperature.Text = "Temp (°C)";
            // 
            // _textBoxDp
            // 
            this._textBoxDp.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxDp.Location = new Point(47, 39);
            this._textBoxDp.ReadOnly = true;
            this._textBoxDp.Size = new Size(45, 18);
            // 
            // _labelDp
            // 
            this._labelDp.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._labelDp.Location = new Point(3, 43);
            this._labelDp.Size = new Size(54, 13);
            this._labelDp.Text = "Dp (mbar)";
            // 
            // _textBoxDensity
            // 
            this._textBoxDensity.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxDensity.Location = new Point(155, 39);
            this._textBoxDensity.ReadOnly = true;
            this._textBoxDensity.Size = new Size(45, 18);
            // 
            // _labelDensity
            // 
            this._labelDensity.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._labelDensity.Location = new Point(107, 38);
            this._labelDensity.Size = new Size(43, 23);
            this._labelDensity.Text = "Density (lb/ft3)";
            // 
            // _textBoxSpecGrav
            // 
            this._textBoxSpecGrav.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxSpecGrav.Location = new Point(192, 250);
            this._textBoxSpecGrav.ReadOnly = true;
            this._textBoxSpecGrav.Size = new Size(45, 18);
            this._textBoxSpecGrav.Visible = false;
            // 
            // label5
            // 
            this.label5.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this.label5.Location = new Point(148, 253);
            this.label5.Size = new Size(54, 16);
            this.label5.Text = "Spc Gty";
            this.label5.Visible = false;
            // 
            // _textBoxOrificeId
            // 
            this._textBoxOrificeId.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxOrificeId.Location = new Point(155, 20);
            this._textBoxOrificeId.ReadOnly = true;
            this._textBoxOrificeId.Size = new Size(45, 18);
            // 
            // _labelOrificeId
            // 
            this._labelOrificeId.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._labelOrificeId.Location = new Point(106, 16);
            this._labelOrificeId.Size = new Size(54, 24);
            this._labelOrificeId.Text = "Orifice Id (mm)";
            // 
            // _textBoxPipeId
            // 
            this._textBoxPipeId.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxPipeId.Location = new Point(47, 20);
            this._textBoxPipeId.ReadOnly = true;
            this._textBoxPipeId.Size = new Size(45, 18);
            // 
            // _labelPipeId
            // 
            this._labelPipeId.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._labelPipeId.Location = new Point(3, 16);
            this._labelPipeId.Size = new Size(42, 24);
            this._labelPipeId.Text = "Pipe ID (mm)";
            // 
            // _textBoxTime
            // 
            this._textBoxTime.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxTime.Location = new Point(155, 1);
            this._textBoxTime.ReadOnly = true;
            this._textBoxTime.Size = new Size(45, 18);
            // 
            // label8
            // 
            this.label8.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this.label8.Location = new Point(108, 1);
            this.label8.Size = new Size(36, 16);
            this.label8.Text = "Time";
            // 
            // _textBoxDate
            // 
            this._textBoxDate.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxDate.Location = new Point(47, 1);
            this._textBoxDate.ReadOnly = true;
            this._textBoxDate.Size = new Size(45, 18);
            // 
            // label9
            // 
            this.label9.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this.label9.Location = new Point(3, 2);
            this.label9.Size = new Size(33, 16);
            this.label9.Text = "Date";
            // 
            // _timerSnapshot
            // 
            this._timerSnapshot.Interval = 1000;
            // 
            // label10
            // 
            this.label10.Font = new Font("Tahoma", 7F, FontStyle.Bold);
            this.label10.Location = new Point(3, 80);
            this.label10.Size = new Size(54, 16);
            this.label10.Text = "Flow rate";
            // 
            // label11
            // 
            this.label11.Font = new Font("Tahoma", 7F, FontStyle.Bold);
            this.label11.Location = new Point(63, 80);
            this.label11.Size = new Size(33, 16);
            this.label11.Text = "Hour";
            // 
            // label12
            // 
            this.label12.Font = new Font("Tahoma", 7F, FontStyle.Bold);
            this.label12.Location = new Point(114, 80);
            this.label12.Size = new Size(48, 16);
            this.label12.Text = "Daily";
            // 
            // label13
            // 
            this.label13.Font = new Font("Tahoma", 7F, FontStyle.Bold);
            this.label13.Location = new Point(165, 80);
            this.label13.Size = new Size(47, 16);
            this.label13.Text = "Cumulat.";
            // 
            // _textBoxGrossHour
            // 
            this._textBoxGrossHour.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxGrossHour.Location = new Point(63, 90);
            this._textBoxGrossHour.ReadOnly = true;
            this._textBoxGrossHour.Size = new Size(45, 18);
            // 
            // _textBoxGrossDay
            // 
            this._textBoxGrossDay.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxGrossDay.Location = new Point(114, 90);
            this._textBoxGrossDay.ReadOnly = true;
            this._textBoxGrossDay.Size = new Size(45, 18);
            // 
            // _textBoxGrossCum
            // 
            this._textBoxGrossCum.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxGrossCum.Location = new Point(165, 90);
            this._textBoxGrossCum.ReadOnly = true;
            this._textBoxGrossCum.Size = new Size(45, 18);
            // 
            // _labelGrossFlow
            // 
            this._labelGrossFlow.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._labelGrossFlow.Location = new Point(3, 92);
            this._labelGrossFlow.Size = new Size(63, 16);
            this._labelGrossFlow.Text = "Gross (KM3)";
            // 
            // _labelNetFlow
            // 
            this._labelNetFlow.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._labelNetFlow.Location = new Point(3, 111);
            this._labelNetFlow.Size = new Size(54, 16);
            this._labelNetFlow.Text = "Net (KM3)";
            // 
            // _textBoxNetCum
            // 
            this._textBoxNetCum.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxNetCum.Location = new Point(165, 109);
            this._textBoxNetCum.ReadOnly = true;
            this._textBoxNetCum.Size = new Size(45, 18);
            // 
            // _textBoxNetDay
            // 
            this._textBoxNetDay.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxNetDay.Location = new Point(114, 109);
            this._textBoxNetDay.ReadOnly = true;
            this._textBoxNetDay.Size = new Size(45, 18);
            // 
            // _textBoxNetHour
            // 
            this._textBoxNetHour.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxNetHour.Location = new Point(63, 109);
            this._textBoxNetHour.ReadOnly = true;
            this._textBoxNetHour.Size = new Size(45, 18);
            // 
            // _labelMass
            // 
            this._labelMass.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._labelMass.Location = new Point(3, 128);
            this._labelMass.Size = new Size(54, 16);
            this._labelMass.Text = "Mass (TON)";
            // 
            // _textBoxMassCum
            // 
            this._textBoxMassCum.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxMassCum.Location = new Point(165, 128);
            this._textBoxMassCum.ReadOnly = true;
            this._textBoxMassCum.Size = new Size(45, 18);
            // 
            // _textBoxMassDay
            // 
            this._textBoxMassDay.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxMassDay.Location = new Point(114, 128);
            this._textBoxMassDay.ReadOnly = true;
            this._textBoxMassDay.Size = new Size(45, 18);
            // 
            // _textBoxMassHour
            // 
            this._textBoxMassHour.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxMassHour.Location = new Point(63, 128);
            this._textBoxMassHour.ReadOnly = true;
            this._textBoxMassHour.Size = new Size(45, 18);
            // 
            // _labelEnergy
            // 
            this._labelEnergy.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._labelEnergy.Location = new Point(3, 144);
            this._labelEnergy.Size = new Size(55, 22);
            this._labelEnergy.Text = "Energy (GJ)";
            // 
            // _textBoxEnergyCum
            // 
            this._textBoxEnergyCum.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxEnergyCum.Location = new Point(165, 147);
            this._textBoxEnergyCum.ReadOnly = true;
            this._textBoxEnergyCum.Size = new Size(45, 18);
            // 
            // _textBoxEnergyDay
            // 
            this._textBoxEnergyDay.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxEnergyDay.Location = new Point(114, 147);
            this._textBoxEnergyDay.ReadOnly = true;
            this._textBoxEnergyDay.Size = new Size(45, 18);
            // 
            // _textBoxEnergyHour
            // 
            this._textBoxEnergyHour.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxEnergyHour.Location = new Point(63, 147);
            this._textBoxEnergyHour.ReadOnly = true;
            this._textBoxEnergyHour.Size = new Size(45, 18);
            // 
            // _btnChangeOrificeId
            // 
            this._btnChangeOrificeId.Font = new Font("Tahoma", 7F, FontStyle.Bold);
            this._btnChangeOrificeId.Location = new Point(201, 20);
            this._btnChangeOrificeId.Size = new Size(11, 18);
            this._btnChangeOrificeId.Text = ">";
            this._btnChangeOrificeId.Click += new EventHandler(this.BtnChangeOrificeIdClick);
            // 
            // _btnCalibrateDp
            // 
            this._btnCalibrateDp.Font = new Font("Tahoma", 7F, FontStyle.Bold);
            this._btnCalibrateDp.Location = new Point(93, 39);
            this._btnCalibrateDp.Size = new Size(11, 18);
            this._btnCalibrateDp.Text = "C";
            this._btnCalibrateDp.Click += new EventHandler(this.BtnCalibrateClick);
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
            this._menuItemResetCalibration.Click += new EventHandler(this.MenuItemResetCalibrationClick);
            // 
            // _menuItemOffsetCalibration
            // 
            this._menuItemOffsetCalibration.Text = "Offset Calibration";
            this._menuItemOffsetCalibration.Click += new EventHandler(this.MenuItemOffsetCalibrationClick);
            // 
            // _menuItemFullCalibration
            // 
            this._menuItemFullCalibration.Text = "Full Calibration";
            this._menuItemFullCalibration.Click += new EventHandler(this.MenuItemFullCalibrationClick);
            // 
            // _btnCalibrateP
            // 
            this._btnCalibrateP.Font = new Font("Tahoma", 7F, FontStyle.Bold);
            this._btnCalibrateP.Location = new Point(93, 58);
            this._btnCalibrateP.Size = new Size(11, 18);
            this._btnCalibrateP.Text = "C";
            this._btnCalibrateP.Click += new EventHandler(this.BtnCalibrateClick);
            // 
            // _btnCalibrateT
            // 
            this._btnCalibrateT.Font = new Font("Tahoma", 7F, FontStyle.Bold);
            this._btnCalibrateT.Location = new Point(201, 58);
            this._btnCalibrateT.Size = new Size(11, 18);
            this._btnCalibrateT.Text = "C";
            this._btnCalibrateT.Click += new EventHandler(this.BtnCalibrateClick);
            // 
            // _labelAuxCumTotal
            // 
            this._labelAuxCumTotal.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._labelAuxCumTotal.Location = new Point(3, 212);
            this._labelAuxCumTotal.Size = new Size(63, 25);
            this._labelAuxCumTotal.Text = "Cumul. total (bbl)";
            // 
            // _textBoxCumTurbine2
            // 
            this._textBoxCumTurbine2.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxCumTurbine2.Location = new Point(114, 214);
            this._textBoxCumTurbine2.ReadOnly = true;
            this._textBoxCumTurbine2.Size = new Size(45, 18);
            // 
            // _textBoxCumTurbine1
            // 
            this._textBoxCumTurbine1.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxCumTurbine1.Location = new Point(63, 214);
            this._textBoxCumTurbine1.ReadOnly = true;
            this._textBoxCumTurbine1.Size = new Size(45, 18);
            // 
            // _labelAuxDailyTotal
            // 
            this._labelAuxDailyTotal.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._labelAuxDailyTotal.Location = new Point(3, 190);
            this._labelAuxDailyTotal.Size = new Size(54, 23);
            this._labelAuxDailyTotal.Text = "Daily total (bbl)";
            // 
            // _textBoxDailyTurbine2
            // 
            this._textBoxDailyTurbine2.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxDailyTurbine2.Location = new Point(114, 195);
            this._textBoxDailyTurbine2.ReadOnly = true;
            this._textBoxDailyTurbine2.Size = new Size(45, 18);
            // 
            // _textBoxDailyTurbine1
            // 
            this._textBoxDailyTurbine1.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxDailyTurbine1.Location = new Point(63, 195);
            this._textBoxDailyTurbine1.ReadOnly = true;
            this._textBoxDailyTurbine1.Size = new Size(45, 18);
            // 
            // _textBoxRateTurbine2
            // 
            this._textBoxRateTurbine2.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxRateTurbine2.Location = new Point(114, 176);
            this._textBoxRateTurbine2.ReadOnly = true;
            this._textBoxRateTurbine2.Size = new Size(45, 18);
            // 
            // _textBoxRateTurbine1
            // 
            this._textBoxRateTurbine1.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxRateTurbine1.Location = new Point(63, 176);
            this._textBoxRateTurbine1.ReadOnly = true;
            this._textBoxRateTurbine1.Size = new Size(45, 18);
            // 
            // label4
            // 
            this.label4.Font = new Font("Tahoma", 7F, FontStyle.Bold);
            this.label4.Location = new Point(109, 166);
            this.label4.Size = new Size(55, 16);
            this.label4.Text = "Turbine 2";
            // 
            // label6
            // 
            this.label6.Font = new Font("Tahoma", 7F, FontStyle.Bold);
            this.label6.Location = new Point(58, 166);
            this.label6.Size = new Size(54, 16);
            this.label6.Text = "Turbine 1";
            // 
            // label7
            // 
            this.label7.Font = new Font("Tahoma", 7F, FontStyle.Bold);
            this.label7.Location = new Point(3, 166);
            this.label7.Size = new Size(56, 16);
            this.label7.Text = "Aux. Gross";
            // 
            // _labelAuxGross
            // 
            this._labelAuxGross.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._labelAuxGross.Location = new Point(3, 177);
            this._labelAuxGross.Size = new Size(63, 12);
            this._labelAuxGross.Text = "Rate (bbl/h)";
            // 
            // SnapshotViewEplus
            // 
            this.ClientSize = new Size(240, 268);
            this.Controls.Add(this._textBoxDailyTurbine1);
            this.Controls.Add(this._textBoxP);
            this.Controls.Add(this._textBoxPipeId);
            this.Controls.Add(this._textBoxDp);
            this.Controls.Add(this._textBoxTime);
            this.Controls.Add(this._textBoxRateTurbine1);
            this.Controls.Add(this._textBoxCumTurbine1);
            this.Controls.Add(this._labelAuxDailyTotal);
            this.Controls.Add(this._textBoxGrossHour);
            this.Controls.Add(this._labelGrossFlow);
            this.Controls.Add(this.label10);
            this.Controls.Add(this._labelPressure);
            this.Controls.Add(this._labelDp);
            this.Controls.Add(this._labelAuxGross);
            this.Controls.Add(this._labelAuxCumTotal);
            this.Controls.Add(this._textBoxCumTurbine2);
            this.Controls.Add(this._textBoxDailyTurbine2);
            this.Controls.Add(this._textBoxRateTurbine2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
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
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this._textBoxT);
            this.Controls.Add(this._labelTemperature);
            this.Controls.Add(this._textBoxDensity);
            this.Controls.Add(this._labelDensity);
            this.Controls.Add(this._textBoxSpecGrav);
            this.Controls.Add(this.label5);
            this.Controls.Add(this._textBoxOrificeId);
            this.Controls.Add(this._labelOrificeId);
            this.Controls.Add(this._labelPipeId);
            this.Controls.Add(this.label8);
            this.Controls.Add(this._textBoxDate);
            this.Controls.Add(this.label9);
            this.Text = "SnapshotViewEplus";
        }

        /// <summary>
        /// Initialize the Register informations. Register is received from configuration.
        /// </summary>
        /// <param name="baseRegisters">Register that we are going to work with.</param>
        protected override void InitializeRegisters(BaseRegisters baseRegisters)
        {
            // The explicit cast throws InvalidCastException if the view is configured with any
            // other register type.
            _registers = (SnapshotEplusRegisters)baseRegisters;

            // Calibration info.
            _calibrationInfo = new CalibrationInfo[3];
            
            // Dp calibration.
            _calibrationInfo[0].Button = this._btnCalibrateDp;
            // Indexes 0, 1 and 2 pair Dp, P and T with their buttons; since CalibrationInfo is a
            // struct, assigning through the array element changes the stored entry itself, not a
            // copy.
            _calibrationInfo[0].Manager = new RegisterManager();
            // Each sensor gets a separate manager, initialized with the calibration register set
            // that Factory builds for its type.
            _calibrationInfo[0].Manager.Initialize(Factory.CreateCalibrationRegister(CalibrationRegisterType.Dp));

            // P calibration.
            _calibrationInfo[1].Button = this._btnCalibrateP;
            _calibrationInfo[1].Manager = new RegisterManager();
            _calibrationInfo[1].Manager.Initialize(Factory.CreateCalibrationRegister(CalibrationRegisterType.P));

            // T calibration.
            _calibrationInfo[2].Button = this._btnCalibrateT;
            _calibrationInfo[2].Manager = new RegisterManager();
            _calibrationInfo[2].Manager.Initialize(Factory.CreateCalibrationRegister(CalibrationRegisterType.T));
        }

        /// <summary>
        /// Actualize UI after Register change.
        /// </summary>
        protected override void ActualizeUi()
        {
            // Needs InitializeRegisters to have run first, because every line dereferences
            // _registers.
            _textBoxDate.Text = _registers.Date.GetStringValue();
            _textBoxTime.Text = _registers.Time.GetStringValue();
            _textBoxPipeId.Text = _registers.PipeId.GetStringValue();
            _textBoxOrificeId.Text = _registers.OrificeId.GetStringValue();
            // Kept up to date even though this box and its label are hidden.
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

            _textBoxCumTurbine1.Text = _registers.CumulativeTurbine1.GetStringValue();
            _textBoxDailyTurbine1.Text = _registers.DailyTurbine1.GetStringValue();
            // The turbine rate boxes show the GrossTurbine registers.
            _textBoxRateTurbine1.Text = _registers.GrossTurbine1.GetStringValue();

            _textBoxCumTurbine2.Text = _registers.CumulativeTurbine2.GetStringValue();
            _textBoxDailyTurbine2.Text = _registers.DailyTurbine2.GetStringValue();
            _textBoxRateTurbine2.Text = _registers.GrossTurbine2.GetStringValue();
        }

        /// <summary>
        /// Update the Orifice Id value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void BtnChangeOrificeIdClick(object sender, EventArgs e)
        {
            // The dialog is disposed when the using block ends, whether the user confirms or
            // cancels.
            using (ChangeSingleValue dialog = new ChangeSingleValue())
            {
                // Built only to set up the dialog; the view's _registers is not touched here.
                Register temp = new Register(7026, RegisterType.Float);
                // The value currently shown becomes the dialog's starting text.
                dialog.Initialize(temp, _textBoxOrificeId.Text);

                // On any result other than OK the text box keeps its old value.
                if (DialogResult.OK != dialog.ShowDialog())
                    return;

                // Only the text box changes here; ActualizeUi sets it from OrificeId again on its
                // next run.
                this._textBoxOrificeId.Text = dialog.ValueText;
            }
        }
        #endregion

        #region Communication
        /// <summary>
        /// The connection status with PDA has changed. We have to adapt the UI accordingly.
        /// </summary>
        protected override void ActualizeConnectionStatus()
        {
            // Base handling runs first, then the buttons follow the driver's IsOpen state.
            base.ActualizeConnectionStatus();

            bool isOpen = RegisterManager.ModbusDriver.IsOpen;

            this._btnChangeOrificeId.Enabled = isOpen;
            // Needs _calibrationInfo, so InitializeRegisters must run first; the loop gets struct
            // copies, but Button is a reference, so Enabled reaches the real control.
            foreach (CalibrationInfo info in _calibrationInfo)
            {
                info.Button.Enabled = isOpen;
            }
        }
        #endregion

        #region Calibration
        /// <summary>
        /// MenuItemResetCalibrationClick.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MenuItemResetCalibrationClick(object sender, EventArgs e)
        {
            // Acts on the entry chosen by the last "C" press; the menu is only shown from
            // BtnCalibrateClick, which sets that entry first.
            FullCalibrationView.ResetCalibration(this._lastCalibrationInfoSelected.Registers);
        }

        /// <summary>
        /// Offset calibration.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MenuItemOffsetCalibrationClick(object sender, EventArgs e)
        {
            // Like the full calibration, this view runs against the selected entry's manager
            // through ShowViewDialog.
            ShowViewDialog(new OffsetCalibrationView());
        }

        /// <summary>
        /// Calibration.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MenuItemFullCalibrationClick(object sender, EventArgs e)
        {
            ShowViewDialog(new FullCalibrationView());
        }

        /// <summary>
        /// Shows a dialog with a view.
        /// </summary>
        void ShowViewDialog(BaseView view)
        {
            // A modal form is built per call and hosts the view for the length of ShowDialog.
            using (Form dialog = new Form())
            {
                try
                {
                    // The form is set up before the view is added, so the view is sized to the
                    // prepared client area.
                    Registers.Global.SetupDialog(dialog);
                    // The view works on the manager of the last pressed "C" button.
                    view.Initialize(_lastCalibrationInfoSelected.Manager);
                    dialog.Text = view.Text;
                    dialog.Controls.Add(view);
                    // Fills the dialog's client area.
                    view.Size = dialog.ClientSize;
                    // The view is active only while the modal dialog is open and is deactivated
                    // once ShowDialog returns.
                    view.Activate(true);

                    dialog.ShowDialog();
                    view.Activate(false);
                }
                finally
                {
                    // Removing the view first keeps the form's own disposal from reaching it; the
                    // view is then disposed here, also when setup throws.
                    dialog.Controls.Remove(view);
                    view.Dispose();
                }
            }
        }

        /// <summary>
        /// Calibrate.
        /// </summary>
        void BtnCalibrateClick(object sender, EventArgs e)
        {
            // Only the three "C" buttons are wired to this handler, so the cast holds for them.
            Button button = (Button)sender;

            foreach (CalibrationInfo calibrationInfo in _calibrationInfo)
            {
                // Compared by reference; the stored copy carries the same button and manager
                // references as the array entry.
                if (button == calibrationInfo.Button)
                {
                    _lastCalibrationInfoSelected = calibrationInfo;
                    // The menu opens 4 pixels right and down from the button's top-left corner.
                    this._contextMenuCalibration.Show(button, new Point(4, 4));
                    return;
                }
            }
        }

        /// <summary>
        /// Activate/Deactivate the view. 
        /// </summary>
        /// <param name="value">true to activate. false otherwise.</param>
        public override void Activate(bool value)
        {
            // Base activation runs first, then the unit labels are rebuilt so they follow the
            // current global unit settings on every activation or deactivation.
            base.Activate(value);
            ActualizeMeasureUnits();
        }

        /// <summary>
        /// Actualize measure indicators.
        /// </summary>
        void ActualizeMeasureUnits()
        {
            // Each label is a fixed caption plus the unit text in parentheses; for example, with
            // "kPa" for Pressure the pressure label reads "Pressure (kPa)", replacing the text set
            // in InitializeComponent.
            _labelDensity.Text = "Density (" + Registers.Global.GetUnitText(UnitType.Density) + ")";
            _labelDp.Text = "DP (" + Registers.Global.GetUnitText(UnitType.DifferentialPressure) + ")";
            _labelEnergy.Text = "Energy (" + Registers.Global.GetUnitText(UnitType.LargeEnergy) + ")";
            _labelGrossFlow.Text = "Gross (" + Registers.Global.GetUnitText(UnitType.LargeFlow) + ")";
            _labelMass.Text = "Mass (" + Registers.Global.GetUnitText(UnitType.LargeMass) + ")";
            // Gross and Net share the LargeFlow unit, and the orifice and pipe labels below share
            // SmallLenght.
            _labelNetFlow.Text = "Net (" + Registers.Global.GetUnitText(UnitType.LargeFlow) + ")";
            _labelOrificeId.Text = "Orifice Id (" + Registers.Global.GetUnitText(UnitType.SmallLenght) + ")";
            _labelPipeId.Text = "Pipe Id (" + Registers.Global.GetUnitText(UnitType.SmallLenght) + ")";
            _labelPressure.Text = "Pressure (" + Registers.Global.GetUnitText(UnitType.Pressure) + ")";
            _labelTemperature.Text = "Temp (" + Registers.Global.GetUnitText(UnitType.Temperature) + ")";

            // The turbine rate uses TurbineFlowRate, while the daily and cumulative turbine totals
            // both use TurbineFlow.
            _labelAuxGross.Text = "Rate (" + Registers.Global.GetUnitText(UnitType.TurbineFlowRate) + ")";
            _labelAuxDailyTotal.Text = "Daily total (" + Registers.Global.GetUnitText(UnitType.TurbineFlow) + ")";
            _labelAuxCumTotal.Text = "Cumul. total (" + Registers.Global.GetUnitText(UnitType.TurbineFlow) + ")";
        }

        #endregion
    }
}
