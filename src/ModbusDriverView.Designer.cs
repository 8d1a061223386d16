#pragma warning disable 1591

namespace BriveVan {
    partial class ModbusDriverView {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && _alreadyInitialized && Registers.RegisterManager.ModbusDriver != null) {
                Registers.RegisterManager.ModbusDriver.StateChanged -= ModbusDriverStateChanged;
            }
			
            base.Dispose(disposing);
        }



        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.label10 = new System.Windows.Forms.Label();
            this.btnWriteModbusReg = new System.Windows.Forms.Button();
            this.btnReadModbusReg = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.txtRegister = new System.Windows.Forms.TextBox();
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label10.Location = new System.Drawing.Point(3, 11);
            this.label10.Size = new System.Drawing.Size(237, 37);
            this.label10.Text = "Enter the Modbus Address to read or write, and choose the variable type, to get or set the info to the Modbus device";
            this.label10.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnWriteModbusReg
            // 
            this.btnWriteModbusReg.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.btnWriteModbusReg.Location = new System.Drawing.Point(128, 145);
            this.btnWriteModbusReg.Size = new System.Drawing.Size(80, 20);
            this.btnWriteModbusReg.Text = "Write Register";
            this.btnWriteModbusReg.Click += new System.EventHandler(this.BtnWriteModbusRegClick);
            // 
            // btnReadModbusReg
            // 
            this.btnReadModbusReg.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.btnReadModbusReg.Location = new System.Drawing.Point(42, 145);
            this.btnReadModbusReg.Size = new System.Drawing.Size(80, 20);
            this.btnReadModbusReg.Text = "Read Register";
            this.btnReadModbusReg.Click += new System.EventHandler(this.BtnReadModbusRegClick);
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label11.Location = new System.Drawing.Point(42, 78);
            this.label11.Size = new System.Drawing.Size(79, 16);
            this.label11.Text = "Register  Type";
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label12.Location = new System.Drawing.Point(42, 51);
            this.label12.Size = new System.Drawing.Size(79, 16);
            this.label12.Text = "Register Address";
            // 
            // cmbType
            // 
            this.cmbType.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.cmbType.Items.Add("16-Bit Integer");
            this.cmbType.Items.Add("32-Bit Integer");
            this.cmbType.Items.Add("32-Bit Float");
            this.cmbType.Location = new System.Drawing.Point(128, 78);
            this.cmbType.Size = new System.Drawing.Size(80, 19);
            // 
            // label13
            // 
            this.label13.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label13.Location = new System.Drawing.Point(42, 105);
            this.label13.Size = new System.Drawing.Size(79, 16);
            this.label13.Text = "Register Value";
            // 
            // txtValue
            // 
            this.txtValue.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.txtValue.Location = new System.Drawing.Point(128, 105);
            this.txtValue.Size = new System.Drawing.Size(80, 18);
            this.txtValue.Text = "1";
            // 
            // txtRegister
            // 
            this.txtRegister.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.txtRegister.Location = new System.Drawing.Point(128, 51);
            this.txtRegister.Size = new System.Drawing.Size(80, 18);
            this.txtRegister.Text = "4203";
            // 
            // ModbusDriverView
            // 
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.btnWriteModbusReg);
            this.Controls.Add(this.btnReadModbusReg);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.cmbType);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.txtRegister);
            this.Text = "ModbusDriverView";

        }
		
        internal System.Windows.Forms.Label label10;
        internal System.Windows.Forms.Button btnWriteModbusReg;
        internal System.Windows.Forms.Button btnReadModbusReg;
        internal System.Windows.Forms.Label label11;
        internal System.Windows.Forms.Label label12;
        internal System.Windows.Forms.ComboBox cmbType;
        internal System.Windows.Forms.Label label13;
        internal System.Windows.Forms.TextBox txtValue;
        internal System.Windows.Forms.TextBox txtRegister;
        #endregion
    }
}

#pragma warning restore 1591
