/*
 * Base report engine: subclasses fill in the title, request range, row prototype, plottable
 * registers and stop conditions, and this class reads the rows and turns them into text or plot
 * lines. PullReportResults must run first. For each request index it uploads through the
 * RegisterManager, stores a DeepClone of RowRegisters in Results, and ends early on a stop
 * condition. AppendTextReport and GetPlotInfoLines then read Results, and AppendRowString,
 * GetStringHeader and ActualizeHorizontalInfo are the hooks that subclasses override. Percent and
 * PercentChanged report progress.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BriveVan.Registers
{
    public class ReportInfo
    {
        private const int _maxRetries = 3;
        private const int _initialVisiblePlots = 4;

        public string Title;
        public BaseRegisters RowRegisters; //prototype for each report row item

        public Register RequestRegister;
        public int MinRequestValue; //minimum supported request value
        public int MaxRequestValue; //maximum supported request value

        /// <summary>
        /// When DataPacked is set, each row is fetched with UploadPacket instead of through the
        /// request register. RowRegisters.Items then holds several samples of ColumnsPerPacket
        /// registers each, one after another.
        /// </summary>
        public bool DataPacked;
        public int ColumnsPerPacket;
        public Register[] PlottableRegisters;

        /// <summary>
        /// A pull stops at the first row whose register at Register.Address reads exactly Value as
        /// a float, and that row is not stored.
        /// </summary>
        public struct StopCondition
        {
            public Register Register;
            public float Value;
        }
        public StopCondition[] StopConditions;

        private RegisterManager _manager;

        public ReportInfo()
        {
            _manager = new RegisterManager();
        }

        public BaseRegisters[] Results;

        public Register HorizontalRegister;
        public string HorLabel;
        public string HorMin;
        public string HorMax;

        /// <summary>
        /// Uses the position of HorizontalRegister within the prototype for every row, because each
        /// row is a clone of it. With no such register, or with no rows, both labels stay empty.
        /// </summary>
        protected virtual void ActualizeHorizontalInfo()
        {
            if (Results == null)
                throw new NotSupportedException("Must have results before reading this value");

            HorMin = string.Empty;
            HorMax = string.Empty;
            
            if (HorizontalRegister != null && Results.Length > 0)
            {
                Register[] registerArray = RowRegisters.Items;
                int horRegIndex = Array.IndexOf(registerArray, HorizontalRegister, 0, registerArray.Length);

                if (horRegIndex >= 0)
                {
                    HorMin = Results[0].Items[horRegIndex].GetStringValue();
                    HorMax = Results[Results.Length - 1].Items[horRegIndex].GetStringValue();
                }
            }

        }

        private float _percent;

        public float Percent
        {
            get { return _percent; }
        }
        protected void SetPercent(float value)
        {
            _percent = value;
            OnPercentChanged();
        }

        public event EventHandler PercentChanged;
        protected void OnPercentChanged()
        {
            if (PercentChanged != null)
                PercentChanged(this, System.EventArgs.Empty);
        }

        public bool PullReportResults(int startIndex, int finalIndex)
        {
            SetPercent(0);

            // Results is sized for every index in the range and is trimmed after the loop if a
            // stop condition ends it early.
            int procCount = finalIndex - startIndex + 1;
            Results = new BaseRegisters[finalIndex - startIndex + 1];
            int i = 0;
            // The manager is set up with the prototype itself; each row is read after an upload
            // and copied out with DeepClone below.
            _manager.Initialize(RowRegisters);
            int actualSize = -1;

            for (i = startIndex; i <= finalIndex; ++i)
            {
                // A failed read returns false at once. Results then keeps its full length, holding
                // the rows read so far with null entries after them, and Percent is not set to 1.
                bool ok = GetNexReportRow(i);

                if (!ok)
                    return false;
                // For indices 1 to 100, Percent is 0.25 after index 25.
                SetPercent((float)(i - startIndex + 1) / procCount);

                // Each stored row is the DeepClone taken right after its read, and the stop test
                // below runs on this clone.
                BaseRegisters currentRowRegisters = RowRegisters.DeepClone();

                if (StopConditions != null)
                {
                    bool stop = false;
                    foreach (StopCondition stopCond in StopConditions)
                    {
                        if (currentRowRegisters.GetRegister(stopCond.Register.Address).GetFloatValue() == stopCond.Value)
                        {
                            stop = true;
                            break;
                        }
                    }

                    if (stop)
                        break;
                }

                // actualSize is the slot of the last stored row. For indices 1 to 100 with a stop
                // at index 11, rows 1 to 10 are stored, actualSize is 9 and Results is cut to 10
                // entries. A stop at the first index leaves an empty array.
                actualSize = i - startIndex;

                Results[actualSize] = currentRowRegisters;

            }

            if (actualSize < Results.Length - 1)
            {
                BaseRegisters[] actuRes = new BaseRegisters[actualSize+1];
                Array.Copy(Results, 0, actuRes, 0, actuRes.Length);
                Results = actuRes;
            }

            SetPercent(1);

            return true;
        }

        private bool GetNexReportRow(int variableIndex)
        {

            // The read pauses for 500 ms before indices 9, 19, 29 and so on.
            if (variableIndex % 10 == 9)
                System.Threading.Thread.Sleep(500);

            if (DataPacked)
            {
                return _manager.UploadPacket(variableIndex);
            }
            else
            {
                // An unpacked row is selected by writing its index to RequestRegister before the
                // upload; if the write fails, no upload is tried.
                RequestRegister.SetValue(variableIndex);
                bool ok = RegisterManager.WriteRegister(RequestRegister);
                if (!ok)
                    return false;

                return _manager.Upload();
            }
        }

        protected string GetHeaderTitle()
        {
            // Returns the title set apart by blank lines, for example "\r\n\r\nHourly
            // report\r\n\r\n".
            return "\r\n\r\n" + Title + " report\r\n\r\n";
        }

        public virtual string GetStringHeader()
        {
            string ret = GetHeaderTitle();

            Register[] headerRegs = RowRegisters.Items;

            // A packed row repeats the same sample layout, so only the first ColumnsPerPacket
            // descriptions are needed as column names.
            if (DataPacked)
            {
                for (int i = 0; i < ColumnsPerPacket; ++i)
                    ret += headerRegs[i].Description + ",";
            }
            else
            {
                foreach (Register headerReg in headerRegs)
                    ret += headerReg.Description + ",";
            }
            ret = ret.Remove(ret.Length - 1, 1);
            return ret;
        }

        public void AppendTextReport(StringBuilder builder)
        {
            builder.Append(GetStringHeader() + "\r\n");

            for (int i = 0; i < Results.Length; ++i)
            {
                AppendRowString(builder, Results[i]);
                // Packed rows already end with a line break from AppendRowString.
                if(!DataPacked)
                    builder.Append("\r\n");
            }

        }

        protected virtual void AppendRowString(StringBuilder builder, BaseRegisters currentRowRegisters)
        {
            if (currentRowRegisters.GetType() != RowRegisters.GetType())
                throw new NotSupportedException();
            
            for (int i = 0; i < currentRowRegisters.Items.Length; ++i)
            {
                // With 3 registers per sample and 6 items, items 2 and 5 end a line, so one packed
                // row prints as two comma-separated lines.
                if (DataPacked && i % ColumnsPerPacket == ColumnsPerPacket-1)
                    builder.Append(currentRowRegisters.Items[i].GetStringValue() + "\r\n");
                else
                    builder.Append(currentRowRegisters.Items[i].GetStringValue() + ",");
            }
            // Removes the trailing comma; a packed row keeps the line break that ends its last
            // sample, since AppendTextReport adds none for it.
            if (!DataPacked)
                builder.Remove(builder.Length - 1, 1);
        }

        /// <summary>
        /// Plot colors are taken in turn, so an eleventh plotted line starts again at Blue.
        /// </summary>
        System.Drawing.Color[] _colorsPlot = new System.Drawing.Color[]
        {
            System.Drawing.Color.Blue,
            System.Drawing.Color.Black,
            System.Drawing.Color.Red,
            System.Drawing.Color.LightSteelBlue,
            System.Drawing.Color.LimeGreen,
            System.Drawing.Color.Orange,
            System.Drawing.Color.Violet,
            System.Drawing.Color.Khaki,
            System.Drawing.Color.Brown,
            System.Drawing.Color.Yellow
        };


        public LineInfo[] GetPlotInfoLines()
        {
            // Stays null until PullReportResults has run; returning here also keeps
            // ActualizeHorizontalInfo from throwing.
            if (Results == null)
                return null;

            System.Collections.ArrayList plotLines = new System.Collections.ArrayList();

            int colorIndex = 0;
            int visibleLines = 0;

            if (DataPacked)
            {
                for (int i = 0; i < ColumnsPerPacket; ++i)
                {
                    Register colReg = RowRegisters.Items[i];
                    // Only the registers of the first sample are checked, because later samples in
                    // the row repeat the same columns.
                    if (PlottableRegisters != null && Array.IndexOf(PlottableRegisters,colReg,0, PlottableRegisters.Length) >= 0)
                    {
                        int temporalColumns = RowRegisters.Items.Length / ColumnsPerPacket;
                        float[] result = new float[Results.Length * temporalColumns];
                        float maMax = float.MinValue, maMin = float.MaxValue;
                        for (int j = i; j < RowRegisters.Items.Length; j += ColumnsPerPacket)
                        {
                            // Points are placed row by row, and within a row by sample. With 3
                            // registers per sample, 6 items and 2 rows, temporalColumns is 2.
                            // Column 0 fills pos 0 and 2 from item 0 of rows 0 and 1, then pos 1
                            // and 3 from item 3.
                            int offset = (j - i) / ColumnsPerPacket;
                            for (int k = 0; k < Results.Length; ++k)
                            {
                                int pos = offset + k * temporalColumns;
                                result[pos] = Results[k].Items[j].GetFloatValue();
                                if (result[pos] > maMax)
                                    maMax = result[pos];
                                if (result[pos] < maMin)
                                    maMin = result[pos];
                            }
                        }

                        
                        // Only the first four plotted lines start visible. If Results is empty,
                        // maMax and maMin stay at float.MinValue and float.MaxValue.
                        LineInfo info = new LineInfo(colReg.Description, result.Length, 0, maMax, maMin,
                            _colorsPlot[(colorIndex++) % _colorsPlot.Length], (++visibleLines <= _initialVisiblePlots));
                        info.Points = result;

                        plotLines.Add(info);
                    }
                }
            }
            else
            {
                Register[] colRegs = RowRegisters.Items;

                for (int i = 0; i < colRegs.Length; ++i)
                {
                    Register colReg = colRegs[i];
                    if (PlottableRegisters != null && Array.IndexOf(PlottableRegisters, colReg, 0, PlottableRegisters.Length) >= 0)
                    {
                        float maMax = float.MinValue, maMin = float.MaxValue;

                        float[] result = new float[Results.Length];
                        for (int j = 0; j < Results.Length; ++j)
                        {
                            result[j] = Results[j].Items[i].GetFloatValue();
                            if (result[j] > maMax)
                                maMax = result[j];
                            if (result[j] < maMin)
                                maMin = result[j];
                        }

                        LineInfo info = new LineInfo(colReg.Description, Results.Length, 0, maMax, maMin,
                            _colorsPlot[(colorIndex++) % _colorsPlot.Length], (++visibleLines <= _initialVisiblePlots));
                        info.Points = result;

                        plotLines.Add(info);
                    }
                }
            }

            // HorMin and HorMax are refreshed here so that they match the Results these lines were
            // built from.
            ActualizeHorizontalInfo();

            return (LineInfo[])plotLines.ToArray(typeof(LineInfo));

        }
    }
}
