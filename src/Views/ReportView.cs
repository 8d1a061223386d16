/*
 * Lets the user pick a report and a record range, reads it from the meter on a worker thread, and
 * shows the result on the UI thread. InitializeReports must run before ActualizeVisibleControls,
 * which fills the combo from the report array. PullReport uploads the header, pulls the records
 * and stores the plot lines. ShowReport then fills the text and the line list, and PanelPlotPaint
 * draws the checked lines.
 */
using System;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BriveVan.Registers;

namespace BriveVan.Views
{
    /// <summary>
    /// Reports tab: pulls a range of records of the chosen report from the flow computer, then shows
    /// them as text, after the report header, and as a plot of the plottable columns.
    /// </summary>
    public class ReportView : ContainerControl
    {
        private ComboBox _comboBoxReport;
        private Label _labelFirst;
        private TextBox _textBoxFirst;
        private Label _labelLast;
        private TextBox _textBoxLast;
        private Button _btnGet;
        private CheckBox _checkBoxPlot;
        private ProgressBar _progressBar;
        private TextBox _textBoxReport;
        private Panel _panelPlot;
        private CheckedListBox _listLines;

        /// <summary>
        /// Index i here is also index i in the combo box, because the combo is filled from this
        /// array in order from 0.
        /// </summary>
        private ReportInfo[] _reports;
        private CustomDataReport _customDataReport;
        /// <summary>
        /// Set by PullReport on the worker thread; read on the UI thread by ShowReport, the line
        /// list and the paint handler.
        /// </summary>
        private LineInfo[] _lines;
        private string _horizontalText;

