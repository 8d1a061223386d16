/*
 * A Windows Forms meter configuration view that ties six registers to its text boxes and combo
 * boxes and passes its download and upload buttons and progress bar to the base class through
 * overridden properties. Initialize must run before any refresh or update, because it stores the
 * register manager whose Registers the other overrides cast to MeterConfigRegistersVista. Picking
 * an AGA8 density method enables a details button. That button opens a modal dialog hosting the
 * matching AGA8 view, which is backed by a second register manager that this view owns.
 */
using BriveVan.Registers;
using System;
using System.Windows.Forms;

namespace BriveVan.Views
{
    public class MeterConfigView : ConfigUiBase
    {
        internal Label label2;
        internal TextBox _textBoxModbusId;
        internal Label label1;
        internal Label _labelComputerDescription;
        internal TextBox _textBoxMeterId;
        internal Label label4;
        private Button _btnUpload;
        private Button _btnDownload;
        internal ComboBox _comboBoxFloatRegisterOrder;
        internal Label label5;
        internal ComboBox _comboBoxFloatRegisterSize;
        internal Label label6;
        private ProgressBar _progressBar;
        internal TextBox _textBoxRelativeDensity;
        internal Label label3;
        internal TextBox _textBoxFlowrateLimitHigh;
        internal Label label8;
        internal TextBox _textBoxFlowrateLimitLow;
        internal Label label9;
        internal ComboBox _cbDensityCalculation;
        internal Label label10;
        private Button _btnDensityCalcDetails;
        internal Label label7;

        private RegisterManager _registerManager;
        /// <summary>
        /// Created on the first details click and kept for the life of this view, so the same
        /// register set and manager back every later dialog. It is always created with the
        /// Aga8GMethod1 view type, whichever method is selected.
        /// </summary>
        private BaseRegisters _aga8MethodRegisters;
        private RegisterManager _managerAgaMethod;
        
        /// <summary>Constructor </summary>
        public MeterConfigView() {
            InitializeComponent();
        }

        /// <summary>
        /// Handles disposing of form.
        /// </summary>
        /// <param name="disposing">True if being called by IDisposable.Dispose.</param>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }

        /// <summary>
        /// The values 0 to 4 match the order of the items added to _cbDensityCalculation, so
        /// SelectedIndex casts straight to this enum.
        /// </summary>
        private enum DensityCalculationType
        {
            None = 0x00,
            AGA8GMethod1 = 0x01,
            AGA8GMethod2 = 0x02,
            AGA8Detailed = 0x03,
            SteamNBSEquations = 0x04
        }

