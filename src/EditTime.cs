/*
 * Modal dialog for entering a time. Initialize loads a TimeSpan into the hour, minute and second
 * spinners and presets a Cancel result; the user then edits the values. The caller reads the
 * outcome from DialogResult and the value from GetSpan. Accept and Cancel both set DialogResult
 * before closing.
 */
using System;
using System.Windows.Forms;

namespace BriveVan
{
	public class EditTime : System.Windows.Forms.Form
	{
		private System.Windows.Forms.NumericUpDown _numericHours;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown _numericMinutes;
		private System.Windows.Forms.NumericUpDown _numericSeconds;
		private System.Windows.Forms.Button _btnAccept;
		private System.Windows.Forms.Button _btnCancel;
		private System.Windows.Forms.Label _labelSecond;
        private MainMenu mainMenu1;
	    public EditTime()
		{
			//
			// Required for Windows Form Designer support.
			//
			InitializeComponent();

		    // This runs after InitializeComponent, which attaches mainMenu1, so clearing Menu any
		    // earlier would be undone.
		    if (!Registers.Global.ShowFormMenu)
		    {
		        Menu = null;
		    }
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
	

		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this._numericHours = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._numericMinutes = new System.Windows.Forms.NumericUpDown();
            this._numericSeconds = new System.Windows.Forms.NumericUpDown();
            this._btnAccept = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this._labelSecond = new System.Windows.Forms.Label();
            // 
            // _numericHours
            // 
            this._numericHours.Location = new System.Drawing.Point(46, 19);
            this._numericHours.Size = new System.Drawing.Size(53, 22);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Size = new System.Drawing.Size(187, 13);
            this.label1.Text = "Please enter the time:";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(3, 24);
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.Text = "Hours";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(3, 52);
            this.label3.Size = new System.Drawing.Size(43, 13);
            this.label3.Text = "Minutes";
            // 
            // _numericMinutes
            // 
            this._numericMinutes.Location = new System.Drawing.Point(46, 47);
            this._numericMinutes.Size = new System.Drawing.Size(53, 22);
            // 
            // _numericSeconds
            // 
            this._numericSeconds.Location = new System.Drawing.Point(46, 75);
            this._numericSeconds.Size = new System.Drawing.Size(53, 22);
            // 
            // _btnAccept
            // 
            this._btnAccept.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this._btnAccept.Location = new System.Drawing.Point(3, 112);
            this._btnAccept.Size = new System.Drawing.Size(55, 14);
            this._btnAccept.Text = "Accept";
            this._btnAccept.Click += new System.EventHandler(this._btnAccept_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._btnCancel.Location = new System.Drawing.Point(76, 112);
            this._btnCancel.Size = new System.Drawing.Size(55, 14);
            this._btnCancel.Text = "Cancel";
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // _labelSecond
            // 
            this._labelSecond.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this._labelSecond.Location = new System.Drawing.Point(3, 80);
            this._labelSecond.Size = new System.Drawing.Size(43, 12);
            this._labelSecond.Text = "Seconds";
            // 
            // EditTime
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this._labelSecond);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnAccept);
            this.Controls.Add(this._numericSeconds);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._numericMinutes);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._numericHours);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Text = "Edit time";
        }

        public TimeSpan GetSpan()
		{
			// Each spinner's decimal Value is cast to int. Seconds are read even when hidden, so
			// they keep whatever Initialize loaded.
			return new TimeSpan((int)_numericHours.Value, (int)_numericMinutes.Value, (int)_numericSeconds.Value);
		}

		public void Initialize( TimeSpan span )
		{
			Initialize(span, true);
		}

		/// <summary>
		/// Loads the Hours, Minutes and Seconds components of the span, so a span of 1 day 2 hours
		/// shows 2 hours. Presetting Cancel means closing the form without a button reports Cancel.
		/// </summary>
		public void Initialize(TimeSpan span, bool showSeconds)
		{
			_numericHours.Value = span.Hours;
			_numericMinutes.Value = span.Minutes;
			_numericSeconds.Value = span.Seconds;
			DialogResult = DialogResult.Cancel;
			_numericSeconds.Visible = showSeconds;
			_labelSecond.Visible = showSeconds;
		}

		private void _btnAccept_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

	}
}