        public ReportView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this._comboBoxReport = new ComboBox();
            this._labelFirst = new Label();
            this._textBoxFirst = new TextBox();
            this._labelLast = new Label();
            this._textBoxLast = new TextBox();
            this._btnGet = new Button();
            this._checkBoxPlot = new CheckBox();
            this._progressBar = new ProgressBar();
            this._textBoxReport = new TextBox();
            this._panelPlot = new Panel();
            this._listLines = new CheckedListBox();
            // 
            // _comboBoxReport
            // 
            this._comboBoxReport.DropDownStyle = ComboBoxStyle.DropDownList;
            this._comboBoxReport.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._comboBoxReport.Location = new Point(3, 3);
            this._comboBoxReport.Size = new Size(160, 19);
            this._comboBoxReport.SelectedIndexChanged += new EventHandler(this.ComboBoxReportSelectedIndexChanged);
            // 
            // _btnGet
            // 
            this._btnGet.Font = new Font("Tahoma", 7F, FontStyle.Bold);
            this._btnGet.Location = new Point(169, 2);
            this._btnGet.Size = new Size(66, 22);
            this._btnGet.Text = "Get";
            this._btnGet.Click += new EventHandler(this.BtnGetClick);
            // 
            // _labelFirst
            // 
            this._labelFirst.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._labelFirst.Location = new Point(3, 28);
            this._labelFirst.Size = new Size(30, 14);
            this._labelFirst.Text = "From";
            // 
            // _textBoxFirst
            // 
            this._textBoxFirst.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxFirst.Location = new Point(33, 25);
            this._textBoxFirst.Size = new Size(45, 18);
            // 
            // _labelLast
            // 
            this._labelLast.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._labelLast.Location = new Point(84, 28);
            this._labelLast.Size = new Size(20, 14);
            this._labelLast.Text = "To";
            // 
            // _textBoxLast
            // 
            this._textBoxLast.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxLast.Location = new Point(104, 25);
            this._textBoxLast.Size = new Size(45, 18);
            // 
            // _checkBoxPlot
            // 
            this._checkBoxPlot.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._checkBoxPlot.Location = new Point(169, 26);
            this._checkBoxPlot.Size = new Size(66, 16);
            this._checkBoxPlot.Text = "Plot";
            this._checkBoxPlot.CheckedChanged += new EventHandler(this.CheckBoxPlotCheckedChanged);
            // 
            // _progressBar
            // 
            this._progressBar.Location = new Point(3, 46);
            this._progressBar.Size = new Size(232, 8);
            this._progressBar.Visible = false;
            // 
            // _textBoxReport
            // 
            this._textBoxReport.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._textBoxReport.Location = new Point(0, 56);
            this._textBoxReport.Multiline = true;
            this._textBoxReport.ReadOnly = true;
            this._textBoxReport.ScrollBars = ScrollBars.Both;
            this._textBoxReport.WordWrap = false;
            this._textBoxReport.Size = new Size(240, 189);
            // 
            // _panelPlot
            // 
            this._panelPlot.BackColor = Color.White;
            this._panelPlot.Location = new Point(0, 56);
            this._panelPlot.Size = new Size(240, 129);
            this._panelPlot.Visible = false;
            this._panelPlot.Paint += new PaintEventHandler(this.PanelPlotPaint);
            // 
            // _listLines
            // 
            this._listLines.CheckOnClick = true;
            this._listLines.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            this._listLines.Location = new Point(0, 187);
            this._listLines.Size = new Size(240, 58);
            this._listLines.Visible = false;
            this._listLines.ItemCheck += new ItemCheckEventHandler(this.ListLinesItemCheck);
            // 
            // ReportView
            // 
            this.ClientSize = new Size(240, 245);
            this.Controls.Add(this._comboBoxReport);
            this.Controls.Add(this._btnGet);
            this.Controls.Add(this._labelFirst);
            this.Controls.Add(this._textBoxFirst);
            this.Controls.Add(this._labelLast);
            this.Controls.Add(this._textBoxLast);
            this.Controls.Add(this._checkBoxPlot);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._textBoxReport);
            this.Controls.Add(this._panelPlot);
            this.Controls.Add(this._listLines);
            this.Text = "ReportView";
        }

        /// <summary>
        /// Builds one object per report; Custom data stays last so ActualizeVisibleControls can leave
        /// it out.
        /// </summary>
        public void InitializeReports()
        {
            _customDataReport = new CustomDataReport();
            _reports = new ReportInfo[] { new AlarmReport(), new AuditReport(), new HourlyReport(),
                new DailyTotalReport(), new CalibrationReport(), _customDataReport };

            // Every report sends its progress to the same handler, which drives the one progress
            // bar.
            foreach (ReportInfo report in _reports)
                report.PercentChanged += new EventHandler(ReportPercentChanged);
        }

        /// <summary>
        /// Offers Custom data only where the meter supports custom storage; runs after every connect.
        /// </summary>
        public void ActualizeVisibleControls()
        {
            // With six reports, a meter without custom storage gets five entries. When the count
            // already matches, the list and the current selection are kept.
            int count = Global.SupportsCustomStorage ? _reports.Length : _reports.Length - 1;
            if (_comboBoxReport.Items.Count == count)
                return;

            _comboBoxReport.Items.Clear();
            for (int i = 0; i < count; i++)
                _comboBoxReport.Items.Add(_reports[i].Title);
            // Selecting index 0 after Clear raises SelectedIndexChanged, which fills the range
            // boxes for the first report.
            _comboBoxReport.SelectedIndex = 0;
        }

        private ReportInfo SelectedReport
        {
            get { return _reports[_comboBoxReport.SelectedIndex]; }
        }

        private void ComboBoxReportSelectedIndexChanged(object sender, EventArgs e)
        {
            _textBoxFirst.Text = SelectedReport.MinRequestValue.ToString();
            _textBoxLast.Text = SelectedReport.MaxRequestValue.ToString();
        }

        private void BtnGetClick(object sender, EventArgs e)
        {
            ReportInfo report = SelectedReport;
            int first, last;
            // Rejects text that is not an integer, a range outside the report's limits, and a
            // reversed range. With limits 1 to 100, From 5 To 3 fails on first > last.
            if (!int.TryParse(_textBoxFirst.Text, out first) || !int.TryParse(_textBoxLast.Text, out last) ||
                first < report.MinRequestValue || last > report.MaxRequestValue || first > last)
            {
                MessageBox.Show(string.Format("Please enter a record range from {0} to {1}",
                    report.MinRequestValue, report.MaxRequestValue));
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            // Get stays disabled until ShowReport runs, so this button starts only one pull at a
            // time.
            _btnGet.Enabled = false;
            _progressBar.Value = 0;
            _progressBar.Visible = true;

            // Records are read one by one, so the pull runs off the UI thread and the progress bar
            // follows PercentChanged.
            Thread t = new Thread(delegate()
            {
                string text = PullReport(report, first, last);
                // Invoke waits for the UI thread to show the result. It is skipped once the
                // program is closing.
                if (!Global.Closing)
                    Invoke(new EventHandler(delegate { ShowReport(text); }));
            });
            t.Start();
        }

        /// <summary>
        /// Reads the report header and records first to last of the report, then builds the report
        /// text, which it returns, and the plot lines. Returns null when a read fails.
        /// </summary>
        public string PullReport(ReportInfo report, int first, int last)
        {
            // The custom report's row layout comes from the meter's settings, so those are read
            // first. If they cannot be read, the pull fails.
            if (report == _customDataReport && !PrepareCustomDataReport())
                return null;

            RegisterManager headerManager = new RegisterManager();
            headerManager.Initialize(Factory.CreateConfigRegisters(RegisterViewType.ReportHeader));
            if (!headerManager.Upload() || !report.PullReportResults(first, last))
                return null;

            StringBuilder builder = new StringBuilder();
            foreach (Register register in headerManager.Registers.Items)
                builder.Append(register.Description + ": " + register.GetStringValue() + "\r\n");
            builder.Append("Flow computer date: " + Global.GetFlowComputerDate() + "\r\n");
            report.AppendTextReport(builder);

            _lines = report.GetPlotInfoLines();
            // For example, label Record with range 1 to 50 gives Record: 1 - 50. A report without
            // a label leaves the plot caption empty.
            _horizontalText = report.HorLabel == null ? string.Empty :
                report.HorLabel + ": " + report.HorMin + " - " + report.HorMax;
            return builder.ToString();
        }

        /// <summary>
        /// Lays out the custom data rows from the meter's custom storage settings: each sample is
        /// date, time and the chosen variables, and a row packs as many samples as one read holds.
        /// </summary>
        private bool PrepareCustomDataReport()
        {
            RegisterManager settingsManager = new RegisterManager();
            CustomStorageConfigRegisters settings = new CustomStorageConfigRegisters();
            settingsManager.Initialize(settings);
            if (!settingsManager.Upload())
                return false;

            // The variable count is clamped to 1..4, so a stored 0 gives 1 and a stored 7 gives 4.
            int variables = Math.Max(1, Math.Min(4, settings.VariableNumber.GetIntegerValue()));
            int columns = 2 + variables;
            // Each column is one Int32, two 16-bit registers. With a limit of 120 and 3 variables,
            // 5 columns take 10 registers per sample, so a read holds 12 samples.
            int samples = RalneNo.ModbusDriver.MaxNumberOf16bitRegisters / (2 * columns);

            Register[] row = new Register[samples * columns];
            Register[] plottable = new Register[variables];
            for (int i = 0; i < row.Length; i++)
            {
                // Columns repeat per sample: 0 is date, 1 is time, and column c is Var c-1, so
                // column 2 is Var 1. Offset 2*i steps two registers per column.
                int column = i % columns;
                if (column == 0)
                    row[i] = new Register(2 * i, 0, Register.RegisterFormat.DateUsSplit3, "Date", RegisterType.Int32);
                else if (column == 1)
                    row[i] = new Register(2 * i, 0, Register.RegisterFormat.TimeSplit3, "Time", RegisterType.Int32);
                else
                    row[i] = new Register(2 * i, 2, Register.RegisterFormat.None, "Var " + (column - 1), RegisterType.Int32);

                // Only the first sample's variables, at indices 2 to columns-1, are handed over as
                // plottable.
                if (i >= 2 && i < columns)
                    plottable[i - 2] = row[i];
            }

            _customDataReport.RowRegisters = new BaseRegisters(row);
            _customDataReport.ColumnsPerPacket = columns;
            _customDataReport.PlottableRegisters = plottable;
            // A packet whose first sample is blank (date 0) lies past the last stored sample.
            _customDataReport.StopConditions = new ReportInfo.StopCondition[1];
            _customDataReport.StopConditions[0].Register = row[0];
            _customDataReport.StopConditions[0].Value = 0;
            return true;
        }

        private void ReportPercentChanged(object sender, EventArgs e)
        {
            // BeginInvoke needs a window handle, so events that arrive before it exists, or while
            // closing, are dropped.
            if (Global.Closing || !IsHandleCreated)
                return;

            float percent = ((ReportInfo)sender).Percent;
            // BeginInvoke leaves the worker thread free to keep reading. Percent is scaled by 100,
            // so 0.42 shows 42 on the bar.
            BeginInvoke(new EventHandler(delegate { _progressBar.Value = (int)(percent * 100); }));
        }

        private void ShowReport(string text)
        {
            Cursor.Current = Cursors.Default;
            _btnGet.Enabled = true;
            _progressBar.Visible = false;

            // Null from PullReport means a read failed. The previous text, lines and plot are left
            // as they were.
            if (text == null)
            {
                MessageBox.Show("Unable to read the report from the flow computer");
                return;
            }

            _textBoxReport.Text = text;
            _listLines.Items.Clear();
            // Items are added in _lines order, so the ItemCheck index matches its line.
            foreach (LineInfo line in _lines)
                _listLines.Items.Add(line.Description, line.Visible);
            _panelPlot.Invalidate();
        }

        private void CheckBoxPlotCheckedChanged(object sender, EventArgs e)
        {
            _textBoxReport.Visible = !_checkBoxPlot.Checked;
            _panelPlot.Visible = _listLines.Visible = _checkBoxPlot.Checked;
        }

        private void ListLinesItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the check state changes, so the new state is taken from
            // NewValue.
            _lines[e.Index].Visible = e.NewValue == CheckState.Checked;
            _panelPlot.Invalidate();
        }

        /// <summary>
        /// Draws each visible line over the records, scaled to its own range, with the horizontal
        /// label and range below.
        /// </summary>
        private void PanelPlotPaint(object sender, PaintEventArgs e)
        {
            if (_lines == null)
                return;

            // Leaves 4 px margins plus 18 px below for the caption. A 240 by 129 panel gives a 232
            // by 107 area from (4,4), with the caption at y 114.
            Rectangle area = new Rectangle(4, 4, _panelPlot.Width - 8, _panelPlot.Height - 22);
            e.Graphics.DrawRectangle(Pens.Gray, area);
            using (Font font = new Font("Tahoma", 7F, FontStyle.Regular))
                e.Graphics.DrawString(_horizontalText, font, Brushes.Black, 4, area.Bottom + 3);

            foreach (LineInfo line in _lines)
            {
                // Two points are needed for DrawLines and for the x spacing, which divides by the
                // count minus one.
                if (!line.Visible || line.Points.Length < 2)
                    continue;

                // A flat line would divide by zero, so its range becomes 1 and it draws along the
                // bottom.
                float range = line.Max > line.Min ? line.Max - line.Min : 1;
                PointF[] points = new PointF[line.Points.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    // With 5 points and width 232, point 2 sits at x 4 + 232*2/4 = 120. With Min
                    // 0, Max 50 and height 107, a value of 25 sits at y 111 - 53.5 = 57.5.
                    points[i] = new PointF(area.Left + area.Width * i / (float)(points.Length - 1),
                        area.Bottom - area.Height * (line.Points[i] - line.Min) / range);
                }
                using (Pen pen = new Pen(line.Color))
                    e.Graphics.DrawLines(pen, points);
            }
        }
    }
}
