/*
 * Drives the report tab through ReportView. Each test hosts a view, builds its report list and
 * visible controls, and then pulls a report in one of two ways: through the Get button, which runs
 * behind a progress bar, or through PullReport, which returns the text directly. The ReportInfo
 * array is read from the view's private field, so a test can pick a report by its position in the
 * combo and inspect its Results. The plotted lines and the axis text are read back from private
 * fields after a pull.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BriveVan.Registers;
using BriveVan.Views;
using Xunit;

namespace BriveVan.Tests
{
    /// <summary>
    /// Reports tab (job 14): the report classes as ReportView joins them, against the stand-in's logs.
    /// </summary>
    [Collection("meter")]
    public class ReportTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the connection check runs before each
        /// one.
        /// </summary>
        public ReportTests(MeterFixture meter)
        {
            meter.EnsureConnected();
        }

        /// <summary>
        /// InitializeReports runs first so that _reports exists when the body reads it. The array
        /// is in the same order as the combo items.
        /// </summary>
        static void WithReports(Action<ReportView, ReportInfo[]> body)
        {
            Ui.Host(() => new ReportView(), view =>
            {
                view.InitializeReports();
                view.ActualizeVisibleControls();
            }, view => body(view, Ui.Field<ReportInfo[]>(view, "_reports")));
        }

        [Fact]
        public void AlarmReportIsPulledWithProgressAndShownAfterTheHeader()
        {
            WithReports((view, reports) =>
            {
                var choice = Ui.Field<ComboBox>(view, "_comboBoxReport");
                // Six reports are listed while the meter stores custom data. The indexes used
                // below follow this order, from 0 for the alarm report to 5 for custom data.
                Assert.Equal(new[] { "Alarm", "Audit", "Hourly", "Daily totals", "Calibration", "Custom data storage" }, choice.Items.Cast<string>());
                Assert.Equal("100", Ui.Field<TextBox>(view, "_textBoxLast").Text);

                // 101 is one past the allowed range of 1 to 100, so Get answers with a message and
                // pulls nothing.
                Ui.Field<TextBox>(view, "_textBoxLast").Text = "101";
                Assert.Equal(new[] { "Please enter a record range from 1 to 100" },
                    Ui.Answer(() => Ui.Click(Ui.Find<Button>(view, "Get"))));

                Ui.Field<TextBox>(view, "_textBoxLast").Text = "10";
                var progress = Ui.Field<ProgressBar>(view, "_progressBar");
                var text = Ui.Field<TextBox>(view, "_textBoxReport");
                // Get starts the pull and shows the progress bar at once. Pump keeps messages
                // flowing for up to 30 seconds until the text box fills, and by then the bar is
                // hidden again.
                Ui.Click(Ui.Find<Button>(view, "Get"));
                Assert.True(progress.Visible);
                Assert.True(Ui.Pump(() => text.Text.Length > 0, 30000));
                Assert.False(progress.Visible);
                // Ten records were asked for but only three come back, so the pull ends before the
                // requested count.
                Assert.Equal(3, reports[0].Results.Length);

                // Blank lines are dropped. The header lines may appear anywhere, but the last five
                // must be the title, the column row and the three records in the order they were
                // read.
                string[] lines = text.Text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Contains("Company name: ACME GAS CO", lines);
                Assert.Contains("Meter Id: EPLUS-01", lines);
                Assert.Contains("Flow computer date: 12/14/26", lines);
                Assert.Equal(new[] { "Alarm report", "Date,Time,Alarm", "12/14/26, 08:30:00, METER DOWN HI ",
                    "12/14/26, 09:15:00, METER START OK ", "12/13/26, 14:02:10, BATTERY LOW HI " }, lines.Skip(lines.Length - 5));
            });
        }

        [Fact]
        public void AuditReportDecodesTheChangesAndPowerFails()
        {
            WithReports((view, reports) =>
            {
                // Each change row carries the old and the new value. A power-fail record is
                // written as a system start, with the failure time in brackets.
                string text = view.PullReport(reports[1], 1, 3);
                Assert.EndsWith("Date, Time, Description, Old value, New value\r\n" +
                    "12/14/26, 08:20:00, EPLUS-01 - PIPE ID, 2.067, 2.1\r\n" +
                    "12/13/26, 07:00:00, System Start (Power Fail at 12/13/26 06:59:00)\r\n", text);
            });
        }

        [Fact]
        public void HourlyReportIsPlottedWithUnitsAndItsHourRange()
        {
            WithReports((view, reports) =>
            {
                // Pulling also builds one plot line per numeric column, nine here. With two
                // records, Points holds two values and Max is the larger one, 521.
                string text = view.PullReport(reports[2], 1, 2);
                Assert.Contains("Date,Hour,Flow time (Hours),Meter Gross Total (Mcf),", text);
                LineInfo[] lines = Ui.Field<LineInfo[]>(view, "_lines");
                Assert.Equal(9, lines.Length);
                Assert.Equal("Meter Gross Total (Mcf)", lines[0].Description);
                Assert.Equal(new[] { 512f, 521f }, lines[0].Points);
                Assert.Equal(521f, lines[0].Max);
                Assert.Equal(new[] { true, true, true, true, false }, lines.Take(5).Select(line => line.Visible));
                // The axis text spans the hours of the first and the last record.
                Assert.Equal("Hour: 7 - 8", Ui.Field<string>(view, "_horizontalText"));

                // ShowReport is private. Calling it lets the plot check box fill the list, whose
                // checked items mirror the four visible lines; checking item 4 then turns that
                // line on.
                Ui.Invoke(view, "ShowReport", text);
                Ui.Field<CheckBox>(view, "_checkBoxPlot").Checked = true;
                var list = Ui.Field<CheckedListBox>(view, "_listLines");
                Assert.True(Ui.Field<Panel>(view, "_panelPlot").Visible);
                Assert.Equal(4, list.CheckedItems.Count);
                list.SetItemChecked(4, true);
                Assert.True(lines[4].Visible);

                // The daily totals pull replaces _lines with its own set, in which the seventh and
                // eighth lines are cumulative totals.
                view.PullReport(reports[3], 1, 1);
                Assert.Equal(new[] { "Cumulative Mass Total (Mlb)", "Cumulative Energy Total (MMBTU)" },
                    Ui.Field<LineInfo[]>(view, "_lines").Skip(6).Select(line => line.Description));
            });
        }

        [Fact]
        public void CustomDataIsUnpackedFromTheStorageLayoutAndStopsAtABlankPacket()
        {
            WithReports((view, reports) =>
            {
                var custom = (CustomDataReport)reports[5];
                // Packets 801 to 805 are asked for, but only two results come back because the
                // read stops at the first blank packet.
                string text = view.PullReport(custom, 801, 805);
                Assert.Equal(4, custom.ColumnsPerPacket);
                Assert.Equal(2, custom.Results.Length);
                Assert.Contains("Custom data storage report\r\n\r\nDate,Time,Var 1,Var 2\r\n12/14/26,10:00:00,150.1,255\r\n12/14/26,10:01:00,150.12,255.2\r\n", text);
                Assert.Contains("12/14/26,10:14:00,150.14,255.1\r\n12/14/26,10:15:00,150.12,255.3\r\n", text);
                Assert.EndsWith("12/14/26,10:29:00,150.1,255\r\n", text);
                LineInfo[] lines = Ui.Field<LineInfo[]>(view, "_lines");
                Assert.Equal(new[] { "Var 1", "Var 2" }, lines.Select(line => line.Description));
                // The two packets yield thirty rows, and the maximum of 150.3 comes from a row the
                // text checks do not cover.
                Assert.Equal(30, lines[0].Points.Length);
                Assert.Equal(150.3f, lines[0].Max);
                Assert.Equal("Time: 12/14/26 10:00:00 - 12/14/26 10:29:00", Ui.Field<string>(view, "_horizontalText"));
            });
        }

        [Fact]
        public void CustomDataIsOfferedOnlyWhereTheMeterStoresIt()
        {
            // With an application tag other than 788, the custom storage report is dropped and
            // five remain. The finally block puts 788 back because Global.MeterConfig is shared
            // across the collection.
            Global.MeterConfig.ApplicationTag.SetValue(738);
            try
            {
                WithReports((view, reports) =>
                    Assert.Equal(5, Ui.Field<ComboBox>(view, "_comboBoxReport").Items.Count));
            }
            finally
            {
                Global.MeterConfig.ApplicationTag.SetValue(788);
            }
        }

        [Fact]
        public void FailedReadReturnsNoReport()
        {
            WithReports((view, reports) =>
            {
                // Unit 9 gets no answer, so the read fails and PullReport returns null.
                RegisterManager.ModbusDriver.UnitId = 9;
                Assert.Null(view.PullReport(reports[4], 1, 2));
            });
        }
    }
}
