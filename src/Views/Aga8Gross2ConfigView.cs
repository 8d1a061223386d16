/*
 * Builds a fixed-layout form of four labelled text boxes with Download and Upload buttons and a
 * progress bar, then binds each box to one of the Gross2 registers in AgaRegisters. Call
 * Initialize after construction. It fills RegisterControlAsoc with the pairs in on-screen order
 * (nitrogen, carbon dioxide, hydrogen, carbon monoxide) and only then calls the base Initialize.
 * The property overrides give the base class this form's buttons and progress bar.
 */
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using BriveVan.Registers;

namespace BriveVan.Views
{
    public class Aga8Gross2ConfigView : ConfigUiBase
    {
        private ProgressBar _progressBar;
        private Button _btnUpload;
        private Button _btnDownload;
        internal TextBox _textBoxCarbonMonoxide;
        internal System.Windows.Forms.Label label3;
        internal TextBox _textBoxHidrogen;
        internal System.Windows.Forms.Label label2;
        internal TextBox _textBoxCarbonDioxide;
        internal System.Windows.Forms.Label label1;
        internal TextBox _textBoxNitrogen;
        internal System.Windows.Forms.Label label4;
       
        public Aga8Gross2ConfigView()
            : base()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Everything sits 3 pixels right of the left edge. Rows are at y = 5, 29, 53, 77, with
        /// each label 4 pixels lower than its box.
        /// </summary>
        private void InitializeComponent()
        {
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._btnUpload = new System.Windows.Forms.Button();
            this._btnDownload = new System.Windows.Forms.Button();
            this._textBoxCarbonMonoxide = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this._textBoxHidrogen = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this._textBoxCarbonDioxide = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this._textBoxNitrogen = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this._progressBar.Location = new System.Drawing.Point(3, 116);
            this._progressBar.Size = new System.Drawing.Size(229, 20);
            this._btnUpload.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._btnUpload.Location = new System.Drawing.Point(178, 116);
            this._btnUpload.Size = new System.Drawing.Size(54, 16);
            this._btnUpload.Text = "Upload";
            this._btnDownload.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this._btnDownload.Location = new System.Drawing.Point(116, 116);
            this._btnDownload.Size = new System.Drawing.Size(54, 16);
            this._btnDownload.Text = "Download";
            this._textBoxCarbonMonoxide.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxCarbonMonoxide.Location = new System.Drawing.Point(166, 77);
            this._textBoxCarbonMonoxide.Size = new System.Drawing.Size(66, 18);
            this.label3.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(3, 81);
            this.label3.Size = new System.Drawing.Size(157, 14);
            this.label3.Text = "Mol % of Carbon Monoxide";
            this._textBoxHidrogen.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxHidrogen.Location = new System.Drawing.Point(166, 53);
            this._textBoxHidrogen.Size = new System.Drawing.Size(66, 18);
            this.label2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(3, 57);
            this.label2.Size = new System.Drawing.Size(157, 14);
            this.label2.Text = "Mol % of Hydrogen";
            this._textBoxCarbonDioxide.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxCarbonDioxide.Location = new System.Drawing.Point(166, 29);
            this._textBoxCarbonDioxide.Size = new System.Drawing.Size(66, 18);
            this.label1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(3, 33);
            this.label1.Size = new System.Drawing.Size(157, 14);
            this.label1.Text = "Mol % of Carbon Dioxide";
            this._textBoxNitrogen.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxNitrogen.Location = new System.Drawing.Point(166, 5);
            this._textBoxNitrogen.Size = new System.Drawing.Size(66, 18);
            this.label4.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(3, 9);
            this.label4.Size = new System.Drawing.Size(157, 14);
            this.label4.Text = "Mol % of Nitrogen";
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._btnUpload);
            this.Controls.Add(this._btnDownload);
            this.Controls.Add(this._textBoxCarbonMonoxide);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._textBoxHidrogen);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._textBoxCarbonDioxide);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._textBoxNitrogen);
            this.Controls.Add(this.label4);
            this.Text = "Aga8Gross2ConfigView";
        }

        public override void Initialize(RegisterManager registerManager)
        {
            // An InvalidCastException is thrown here if the registers are not AgaRegisters.
            AgaRegisters regs = (AgaRegisters)registerManager.Registers;

            // Slot count must equal the four assignments below. Slots start null until the loop
            // fills them.
            this.RegisterControlAsoc = new RegisterControlAsoc[4];
            for (int i = 0; i < this.RegisterControlAsoc.Length; ++i)
            {
                this.RegisterControlAsoc[i] = new RegisterControlAsoc();
            }

            this.RegisterControlAsoc[0].Control = _textBoxNitrogen;
            this.RegisterControlAsoc[0].Register = regs.Gross2Nitrogen;
            this.RegisterControlAsoc[1].Control = _textBoxCarbonDioxide;
            this.RegisterControlAsoc[1].Register = regs.Gross2CarbonDioxide;
            this.RegisterControlAsoc[2].Control = _textBoxHidrogen;
            this.RegisterControlAsoc[2].Register = regs.Gross2Hydrogen;
            this.RegisterControlAsoc[3].Control = _textBoxCarbonMonoxide;
            this.RegisterControlAsoc[3].Register = regs.Gross2CarbonMonoxide;

            // Runs after all four pairs are set.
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
    }
}
