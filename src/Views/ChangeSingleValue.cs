/*
 * Dialog that takes one new number for a Register, stores it on the register and writes it out
 * through RegisterManager. Initialize must run first to set the register and starting text; Apply
 * then parses, writes and closes with OK only when both steps succeed.
 */
using System;
using System.Windows.Forms;
using BriveVan.Registers;

namespace BriveVan.Views
{
    public class ChangeSingleValue : Form
    {
        private Label _labelMessage;
        private TextBox _textBoxNewValue;
        private Button _btnOk;
        private Button _btnCancel;
        private MainMenu mainMenu1;
        private Register _register;
        private float _registerValue;
        public ChangeSingleValue()
        {
            InitializeComponent();
            // When Global.ShowFormMenu is false, the menu assigned in InitializeComponent is
            // removed.
            if (!Global.ShowFormMenu)
                Menu = null;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            mainMenu1 = new MainMenu();
            _labelMessage = new Label();
            _textBoxNewValue = new TextBox();
            _btnOk = new Button();
            _btnCancel = new Button();
            _labelMessage.Location = new System.Drawing.Point(3, 9);
            _labelMessage.Size = new System.Drawing.Size(234, 20);
            _labelMessage.Text = "Enter the new value for";
            _textBoxNewValue.Location = new System.Drawing.Point(3, 32);
            _textBoxNewValue.Size = new System.Drawing.Size(100, 21);
            _btnOk.Location = new System.Drawing.Point(7, 62);
            _btnOk.Size = new System.Drawing.Size(104, 33);
            _btnOk.Text = "Apply";
            _btnOk.Click += new EventHandler(this.BtnOkClick);
            _btnCancel.Location = new System.Drawing.Point(130, 62);
            _btnCancel.Size = new System.Drawing.Size(104, 33);
            _btnCancel.Text = "Cancel";
            _btnCancel.Click += new EventHandler(this.BtnCancelClick);
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(_btnCancel);
            this.Controls.Add(_btnOk);
            this.Controls.Add(_textBoxNewValue);
            this.Controls.Add(_labelMessage);
            this.Menu = mainMenu1;
            this.Text = "ChangeSingleValue";
        }

        public Register Register
        {
            get { return _register; }
            set { _register = value; }
        }

        public string ValueText
        {
            get { return _textBoxNewValue.Text; }
            set { _textBoxNewValue.Text = value; }
        }

        public void Initialize(Register register, string valueText)
        {
            Register = register;
            ValueText = valueText;
            _labelMessage.Text = "Enter the new value for " + Register.Description;
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            try
            {
                // float.Parse uses the current culture; a parse failure is reported and the dialog
                // stays open with nothing written.
                _register.SetValue(float.Parse(_textBoxNewValue.Text));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error converting value: \r\n" + ex.Message);
                return;
            }

            // The finally restores the cursor even if WriteRegister throws; a false result keeps
            // the dialog open so the user can retry or cancel.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (!RegisterManager.WriteRegister(_register))
                {
                    MessageBox.Show("Failed trying to write data");
                    return;
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Closes without setting DialogResult to OK, so callers that check for OK treat it as no
        /// change.
        /// </summary>
        private void BtnCancelClick(object sender, EventArgs e)
        {
            Close();
        }
    }
}
