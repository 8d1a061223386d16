/*
 * Edits a gas composition as 21 percentage text boxes, each paired with a register of an
 * AgaRegisters set. Initialize fills the RegisterControlAsoc table with these pairs and then calls
 * base.Initialize. After each accepted entry, and on every refresh, ActualizeTotal parses all
 * boxes, writes each value into its register and shows the sum. ValidateData accepts a composition
 * only when that sum is 100 or 0. The three overridden properties hand the base class its download
 * button, upload button and progress bar.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BriveVan.Views
{
    public class Aga8DetailedConfigView : BriveVan.Views.ConfigUiBase
    {
        private System.Windows.Forms.ProgressBar _progressBar;
        private System.Windows.Forms.Button _btnUpload;
        private System.Windows.Forms.Button _btnDownload;
        internal System.Windows.Forms.TextBox _textBoxCarbonMonoxide;
        internal System.Windows.Forms.Label label3;
        internal System.Windows.Forms.TextBox _textBoxHidrogen;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.TextBox _textBoxCarbonDioxide;
        internal System.Windows.Forms.Label label1;
        internal System.Windows.Forms.TextBox _textBoxNitrogen;
        internal System.Windows.Forms.TextBox _textBoxPropane;
        internal System.Windows.Forms.Label label6;
        internal System.Windows.Forms.TextBox _textBoxEthane;
        internal System.Windows.Forms.Label label7;
        internal System.Windows.Forms.TextBox _textBoxMethane;
        internal System.Windows.Forms.Label label8;
        internal System.Windows.Forms.TextBox _textBoxWater;
        internal System.Windows.Forms.Label label5;
        internal System.Windows.Forms.TextBox _textBoxhidrogenSulfide;
        internal System.Windows.Forms.Label label10;
        internal System.Windows.Forms.TextBox _textBoxIButane;
        internal System.Windows.Forms.Label label9;
        internal System.Windows.Forms.TextBox _textBoxOxigen;
        internal System.Windows.Forms.Label label11;
        internal System.Windows.Forms.TextBox _textBoxNButane;
        internal System.Windows.Forms.Label label12;
        internal System.Windows.Forms.TextBox _textBoxIPentane;
        internal System.Windows.Forms.Label label13;
        internal System.Windows.Forms.TextBox _textBoxNPentane;
        internal System.Windows.Forms.Label label14;
        internal System.Windows.Forms.TextBox _textBoxNOctane;
        internal System.Windows.Forms.Label label15;
        internal System.Windows.Forms.TextBox _textBoxNHeptane;
        internal System.Windows.Forms.Label label16;
        internal System.Windows.Forms.TextBox _textBoxNHexane;
        internal System.Windows.Forms.Label label17;
        internal System.Windows.Forms.TextBox _textBoxArgon;
        internal System.Windows.Forms.Label label18;
        internal System.Windows.Forms.TextBox _textBoxHelium;
        internal System.Windows.Forms.Label label19;
        internal System.Windows.Forms.TextBox _textBoxNDecane;
        internal System.Windows.Forms.Label label20;
        internal System.Windows.Forms.TextBox _textBoxNNonane;
        internal System.Windows.Forms.Label label21;
        internal System.Windows.Forms.Label label22;
        /// <summary>
        /// Shows the sum computed by ActualizeTotal. Its designer text "Value" stays until the
        /// first total is computed.
        /// </summary>
        internal System.Windows.Forms.Label _labelPercentValue;

        internal System.Windows.Forms.Label label4;

        /// <summary>
        /// The controls exist after this call, but no box is tied to a register until Initialize
        /// runs.
        /// </summary>
        public Aga8DetailedConfigView()
        {
            //This call is required by the Win Form Designer.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer. 
        //Do not modify it using the code editor.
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
            this._textBoxPropane = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this._textBoxEthane = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this._textBoxMethane = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this._textBoxWater = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this._textBoxhidrogenSulfide = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this._textBoxIButane = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this._textBoxOxigen = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this._textBoxNButane = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this._textBoxIPentane = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this._textBoxNPentane = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this._textBoxNOctane = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this._textBoxNHeptane = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this._textBoxNHexane = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this._textBoxArgon = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this._textBoxHelium = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this._textBoxNDecane = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this._textBoxNNonane = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this._labelPercentValue = new System.Windows.Forms.Label();
            // 
            // _progressBar
            // 
            this._progressBar.Location = new System.Drawing.Point(3, 233);
            this._progressBar.Size = new System.Drawing.Size(229, 20);
            // 
            // _btnUpload
            // 
            this._btnUpload.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._btnUpload.Location = new System.Drawing.Point(178, 233);
            this._btnUpload.Size = new System.Drawing.Size(54, 16);
            this._btnUpload.Text = "Upload";
            // 
            // _btnDownload
            // 
            this._btnDownload.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this._btnDownload.Location = new System.Drawing.Point(116, 233);
            this._btnDownload.Size = new System.Drawing.Size(54, 16);
            this._btnDownload.Text = "Download";
            // 
            // _textBoxCarbonMonoxide
            // 
            this._textBoxCarbonMonoxide.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxCarbonMonoxide.Location = new System.Drawing.Point(51, 165);
            this._textBoxCarbonMonoxide.Size = new System.Drawing.Size(66, 18);
            this._textBoxCarbonMonoxide.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(3, 162);
            this.label3.Size = new System.Drawing.Size(45, 27);
            this.label3.Text = "Carbon Monoxide";
            // 
            // _textBoxHidrogen
            // 
            this._textBoxHidrogen.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxHidrogen.Location = new System.Drawing.Point(51, 145);
            this._textBoxHidrogen.Size = new System.Drawing.Size(66, 18);
            this._textBoxHidrogen.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(3, 148);
            this.label2.Size = new System.Drawing.Size(45, 14);
            this.label2.Text = "Hydrogen";
            // 
            // _textBoxCarbonDioxide
            // 
            this._textBoxCarbonDioxide.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxCarbonDioxide.Location = new System.Drawing.Point(51, 45);
            this._textBoxCarbonDioxide.Size = new System.Drawing.Size(66, 18);
            this._textBoxCarbonDioxide.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(3, 43);
            this.label1.Size = new System.Drawing.Size(45, 24);
            this.label1.Text = "Carbon Dioxide";
            // 
            // _textBoxNitrogen
            // 
            this._textBoxNitrogen.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxNitrogen.Location = new System.Drawing.Point(51, 25);
            this._textBoxNitrogen.Size = new System.Drawing.Size(66, 18);
            this._textBoxNitrogen.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(3, 29);
            this.label4.Size = new System.Drawing.Size(45, 14);
            this.label4.Text = "Nitrogen";
            // 
            // _textBoxPropane
            // 
            this._textBoxPropane.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxPropane.Location = new System.Drawing.Point(51, 85);
            this._textBoxPropane.Size = new System.Drawing.Size(66, 18);
            this._textBoxPropane.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(3, 89);
            this.label6.Size = new System.Drawing.Size(45, 14);
            this.label6.Text = "Propane";
            // 
            // _textBoxEthane
            // 
            this._textBoxEthane.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxEthane.Location = new System.Drawing.Point(51, 65);
            this._textBoxEthane.Size = new System.Drawing.Size(66, 18);
            this._textBoxEthane.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label7.Location = new System.Drawing.Point(3, 71);
            this.label7.Size = new System.Drawing.Size(45, 12);
            this.label7.Text = "Ethane";
            // 
            // _textBoxMethane
            // 
            this._textBoxMethane.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxMethane.Location = new System.Drawing.Point(51, 5);
            this._textBoxMethane.Size = new System.Drawing.Size(66, 18);
            this._textBoxMethane.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label8.Location = new System.Drawing.Point(3, 9);
            this.label8.Size = new System.Drawing.Size(45, 14);
            this.label8.Text = "Methane";
            // 
            // _textBoxWater
            // 
            this._textBoxWater.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxWater.Location = new System.Drawing.Point(51, 105);
            this._textBoxWater.Size = new System.Drawing.Size(66, 18);
            this._textBoxWater.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(3, 109);
            this.label5.Size = new System.Drawing.Size(45, 14);
            this.label5.Text = "Water";
            // 
            // _textBoxhidrogenSulfide
            // 
            this._textBoxhidrogenSulfide.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxhidrogenSulfide.Location = new System.Drawing.Point(51, 125);
            this._textBoxhidrogenSulfide.Size = new System.Drawing.Size(66, 18);
            this._textBoxhidrogenSulfide.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label10.Location = new System.Drawing.Point(3, 123);
            this.label10.Size = new System.Drawing.Size(45, 22);
            this.label10.Text = "Hydrogen Sulfide";
            // 
            // _textBoxIButane
            // 
            this._textBoxIButane.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxIButane.Location = new System.Drawing.Point(51, 205);
            this._textBoxIButane.Size = new System.Drawing.Size(66, 18);
            this._textBoxIButane.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label9.Location = new System.Drawing.Point(3, 209);
            this.label9.Size = new System.Drawing.Size(45, 14);
            this.label9.Text = "i-Butane";
            // 
            // _textBoxOxigen
            // 
            this._textBoxOxigen.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxOxigen.Location = new System.Drawing.Point(51, 185);
            this._textBoxOxigen.Size = new System.Drawing.Size(66, 18);
            this._textBoxOxigen.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label11.Location = new System.Drawing.Point(3, 189);
            this.label11.Size = new System.Drawing.Size(45, 14);
            this.label11.Text = "Oxigen";
            // 
            // _textBoxNButane
            // 
            this._textBoxNButane.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxNButane.Location = new System.Drawing.Point(171, 5);
            this._textBoxNButane.Size = new System.Drawing.Size(66, 18);
            this._textBoxNButane.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label12.Location = new System.Drawing.Point(123, 9);
            this.label12.Size = new System.Drawing.Size(45, 14);
            this.label12.Text = "n-Butane";
            // 
            // _textBoxIPentane
            // 
            this._textBoxIPentane.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxIPentane.Location = new System.Drawing.Point(171, 25);
            this._textBoxIPentane.Size = new System.Drawing.Size(66, 18);
            this._textBoxIPentane.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label13
            // 
            this.label13.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label13.Location = new System.Drawing.Point(123, 29);
            this.label13.Size = new System.Drawing.Size(45, 14);
            this.label13.Text = "i-Pentane";
            // 
            // _textBoxNPentane
            // 
            this._textBoxNPentane.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxNPentane.Location = new System.Drawing.Point(171, 45);
            this._textBoxNPentane.Size = new System.Drawing.Size(66, 18);
            this._textBoxNPentane.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label14
            // 
            this.label14.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label14.Location = new System.Drawing.Point(123, 49);
            this.label14.Size = new System.Drawing.Size(47, 14);
            this.label14.Text = "n-Pentane";
            // 
            // _textBoxNOctane
            // 
            this._textBoxNOctane.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxNOctane.Location = new System.Drawing.Point(171, 105);
            this._textBoxNOctane.Size = new System.Drawing.Size(66, 18);
            this._textBoxNOctane.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label15
            // 
            this.label15.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label15.Location = new System.Drawing.Point(123, 109);
            this.label15.Size = new System.Drawing.Size(45, 14);
            this.label15.Text = "n-Octane";
            // 
            // _textBoxNHeptane
            // 
            this._textBoxNHeptane.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxNHeptane.Location = new System.Drawing.Point(171, 85);
            this._textBoxNHeptane.Size = new System.Drawing.Size(66, 18);
            this._textBoxNHeptane.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label16
            // 
            this.label16.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label16.Location = new System.Drawing.Point(123, 89);
            this.label16.Size = new System.Drawing.Size(48, 14);
            this.label16.Text = "n-Heptane";
            // 
            // _textBoxNHexane
            // 
            this._textBoxNHexane.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxNHexane.Location = new System.Drawing.Point(171, 65);
            this._textBoxNHexane.Size = new System.Drawing.Size(66, 18);
            this._textBoxNHexane.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label17
            // 
            this.label17.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label17.Location = new System.Drawing.Point(123, 69);
            this.label17.Size = new System.Drawing.Size(45, 14);
            this.label17.Text = "n-Hexane";
            // 
            // _textBoxArgon
            // 
            this._textBoxArgon.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxArgon.Location = new System.Drawing.Point(171, 185);
            this._textBoxArgon.Size = new System.Drawing.Size(66, 18);
            this._textBoxArgon.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label18
            // 
            this.label18.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label18.Location = new System.Drawing.Point(123, 189);
            this.label18.Size = new System.Drawing.Size(45, 14);
            this.label18.Text = "Argon";
            // 
            // _textBoxHelium
            // 
            this._textBoxHelium.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxHelium.Location = new System.Drawing.Point(171, 165);
            this._textBoxHelium.Size = new System.Drawing.Size(66, 18);
            this._textBoxHelium.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label19
            // 
            this.label19.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label19.Location = new System.Drawing.Point(123, 169);
            this.label19.Size = new System.Drawing.Size(45, 14);
            this.label19.Text = "Helium";
            // 
            // _textBoxNDecane
            // 
            this._textBoxNDecane.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxNDecane.Location = new System.Drawing.Point(171, 145);
            this._textBoxNDecane.Size = new System.Drawing.Size(66, 18);
            this._textBoxNDecane.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label20
            // 
            this.label20.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label20.Location = new System.Drawing.Point(123, 149);
            this.label20.Size = new System.Drawing.Size(45, 14);
            this.label20.Text = "n-Decane";
            // 
            // _textBoxNNonane
            // 
            this._textBoxNNonane.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._textBoxNNonane.Location = new System.Drawing.Point(171, 125);
            this._textBoxNNonane.Size = new System.Drawing.Size(66, 18);
            this._textBoxNNonane.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // label21
            // 
            this.label21.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label21.Location = new System.Drawing.Point(123, 129);
            this.label21.Size = new System.Drawing.Size(45, 14);
            this.label21.Text = "n-Nonane";
            // 
            // label22
            // 
            this.label22.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label22.Location = new System.Drawing.Point(123, 209);
            this.label22.Size = new System.Drawing.Size(45, 14);
            this.label22.Text = "Total %";
            // 
            // _labelPercentValue
            // 
            this._labelPercentValue.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._labelPercentValue.Location = new System.Drawing.Point(171, 209);
            this._labelPercentValue.Size = new System.Drawing.Size(45, 14);
            this._labelPercentValue.Text = "Value";
            // 
            // Aga8DetailedConfigView
            // 
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this._labelPercentValue);
            this.Controls.Add(this.label22);
            this.Controls.Add(this._textBoxArgon);
            this.Controls.Add(this.label18);
            this.Controls.Add(this._textBoxHelium);
            this.Controls.Add(this.label19);
            this.Controls.Add(this._textBoxNDecane);
            this.Controls.Add(this.label20);
            this.Controls.Add(this._textBoxNNonane);
            this.Controls.Add(this.label21);
            this.Controls.Add(this._textBoxNOctane);
            this.Controls.Add(this.label15);
            this.Controls.Add(this._textBoxNHeptane);
            this.Controls.Add(this.label16);
            this.Controls.Add(this._textBoxNHexane);
            this.Controls.Add(this.label17);
            this.Controls.Add(this._textBoxNPentane);
            this.Controls.Add(this.label14);
            this.Controls.Add(this._textBoxIPentane);
            this.Controls.Add(this.label13);
            this.Controls.Add(this._textBoxNButane);
            this.Controls.Add(this.label12);
            this.Controls.Add(this._textBoxIButane);
            this.Controls.Add(this.label9);
            this.Controls.Add(this._textBoxOxigen);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this._textBoxhidrogenSulfide);
            this.Controls.Add(this._textBoxWater);
            this.Controls.Add(this.label5);
            this.Controls.Add(this._textBoxPropane);
            this.Controls.Add(this.label6);
            this.Controls.Add(this._textBoxEthane);
            this.Controls.Add(this.label7);
            this.Controls.Add(this._textBoxMethane);
            this.Controls.Add(this.label8);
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
            this.Text = "Aga8DetailesConfigView";

        }

        /// <summary>
        /// The cast throws InvalidCastException if the manager's Registers is not an AgaRegisters.
        /// Table slots follow alphabetical gas order, not screen order, so an index says nothing
        /// about where a box sits on the form.
        /// </summary>
        public override void  Initialize(BriveVan.Registers.RegisterManager registerManager)
        {
            AgaRegisters registers = (AgaRegisters)registerManager.Registers;

            // One slot for each of the 21 text boxes. The size must match the assignments below.
            // ActualizeTotal skips any entry whose Control is not a TextBox.
            this.RegisterControlAsoc = new RegisterControlAsoc[21];

            for (int i = 0; i < this.RegisterControlAsoc.Length; i++)
                this.RegisterControlAsoc[i] = new RegisterControlAsoc();

            this.RegisterControlAsoc[0].Control = this._textBoxArgon;            
            this.RegisterControlAsoc[0].Register = registers.DetailArgon;
            
            this.RegisterControlAsoc[1].Control = this._textBoxCarbonDioxide;            
            this.RegisterControlAsoc[1].Register = registers.DetailCarbonDioxide;
            
            this.RegisterControlAsoc[2].Control = this._textBoxCarbonMonoxide;            
            this.RegisterControlAsoc[2].Register = registers.DetailCarbonMonoxide;
            
            this.RegisterControlAsoc[3].Control = this._textBoxEthane;
            this.RegisterControlAsoc[3].Register = registers.DetailEthane;
            
            this.RegisterControlAsoc[4].Control = this._textBoxHelium;
            this.RegisterControlAsoc[4].Register = registers.DetailHelium;
            
            this.RegisterControlAsoc[5].Control = this._textBoxHidrogen;
            this.RegisterControlAsoc[5].Register = registers.DetailHydrogen;
            
            this.RegisterControlAsoc[6].Control = this._textBoxhidrogenSulfide;            
            this.RegisterControlAsoc[6].Register = registers.DetailHydrogenSulfide;

            this.RegisterControlAsoc[7].Control = this._textBoxIButane;
            this.RegisterControlAsoc[7].Register = registers.DetailIButane;

            this.RegisterControlAsoc[8].Control = this._textBoxIPentane;
            this.RegisterControlAsoc[8].Register = registers.DetailIPentane;

            this.RegisterControlAsoc[9].Control = this._textBoxMethane;
            this.RegisterControlAsoc[9].Register = registers.DetailMethane;

            this.RegisterControlAsoc[10].Control = this._textBoxNButane;
            this.RegisterControlAsoc[10].Register = registers.DetailNButane;

            this.RegisterControlAsoc[11].Control = this._textBoxNDecane;
            this.RegisterControlAsoc[11].Register = registers.DetailNDecane;

            this.RegisterControlAsoc[12].Control = this._textBoxNHeptane;            
            this.RegisterControlAsoc[12].Register = registers.DetailNHeptane;

            this.RegisterControlAsoc[13].Control = this._textBoxNHexane;
            this.RegisterControlAsoc[13].Register = registers.DetailNHexane;

            this.RegisterControlAsoc[14].Control = this._textBoxNitrogen;
            this.RegisterControlAsoc[14].Register = registers.DetailNitrogen;

            this.RegisterControlAsoc[15].Control = this._textBoxNNonane;
            this.RegisterControlAsoc[15].Register = registers.DetailNNonane;

            this.RegisterControlAsoc[16].Control = this._textBoxNOctane;
            this.RegisterControlAsoc[16].Register = registers.DetailNOctane;

            this.RegisterControlAsoc[17].Control = this._textBoxNPentane;
            this.RegisterControlAsoc[17].Register = registers.DetailNPentane;

            this.RegisterControlAsoc[18].Control = this._textBoxOxigen;
            this.RegisterControlAsoc[18].Register = registers.DetailOxigen;

            this.RegisterControlAsoc[19].Control = this._textBoxPropane;
            this.RegisterControlAsoc[19].Register = registers.DetailPropane;

            this.RegisterControlAsoc[20].Control = this._textBoxWater;
            this.RegisterControlAsoc[20].Register = registers.DetailWater;

            // This call comes last, so whatever the base class does with RegisterControlAsoc sees
            // all 21 pairs.
            base.Initialize(registerManager);
        }

        #region Properties

        /// <summary>
        /// Supplies the base class with this view's download button. UploadButton and ProgressBar
        /// below do the same for the other two controls.
        /// </summary>
        protected override Button DownloadButton
        {
            get { return this._btnDownload; }
        }

        protected override Button UploadButton
        {
            get { return this._btnUpload; }
        }

        protected override ProgressBar ProgressBar
        {
            get { return this._progressBar; }
        }

        #endregion Properties

        #region Private

        /// <summary>
        /// Sum from the latest ActualizeTotal. It is 0 until the first recompute, so ValidateData
        /// passes before any entry or refresh.
        /// </summary>
        private float _totalPercent = 0;

        /// <summary>
        /// Validating handler shared by all 21 boxes. It only checks that the text parses as a
        /// float. Setting e.Cancel keeps focus in the box until the entry is fixed.
        /// </summary>
        private void TextBoxValidating(object sender, CancelEventArgs e)
        {
            try
            {
                System.Windows.Forms.TextBox tempTextBox = (System.Windows.Forms.TextBox)sender;
                // The parsed value is discarded; this is a format test only. An empty box throws
                // FormatException and gets the "Please enter a number" message.
                float.Parse(tempTextBox.Text);
            }
            catch (System.FormatException)
            {
                MessageBox.Show("Please enter a number");
                e.Cancel = true;
                return;
            }

            catch (System.OverflowException)
            {
                MessageBox.Show("Number out of range, please enter a valid number");
                e.Cancel = true;
                return;
            }
            // Reached only when parsing succeeded. The whole total is rebuilt, not just this box's
            // share.
            ActualizeTotal();
        }

        /// <summary>
        /// Rebuilds the total from scratch by parsing every box, adding it to _totalPercent and
        /// writing it into the paired register. For example, Methane "90", Ethane "10" and "0"
        /// elsewhere gives 100. A box that fails to parse shows the exception message, adds nothing
        /// and leaves its register unchanged. The loop then continues, so several blank boxes
        /// produce one message each.
        /// </summary>
        private void ActualizeTotal()
        {
            _totalPercent = 0;
            foreach (RegisterControlAsoc rco in this.RegisterControlAsoc)
            {
                System.Windows.Forms.TextBox textBox = rco.Control as System.Windows.Forms.TextBox;
                if (textBox != null)
                {
                    try
                    {
                        float tempValue = float.Parse(textBox.Text);
                        _totalPercent += tempValue;
                        // The value is added to the total before SetValue runs. If SetValue
                        // throws, the catch shows the message but the value still counts in the
                        // sum.
                        rco.Register.SetValue(tempValue);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    
                }
            }
            // Formatted with the current culture's default float format.
            this._labelPercentValue.Text = _totalPercent.ToString();
        }

        #endregion Private
 
        #region Protected

        /// <summary>
        /// Uses a 0.001 tolerance because float sums of decimal fractions rarely land exactly on
        /// 100. For example, 33.3 + 33.3 + 33.4 may come out as 100.00001 and still passes, while
        /// 99.9 fails. An exact 0, such as all boxes at zero, is also accepted.
        /// </summary>
        protected override bool ValidateData()
        {
            bool valid = Math.Abs(_totalPercent - 100) < 0.001f || _totalPercent == 0;
            if (!valid)
            {
                MessageBox.Show("Total percent must be 100% or 0%");
            }
            return valid;
        }

        /// <summary>
        /// The base refresh runs first, then ActualizeTotal re-reads the boxes. The label,
        /// _totalPercent and the registers then reflect whatever text the base refresh left in the
        /// boxes.
        /// </summary>
        protected override void RefreshControls()
        {
            base.RefreshControls();
            this.ActualizeTotal();
        }

        #endregion
    }
}