        private void InitializeComponent() {
            this.label2 = new System.Windows.Forms.Label();
            this._textBoxModbusId = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this._labelComputerDescription = new System.Windows.Forms.Label();
            this._textBoxMeterId = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this._btnUpload = new System.Windows.Forms.Button();
            this._btnDownload = new System.Windows.Forms.Button();
            this._comboBoxFloatRegisterOrder = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this._comboBoxFloatRegisterSize = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._textBoxRelativeDensity = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this._textBoxFlowrateLimitHigh = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this._textBoxFlowrateLimitLow = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this._cbDensityCalculation = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this._btnDensityCalcDetails = new System.Windows.Forms.Button();
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(3, 112);
            this.label2.Size = new System.Drawing.Size(101, 11);
            this.label2.Text = "Modbus";
            // 
            // _textBoxModbusId
            // 
            this._textBoxModbusId.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxModbusId.Location = new System.Drawing.Point(54, 138);
            this._textBoxModbusId.Size = new System.Drawing.Size(30, 18);
            this._textBoxModbusId.Text = "1";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(3, 142);
            this.label1.Size = new System.Drawing.Size(48, 14);
            this.label1.Text = "Modbus Id";
            // 
            // _labelComputerDescription
            // 
            this._labelComputerDescription.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this._labelComputerDescription.Location = new System.Drawing.Point(3, 9);
            this._labelComputerDescription.Size = new System.Drawing.Size(226, 14);
            this._labelComputerDescription.Text = "Echart bla, version  x";
            // 
            // _textBoxMeterId
            // 
            this._textBoxMeterId.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxMeterId.Location = new System.Drawing.Point(47, 30);
            this._textBoxMeterId.Size = new System.Drawing.Size(66, 18);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(3, 34);
            this.label4.Size = new System.Drawing.Size(40, 14);
            this.label4.Text = "Meter Id";
            // 
            // _btnUpload
            // 
            this._btnUpload.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._btnUpload.Location = new System.Drawing.Point(178, 172);
            this._btnUpload.Size = new System.Drawing.Size(54, 16);
            this._btnUpload.Text = "Upload";
            // 
            // _btnDownload
            // 
            this._btnDownload.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this._btnDownload.Location = new System.Drawing.Point(116, 172);
            this._btnDownload.Size = new System.Drawing.Size(54, 16);
            this._btnDownload.Text = "Download";
            // 
            // _comboBoxFloatRegisterOrder
            // 
            this._comboBoxFloatRegisterOrder.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._comboBoxFloatRegisterOrder.Items.Add("Hi/Lo");
            this._comboBoxFloatRegisterOrder.Items.Add("Lo/Hi");
            this._comboBoxFloatRegisterOrder.Location = new System.Drawing.Point(185, 137);
            this._comboBoxFloatRegisterOrder.Size = new System.Drawing.Size(47, 19);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(89, 123);
            this.label5.Size = new System.Drawing.Size(130, 11);
            this.label5.Text = "IEEE floating point registers";
            // 
            // _comboBoxFloatRegisterSize
            // 
            this._comboBoxFloatRegisterSize.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._comboBoxFloatRegisterSize.Items.Add("32 Bits");
            this._comboBoxFloatRegisterSize.Items.Add("16 Bits");
            this._comboBoxFloatRegisterSize.Location = new System.Drawing.Point(109, 137);
            this._comboBoxFloatRegisterSize.Size = new System.Drawing.Size(47, 19);
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(158, 141);
            this.label6.Size = new System.Drawing.Size(28, 12);
            this.label6.Text = "Order";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label7.Location = new System.Drawing.Point(89, 142);
            this.label7.Size = new System.Drawing.Size(22, 12);
            this.label7.Text = "Size";
            // 
            // _progressBar
            // 
            this._progressBar.Location = new System.Drawing.Point(3, 172);
            this._progressBar.Size = new System.Drawing.Size(229, 20);
            // 
            // _textBoxRelativeDensity
            // 
            this._textBoxRelativeDensity.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxRelativeDensity.Location = new System.Drawing.Point(47, 54);
            this._textBoxRelativeDensity.Size = new System.Drawing.Size(66, 18);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(3, 51);
            this.label3.Size = new System.Drawing.Size(40, 23);
            this.label3.Text = "Relative Density";
            // 
            // _textBoxFlowrateLimitHigh
            // 
            this._textBoxFlowrateLimitHigh.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxFlowrateLimitHigh.Location = new System.Drawing.Point(44, 273);
            this._textBoxFlowrateLimitHigh.Size = new System.Drawing.Size(66, 18);
            this._textBoxFlowrateLimitHigh.Visible = false;
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label8.Location = new System.Drawing.Point(0, 270);
            this.label8.Size = new System.Drawing.Size(46, 24);
            this.label8.Text = "Flowrate Limit High ";
            this.label8.Visible = false;
            // 
            // _textBoxFlowrateLimitLow
            // 
            this._textBoxFlowrateLimitLow.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxFlowrateLimitLow.Location = new System.Drawing.Point(160, 273);
            this._textBoxFlowrateLimitLow.Size = new System.Drawing.Size(66, 18);
            this._textBoxFlowrateLimitLow.Visible = false;
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label9.Location = new System.Drawing.Point(116, 270);
            this.label9.Size = new System.Drawing.Size(46, 24);
            this.label9.Text = "Flowrate Limit Low";
            this.label9.Visible = false;
            // 
            // _cbDensityCalculation
            // 
            this._cbDensityCalculation.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._cbDensityCalculation.Items.Add("0 - None");
            this._cbDensityCalculation.Items.Add("1 - AGA8G Method 1");
            this._cbDensityCalculation.Items.Add("2 - AGA8G Method 2");
            this._cbDensityCalculation.Items.Add("3 - AGA8 Detailed");
            this._cbDensityCalculation.Items.Add("4 - Steam NBS Equations");
            this._cbDensityCalculation.Location = new System.Drawing.Point(89, 78);
            this._cbDensityCalculation.Size = new System.Drawing.Size(111, 19);
            this._cbDensityCalculation.SelectedIndexChanged += new System.EventHandler(this.CbDensityCalculationSelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label10.Location = new System.Drawing.Point(3, 83);
            this.label10.Size = new System.Drawing.Size(84, 14);
            this.label10.Text = "Density Calculation";
            // 
            // _btnDensityCalcDetails
            // 
            this._btnDensityCalcDetails.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this._btnDensityCalcDetails.Location = new System.Drawing.Point(206, 78);
            this._btnDensityCalcDetails.Size = new System.Drawing.Size(23, 19);
            this._btnDensityCalcDetails.Text = "...";
            this._btnDensityCalcDetails.Click += new System.EventHandler(this.BtnDensityCalcDetailsClick);
            // 
            // MeterConfigView
            // 
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this._cbDensityCalculation);
            this.Controls.Add(this._btnDensityCalcDetails);
            this.Controls.Add(this.label10);
            this.Controls.Add(this._textBoxFlowrateLimitLow);
            this.Controls.Add(this.label9);
            this.Controls.Add(this._textBoxFlowrateLimitHigh);
            this.Controls.Add(this.label8);
            this.Controls.Add(this._textBoxRelativeDensity);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._textBoxModbusId);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._labelComputerDescription);
            this.Controls.Add(this._textBoxMeterId);
            this.Controls.Add(this.label4);
            this.Controls.Add(this._btnUpload);
            this.Controls.Add(this._btnDownload);
            this.Controls.Add(this._comboBoxFloatRegisterOrder);
            this.Controls.Add(this.label5);
            this.Controls.Add(this._comboBoxFloatRegisterSize);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Text = "MeterConfig";

        }
        
        public override void Initialize(RegisterManager registerManager) {
            _registerManager = registerManager;
            var registers = (MeterConfigRegistersVista)registerManager.Registers;
            // Each entry pairs one control with one register. The six entries are all filled
            // before base.Initialize is called.
            RegisterControlAsoc = new RegisterControlAsoc[6];
            for (int i = 0; i < RegisterControlAsoc.Length; i++)
                RegisterControlAsoc[i] = new RegisterControlAsoc();

            RegisterControlAsoc[0].Control = _textBoxMeterId;
            RegisterControlAsoc[0].Register = registers.MeterId;

            RegisterControlAsoc[1].Control = _textBoxModbusId;
            RegisterControlAsoc[1].Register = registers.ModbusId;

            RegisterControlAsoc[2].Control = _comboBoxFloatRegisterSize;
            RegisterControlAsoc[2].Register = registers.FloatRegisterSize;

            RegisterControlAsoc[3].Control = _comboBoxFloatRegisterOrder;
            RegisterControlAsoc[3].Register = registers.FloatRegisterOrder;

            RegisterControlAsoc[4].Control = _textBoxRelativeDensity;
            RegisterControlAsoc[4].Register = registers.RelativeDensity;

            RegisterControlAsoc[5].Control = _cbDensityCalculation;
            RegisterControlAsoc[5].Register = registers.DensityCalcType;

            base.Initialize(registerManager);
        }
        
        /// <summary>
        /// After the base update, a Modbus Id of 0 is stored as 1. For example, entering 0 leaves
        /// the register at 1, and the returned flag is still the base result.
        /// </summary>
        protected override bool UpdateRegistersFromUi() {
            bool update = base.UpdateRegistersFromUi();

            var registers = (MeterConfigRegistersVista)_registerManager.Registers;
            
            if (registers.ModbusId.GetIntegerValue() == 0)
                registers.ModbusId.SetValue(1);

            return update;
        }

        /// <summary>
        /// The header label is rewritten from the registers on each refresh, which replaces the
        /// designer's placeholder text.
        /// </summary>
        protected override void RefreshControls() {
            base.RefreshControls();

            // App tag
            _labelComputerDescription.Text = ((MeterConfigRegistersVista)_registerManager.Registers).GetAppTagText();
        }

        protected override Button DownloadButton {
            get { return _btnDownload; }
        }

        protected override Button UploadButton {
            get { return _btnUpload; }
        }

        protected override ProgressBar ProgressBar {
            get { return _progressBar; }
        }

        private void BtnDensityCalcDetailsClick(object sender, EventArgs e) {
            ConfigUiBase configUi = null;
            // An index of -1 (nothing selected), 0 (None) or 4 (Steam) is not listed in the
            // switch, so it reaches the default case and throws NotSupportedException.
            var densityCalcType = (DensityCalculationType)_cbDensityCalculation.SelectedIndex;
            switch (densityCalcType) {
                case DensityCalculationType.AGA8GMethod1:
                    configUi = new Aga8Gross1ConfigView();
                    break;
                case DensityCalculationType.AGA8GMethod2:
                    configUi = new Aga8Gross2ConfigView();
                    break;
                case DensityCalculationType.AGA8Detailed:
                    configUi = new Aga8DetailedConfigView();
                    break;
                default:
                    throw new NotSupportedException();
            }

            // init register manager
            if (_aga8MethodRegisters == null) {
                // Runs only on the first click. Later clicks reuse _aga8MethodRegisters and
                // _managerAgaMethod as they are.
                _aga8MethodRegisters = Factory.CreateConfigRegisters(RegisterViewType.Aga8GMethod1);
                _managerAgaMethod = new RegisterManager();
                _managerAgaMethod.Initialize(_aga8MethodRegisters);
            }

            // A new view is built on every click, but each one is initialized with the shared
            // manager.
            configUi.Initialize(_managerAgaMethod);

            var dlg = new Form();
            try {
                Global.SetupDialog(dlg);
                dlg.Controls.Add(configUi);
                // Sizes the view to the dialog's client area as it stands after
                // Global.SetupDialog.
                configUi.Size = dlg.ClientSize;
                dlg.ShowDialog();
            } finally {
                // The view is removed from the dialog before either is disposed, and this runs
                // even if ShowDialog throws.
                dlg.Controls.Remove(configUi);
                configUi.Dispose();
                dlg.Dispose();
            }
        }

        private void CbDensityCalculationSelectedIndexChanged(object sender, EventArgs e) {
            // Enables the button only for indices 1 to 3, the same cases that
            // BtnDensityCalcDetailsClick handles without throwing.
            _btnDensityCalcDetails.Enabled = (_cbDensityCalculation.SelectedIndex == (int) DensityCalculationType.AGA8GMethod1) ||
                (_cbDensityCalculation.SelectedIndex == (int)DensityCalculationType.AGA8GMethod2) ||
                (_cbDensityCalculation.SelectedIndex == (int)DensityCalculationType.AGA8Detailed);
        }
    }
}
