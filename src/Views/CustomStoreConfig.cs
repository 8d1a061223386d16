/*
 * Builds a storage-mode settings panel with a mode selector, a sampling interval, a variable count
 * and four variable pickers. Initialize binds each of these seven inputs to a register of
 * CustomStorageConfigRegisters and then hands the bindings to the base class. The overridden
 * properties give the base class this panel's download and upload buttons and progress bar.
 * Choosing the custom mode enables the custom-variable inputs, and choosing anything else disables
 * them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveVan.Views {
    public class CustomStoreConfig : ConfigUiBase	{
        internal System.Windows.Forms.ComboBox _cbStorageMode;
        internal System.Windows.Forms.Label label10;
        internal System.Windows.Forms.Label label3;
        private System.Windows.Forms.ProgressBar _progressBar;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.TextBox _textBoxSamplingInterval;
        internal System.Windows.Forms.Label _labelSampling;
        private System.Windows.Forms.Button _btnUpload;
        private System.Windows.Forms.Button _btnDownload;
        internal System.Windows.Forms.TextBox _textBoxNumVariables;
        internal System.Windows.Forms.Label _labelNumVar;
        internal System.Windows.Forms.ComboBox _comboBoxVar2;
        internal System.Windows.Forms.ComboBox _comboBoxVar1;
        internal System.Windows.Forms.Label _labelVar1;
        internal System.Windows.Forms.ComboBox _comboBoxVar4;
        internal System.Windows.Forms.ComboBox _comboBoxVar3;
        internal System.Windows.Forms.Label _labelVar3;
        internal System.Windows.Forms.Label _labelVar4;
        internal System.Windows.Forms.Label _labelVar2;
        internal System.Windows.Forms.Label _labelCustomVariables;
		
		public CustomStoreConfig() {
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}
		
        /// <summary>
        /// All four variable combo boxes get the same six items in the same order. Only the
        /// storage-mode combo has a SelectedIndexChanged handler.
        /// </summary>
        private void InitializeComponent()
        {
			this._cbStorageMode = new System.Windows.Forms.ComboBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this._progressBar = new System.Windows.Forms.ProgressBar();
			this.label2 = new System.Windows.Forms.Label();
			this._textBoxSamplingInterval = new System.Windows.Forms.TextBox();
			this._labelSampling = new System.Windows.Forms.Label();
			this._btnUpload = new System.Windows.Forms.Button();
			this._btnDownload = new System.Windows.Forms.Button();
			this._labelCustomVariables = new System.Windows.Forms.Label();
			this._textBoxNumVariables = new System.Windows.Forms.TextBox();
			this._labelNumVar = new System.Windows.Forms.Label();
			this._comboBoxVar2 = new System.Windows.Forms.ComboBox();
			this._comboBoxVar1 = new System.Windows.Forms.ComboBox();
			this._labelVar1 = new System.Windows.Forms.Label();
			this._comboBoxVar4 = new System.Windows.Forms.ComboBox();
			this._comboBoxVar3 = new System.Windows.Forms.ComboBox();
			this._labelVar3 = new System.Windows.Forms.Label();
			this._labelVar4 = new System.Windows.Forms.Label();
			this._labelVar2 = new System.Windows.Forms.Label();
			// 
			// _cbStorageMode
			// 
			this._cbStorageMode.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this._cbStorageMode.Items.Add("Automatic Last 2 Hours Minute-by-Minute ");
			this._cbStorageMode.Items.Add("Custom Variables & Sample Interval");
			this._cbStorageMode.Location = new System.Drawing.Point(68, 43);
			this._cbStorageMode.Size = new System.Drawing.Size(153, 19);
			this._cbStorageMode.SelectedIndexChanged += new System.EventHandler(this.CbStorageModeSelectedIndexChanged);
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.label10.Location = new System.Drawing.Point(3, 48);
			this.label10.Size = new System.Drawing.Size(66, 14);
			this.label10.Text = "Storage mode";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.label3.Location = new System.Drawing.Point(3, 3);
			this.label3.Size = new System.Drawing.Size(218, 37);
			this.label3.Text = "The flow computer automatically stores minute-by-minute information of the most r" +
			"elevant variables or can be customized fit user particular needs.";
			// 
			// _progressBar
			// 
			this._progressBar.Location = new System.Drawing.Point(3, 199);
			this._progressBar.Size = new System.Drawing.Size(218, 20);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
			this.label2.Location = new System.Drawing.Point(3, 69);
			this.label2.Size = new System.Drawing.Size(101, 11);
			this.label2.Text = "Custom variables";
			// 
			// _textBoxSamplingInterval
			// 
			this._textBoxSamplingInterval.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this._textBoxSamplingInterval.Location = new System.Drawing.Point(43, 131);
			this._textBoxSamplingInterval.Size = new System.Drawing.Size(66, 18);
			// 
			// _labelSampling
			// 
			this._labelSampling.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this._labelSampling.Location = new System.Drawing.Point(2, 128);
			this._labelSampling.Size = new System.Drawing.Size(47, 23);
			this._labelSampling.Text = "Sampling (1-60min)";
			// 
			// _btnUpload
			// 
			this._btnUpload.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this._btnUpload.Location = new System.Drawing.Point(167, 202);
			this._btnUpload.Size = new System.Drawing.Size(54, 16);
			this._btnUpload.Text = "Upload";
			// 
			// _btnDownload
			// 
			this._btnDownload.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
			this._btnDownload.Location = new System.Drawing.Point(105, 202);
			this._btnDownload.Size = new System.Drawing.Size(54, 16);
			this._btnDownload.Text = "Download";
			// 
			// _labelCustomVariables
			// 
			this._labelCustomVariables.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this._labelCustomVariables.Location = new System.Drawing.Point(2, 80);
			this._labelCustomVariables.Size = new System.Drawing.Size(235, 48);
			this._labelCustomVariables.Text = "The flow computer can store about 5000 points of custom data. These point can be" +
			" configured by the user and can store up to 4 variables at intervals from 1 minu" +
			"te up to 1 hour.";
			// 
			// _textBoxNumVariables
			// 
			this._textBoxNumVariables.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this._textBoxNumVariables.Location = new System.Drawing.Point(155, 131);
			this._textBoxNumVariables.Size = new System.Drawing.Size(66, 18);
			// 
			// _labelNumVar
			// 
			this._labelNumVar.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this._labelNumVar.Location = new System.Drawing.Point(115, 135);
			this._labelNumVar.Size = new System.Drawing.Size(38, 14);
			this._labelNumVar.Text = "#Var";
			this._labelNumVar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _comboBoxVar2
			// 
			this._comboBoxVar2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this._comboBoxVar2.Items.Add("Meter Pressure");
			this._comboBoxVar2.Items.Add("Meter DP");
			this._comboBoxVar2.Items.Add("Meter Temperature");
			this._comboBoxVar2.Items.Add("Net Flow");
			this._comboBoxVar2.Items.Add("Spare Input 1");
			this._comboBoxVar2.Items.Add("Spare Input 2");
			this._comboBoxVar2.Location = new System.Drawing.Point(155, 151);
			this._comboBoxVar2.Size = new System.Drawing.Size(66, 19);
			// 
			// _comboBoxVar1
			// 
			this._comboBoxVar1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this._comboBoxVar1.Items.Add("Meter Pressure");
			this._comboBoxVar1.Items.Add("Meter DP");
			this._comboBoxVar1.Items.Add("Meter Temperature");
			this._comboBoxVar1.Items.Add("Net Flow");
			this._comboBoxVar1.Items.Add("Spare Input 1");
			this._comboBoxVar1.Items.Add("Spare Input 2");
			this._comboBoxVar1.Location = new System.Drawing.Point(43, 151);
			this._comboBoxVar1.Size = new System.Drawing.Size(66, 19);
			// 
			// _labelVar1
			// 
			this._labelVar1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this._labelVar1.Location = new System.Drawing.Point(3, 154);
			this._labelVar1.Size = new System.Drawing.Size(34, 12);
			this._labelVar1.Text = "Var 1";
			this._labelVar1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _comboBoxVar4
			// 
			this._comboBoxVar4.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this._comboBoxVar4.Items.Add("Meter Pressure");
			this._comboBoxVar4.Items.Add("Meter DP");
			this._comboBoxVar4.Items.Add("Meter Temperature");
			this._comboBoxVar4.Items.Add("Net Flow");
			this._comboBoxVar4.Items.Add("Spare Input 1");
			this._comboBoxVar4.Items.Add("Spare Input 2");
			this._comboBoxVar4.Location = new System.Drawing.Point(155, 172);
			this._comboBoxVar4.Size = new System.Drawing.Size(66, 19);
			// 
			// _comboBoxVar3
			// 
			this._comboBoxVar3.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this._comboBoxVar3.Items.Add("Meter Pressure");
			this._comboBoxVar3.Items.Add("Meter DP");
			this._comboBoxVar3.Items.Add("Meter Temperature");
			this._comboBoxVar3.Items.Add("Net Flow");
			this._comboBoxVar3.Items.Add("Spare Input 1");
			this._comboBoxVar3.Items.Add("Spare Input 2");
			this._comboBoxVar3.Location = new System.Drawing.Point(43, 172);
			this._comboBoxVar3.Size = new System.Drawing.Size(66, 19);
			// 
			// _labelVar3
			// 
			this._labelVar3.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this._labelVar3.Location = new System.Drawing.Point(3, 175);
			this._labelVar3.Size = new System.Drawing.Size(34, 12);
			this._labelVar3.Text = "Var 3";
			this._labelVar3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _labelVar4
			// 
			this._labelVar4.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this._labelVar4.Location = new System.Drawing.Point(119, 175);
			this._labelVar4.Size = new System.Drawing.Size(34, 12);
			this._labelVar4.Text = "Var 4";
			this._labelVar4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _labelVar2
			// 
			this._labelVar2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this._labelVar2.Location = new System.Drawing.Point(119, 154);
			this._labelVar2.Size = new System.Drawing.Size(34, 12);
			this._labelVar2.Text = "Var 2";
			this._labelVar2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// CustomStoreConfig
			// 
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this._labelVar4);
			this.Controls.Add(this._labelVar2);
			this.Controls.Add(this._comboBoxVar4);
			this.Controls.Add(this._comboBoxVar3);
			this.Controls.Add(this._labelVar3);
			this.Controls.Add(this._comboBoxVar2);
			this.Controls.Add(this._comboBoxVar1);
			this.Controls.Add(this._labelVar1);
			this.Controls.Add(this._textBoxNumVariables);
			this.Controls.Add(this._labelNumVar);
			this.Controls.Add(this._labelCustomVariables);
			this.Controls.Add(this._cbStorageMode);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.label3);
			this.Controls.Add(this._progressBar);
			this.Controls.Add(this.label2);
			this.Controls.Add(this._textBoxSamplingInterval);
			this.Controls.Add(this._labelSampling);
			this.Controls.Add(this._btnUpload);
			this.Controls.Add(this._btnDownload);
			this.Text = "CustomDataConfig";
		}
        
		/// <summary>
		/// The cast throws InvalidCastException if the manager holds any other register type.
		/// </summary>
		public override void Initialize(BriveVan.Registers.RegisterManager registerManager)	{
			CustomStorageConfigRegisters registers = (CustomStorageConfigRegisters) registerManager.Registers;
			
			// There is one entry per bound control. Binding another control means growing this
			// size and adding its pair.
			RegisterControlAsoc = new RegisterControlAsoc[7];
			
			for(int i = 0; i < RegisterControlAsoc.Length; i++) {
				RegisterControlAsoc[i] = new RegisterControlAsoc();
			}

			RegisterControlAsoc[0].Control = _textBoxNumVariables;
			RegisterControlAsoc[0].Register = registers.VariableNumber;
			
			RegisterControlAsoc[1].Control = _textBoxSamplingInterval;
			RegisterControlAsoc[1].Register = registers.SamplingInterval;
			
			RegisterControlAsoc[2].Control = _comboBoxVar1;
			RegisterControlAsoc[2].Register = registers.Variable1Selection;
			
			RegisterControlAsoc[3].Control = _comboBoxVar2;
			RegisterControlAsoc[3].Register = registers.Variable2Selection;
			
			RegisterControlAsoc[4].Control = _comboBoxVar3;
			RegisterControlAsoc[4].Register = registers.Variable3Selection;
			
			RegisterControlAsoc[5].Control = _comboBoxVar4;
			RegisterControlAsoc[5].Register = registers.Variable4Selection;
			
			RegisterControlAsoc[6].Control = _cbStorageMode;
			RegisterControlAsoc[6].Register = registers.StorageMode;
			
			// Runs last so every pair is already filled in when the base class initializes.
			base.Initialize(registerManager);
		}

        protected override Button DownloadButton
        {
            get { return _btnDownload; }
        }

        protected override Button UploadButton
        {
            get { return _btnUpload; }
        }

        protected override ProgressBar ProgressBar
        {
            get { return _progressBar; }
        }

        /// <summary>
        /// The values must follow the order of _cbStorageMode's items: Automatic is 0 for the first
        /// item and Custom is 1 for the second. Reordering the items breaks the check below.
        /// </summary>
        private enum StorageModeType
        {
            Automatic,
            Custom
        }

        /// <summary>
        /// Controls start enabled, as the designer leaves them, until the mode changes. An index of
        /// -1 (no selection) or 0 disables them. Only 1 enables them.
        /// </summary>
        private void CbStorageModeSelectedIndexChanged(object sender, EventArgs e)
        {
            EnableCustomControls(_cbStorageMode.SelectedIndex == (int)StorageModeType.Custom);
        }

        private void EnableCustomControls(bool enable)
        {
            // The chained assignment gives all thirteen controls the same state. The mode combo,
            // its labels, the buttons and the progress bar are left untouched.
            _labelCustomVariables.Enabled =
                   _labelNumVar.Enabled =
            _labelSampling.Enabled =
            _labelVar1.Enabled =
            _labelVar2.Enabled =
            _labelVar3.Enabled =
            _labelVar4.Enabled =
            _textBoxNumVariables.Enabled =
            _textBoxSamplingInterval.Enabled =
            _comboBoxVar1.Enabled =
            _comboBoxVar2.Enabled =
            _comboBoxVar3.Enabled =
            _comboBoxVar4.Enabled = enable;
        }
    }
}
