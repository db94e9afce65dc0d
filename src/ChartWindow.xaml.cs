/*
 * Plots meter readings from the static CommonCore events as either a rolling line chart or a
 * histogram in myChart. Each reading enters CommonCore_onReadValue, which keeps it in standard
 * units in dataList and passes it to DrawLineChart or DrawColumnChart according to chartType. Both
 * draw paths scale values into one shared unitLevel, rescaling stored line points and histogram
 * data when that level moves, then hand DataModel lists to the chart axes and refresh them. A
 * measure panel change resets this state, and the radio buttons and text boxes switch chart type,
 * mode and manual range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DM65DeskTop.UserDefineControls;

namespace DM65DeskTop
{
    /// <summary>
    /// Interaction logic for ChartWindow.xaml
    /// </summary>
    public partial class ChartWindow : Window
    {
        /// <summary>
        /// Raw readings in standard units, newest last. Each add is followed by a trim once the
        /// count reaches maxDataNum, so at most maxDataNum - 1 (99) are kept; the line chart's
        /// level and the manual histogram are computed from it.
        /// </summary>
        private List<double> dataList = new List<double>();
        private MeasureMode measureMode;
        /// <summary>
        /// Also caps the line chart at this many points; once full, the oldest value is dropped and
        /// the rest move left.
        /// </summary>
        private int maxDataNum = 100;
        private ChartType chartType;
        private string standUnit;
        private string objectName = "DCV";

        /// <summary>
        /// Number of manual histogram columns, set from columnCountCOntrol; as a double, the width
        /// division in ManualDrawColumnChart is done in floating point.
        /// </summary>
        private double columnNum = 5;

        /// <summary>
        /// The level every stored line point and the auto histogram data are expressed in; both are
        /// rescaled whenever it changes.
        /// </summary>
        private UnitLevel unitLevel;
        /// <summary>
        /// In Auto line mode these follow the min and max of the plotted points; in Manual they
        /// hold the typed values and also bound the manual histogram columns, in units of
        /// unitLevel.
        /// </summary>
        private double rangeMaxValue;
        private double rangeMinValue;

        private  List<string> rangeChangeNeedBroadCastList=new List<string>() {"DCV","DCI","ACV","ACI","OHM2W","OHM4W","Cap"};

        private List<DataModel> lineChartDataList=new List<DataModel>();
        private List<DataModel> lineChartTitleLisy=new List<DataModel>();
        
        private List<DataModel> barChartTitleList=new List<DataModel>();
        /// <summary>
        /// Accumulates the Auto histogram across readings; replaced with a fresh instance when the
        /// measure panel changes.
        /// </summary>
        BarChartDataHelp barChartDataHelp=new BarChartDataHelp();
        private List<DataModel> barChartDataList=new List<DataModel>();

        public ChartWindow()
        {
            InitializeComponent();
            InitChart();
            CommonCore.onReadValue+=CommonCore_onReadValue;
            CommonCore.MeasurePanelChanged+=CommonCore_MeasurePanelChanged;
            // The static events would keep a closed window alive and drawing.
            Closed += (sender, e) =>
            {
                CommonCore.onReadValue -= CommonCore_onReadValue;
                CommonCore.MeasurePanelChanged -= CommonCore_MeasurePanelChanged;
            };
        }

        private void ShowTitle()
        {
            string title = string.Format("{0} ({1}{2})",objectName,unitLevel,standUnit);
            titleLabel.Text = title;
        }

        /// <summary>
        /// A new measurement function starts over: buffers, histogram, unit and level are cleared
        /// and the mode goes back to Auto.
        /// </summary>
        private void CommonCore_MeasurePanelChanged(string objectName)
        {
            dataList.Clear();
            lineChartDataList.Clear();
            barChartTitleList.Clear();
            barChartDataHelp = new BarChartDataHelp();
            myChart.Clear();
            standUnit = "";
            this.objectName = objectName;
            unitLevel = UnitLevel.std;
            measureMode = MeasureMode.Auto;
            ShowTitle();
        }

        private void CommonCore_onReadValue(double standardValue, string standardUnit)
        {
            // Drawing runs before ShowTitle so the title shows a level the drawing step may just
            // have changed.
            this.standUnit = standardUnit;
            dataList.Add(standardValue);
            if (dataList.Count >= maxDataNum)
            {
                dataList.RemoveAt(0);
            }
            if(chartType == ChartType.LineChart)
            {
                DrawLineChart(standardValue);
            }else if (chartType == ChartType.ColumnChart)
            {
                DrawColumnChart(standardValue);
            }
            ShowTitle();
        }

        private void DrawLineChart(double standardValue)
        {
            //level 绘制
            double maxValue = dataList.Max();
            // The level is chosen from the largest kept raw reading, so every point is scaled to a
            // level that fits the biggest one in the buffer; newLevel's initial value is replaced
            // by the out argument.
            UnitLevel newLevel = unitLevel;
            ToolServer.ToHumanizedValue(maxValue, out maxValue, out newLevel);

            //逻辑
            double newValue = NumTool.ToCustomValue(standardValue, newLevel);

            //level
            if (unitLevel != newLevel)
            {
                // The stored points and the histogram are in the old level, so they are converted
                // from it before unitLevel is overwritten.
                for (int i = 0; i < lineChartDataList.Count; i++)
                {
                    lineChartDataList[i].Value = NumTool.ToAssignLevelValue(lineChartDataList[i].Value, unitLevel, newLevel);
                }
                barChartDataHelp.ToNewUnitLevel(unitLevel, newLevel);
                unitLevel = newLevel;
            }
            // The new reading is added whether or not the level changed.
            //数据填充
            {
                //添加
                if (lineChartDataList.Count < maxDataNum)
                {
                    // Points are named by index, 0 to maxDataNum - 1; newValue is already in
                    // newLevel, which equals unitLevel by this point.
                    DataModel dataModel=new DataModel();
                    dataModel.Name = lineChartDataList.Count.ToString();
                    dataModel.Value = newValue;
                    lineChartDataList.Add(dataModel);
                }
                //更新
                else
                {
                    // Once full, names stay fixed and values slide one place left: with 100
                    // points, point 0 takes point 1's value, and so on, and point 99 takes the new
                    // reading.
                    for (int i = 0; i < lineChartDataList.Count - 1; i++)
                    {
                        lineChartDataList[i].Value = lineChartDataList[i + 1].Value;
                    }
                    lineChartDataList[lineChartDataList.Count - 1].Value = newValue;
                }
            }


            //range button
            double newMaxValue = rangeMaxValue;
            double newMinValue = rangeMinValue;
            // In Manual mode the typed range is kept as it is; in Auto it follows the plotted
            // points, with 0 to 1 used only for an empty list.
            if (measureMode == MeasureMode.Auto)
            {
                newMaxValue = lineChartDataList.Any()?lineChartDataList.Max(o => o.Value):1;
                newMinValue = lineChartDataList.Any()?lineChartDataList.Min(o => o.Value):0;
            }

            // Y labels are rebuilt only when the range actually moves, not on every reading.
            if (newMaxValue != rangeMaxValue || newMinValue != rangeMinValue)
            {
                rangeMaxValue=newMaxValue;
                rangeMinValue=newMinValue;
                DrawYTitle();
            }
            myChart.AxisX.Datas = lineChartDataList;
            myChart.RefreshXData();
        }

        private void DrawYTitle()
        {
            if (chartType == ChartType.LineChart)
            {
                lineChartTitleLisy.Clear();
                double yTitleCount = 11;
                // Eleven labels split the range into ten steps: min 0 and max 5 give step 0.5 and
                // labels 0.00, 0.50, … 5.00.
                double step = (rangeMaxValue - rangeMinValue) / (yTitleCount-1);
                for (int i = 0; i < yTitleCount; i++)
                {
                    DataModel data=new DataModel();
                    double v = step * i + rangeMinValue;
                    data.Name = v.ToString("0.00");
                    data.Value = v;
                    lineChartTitleLisy.Add(data);
                }
                myChart.AxisY.Titles = lineChartTitleLisy;
                myChart.RefreshYData();
            }else if (chartType == ChartType.ColumnChart)
            {
                barChartTitleList.Clear();
                double yCount = 11;
                // The histogram axis ignores the range and always shows 0% to 100% in ten 10%
                // steps.
                float yRange = 100 / 10f;
                for (int i = 0; i < yCount; i++)
                {
                    DataModel dataModel=new DataModel();
                    double value = yRange * i;
                    dataModel.Name = $"{value}%"; 
                    dataModel.Value = value;
                    barChartTitleList.Add(dataModel);
                }
                myChart.AxisY.Titles = barChartTitleList;
                myChart.RefreshYData();
            }
        }

        private void DrawColumnChart(double standardValue)
        {
            UnitLevel newLevel = unitLevel;
            double scaledValue;
            // The level is chosen from this single reading alone, unlike line mode, which uses the
            // buffer maximum.
            ToolServer.ToHumanizedValue(standardValue, out scaledValue, out newLevel);

            // The first column reading puts up the percentage labels when none exist yet.
            if (barChartTitleList.Count == 0)
            {
                DrawYTitle();
            }

            // In column mode the level is only ever raised. The helper and the kept line points get
            // both the old and the new level before unitLevel is overwritten, as in line mode.
            if (unitLevel < newLevel)
            {
                barChartDataHelp.ToNewUnitLevel(unitLevel, newLevel);
                lineChartDataList.ForEach(o => o.Value = NumTool.ToAssignLevelValue(o.Value, unitLevel, newLevel));
                unitLevel = newLevel;
            }
            else
            {
                // When the level stays, the reading is scaled into the current unitLevel instead
                // of its own humanized level; when it was raised, scaledValue is already in the
                // new unitLevel.
                scaledValue = NumTool.ToCustomValue(standardValue,unitLevel);
            }



            // Auto adds the reading to the running histogram; Manual rebuilds every column from
            // dataList on each reading.
            if (measureMode == MeasureMode.Auto)
            {
                AutoDrawColumnChart(scaledValue);
            }
            else
            {
                ManualDrawColumnChart(scaledValue);
            }
        }

        private  void AutoDrawColumnChart(double newValue)
        {
            
            
            barChartDataHelp.AddData(newValue);
            var newDataModelList = barChartDataHelp.GetDataModelList();
            myChart.AxisX.Datas = newDataModelList;
            myChart.RefreshXData();
        }

        /// <summary>
        /// columnNum equal columns from the Min to the Max field, each showing its share of the
        /// kept readings. A reading on the edge of two columns counts in the lower one.
        /// </summary>
        private void ManualDrawColumnChart(double newValue)
        {
            // Example: range 0 to 10 with columnNum 5 gives width 2 and columns 0–2, 2–4, 4–6,
            // 6–8, 8–10. With columnNum 0 no columns are built and nothing is counted.
            double columnWidth = (rangeMaxValue - rangeMinValue) / columnNum;
            var columns = new List<BarChartData>();
            for (int i = 0; i < columnNum; i++)
            {
                columns.Add(new BarChartData() { minRange = rangeMinValue + columnWidth * i, maxRange = rangeMinValue + columnWidth * (i + 1) });
            }
            // Raw readings are scaled into unitLevel so they compare with a range typed in that
            // level; a reading outside every column is counted in none.
            foreach (var value in dataList.Select(o => NumTool.ToCustomValue(o, unitLevel)))
            {
                var column = columns.FirstOrDefault(o => o.ContainsThisValue(value));
                if (column != null)
                {
                    column.count++;
                }
            }
            myChart.AxisX.Datas = columns.Select(o => o.ToDataModel(dataList.Count)).ToList();
            myChart.RefreshXData();
        }

        private void InitChart()
        {
            myChart.Clear();
            chartType = ChartType.LineChart;
            measureMode = MeasureMode.Auto;
        }

        #region 测试代码

        /// <summary>
        /// Auto hides the manual range panel; the early return makes repeated checks do nothing.
        /// </summary>
        private void MeasureType_Auto_Checked(object sender, RoutedEventArgs e)
        {
            if(measureMode == MeasureMode.Auto)
                return;

            measureMode = MeasureMode.Auto;
            chartRangePar.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Entering Manual prefills the boxes with the current range, so manual starts from the
        /// last auto-computed bounds; the column count box shows only in column mode.
        /// </summary>
        private void MeasureType_Manual_Checked(object sender, RoutedEventArgs e)
        {
            if(measureMode == MeasureMode.Manual)
                return;
            measureMode = MeasureMode.Manual;
            chartRangePar.Visibility = Visibility.Visible;
            maxManualControl.Text= rangeMaxValue.ToString();
            minManualControl.Text=rangeMinValue.ToString();
            if (chartType == ChartType.LineChart)
            {
                columnChartPar.Visibility = Visibility.Hidden;
            }
            else
            {
                columnChartPar.Visibility = Visibility.Visible;
                columnCountCOntrol.Text = columnNum.ToString();
            }
        }

        private void Chart_line_Checked(object sender, RoutedEventArgs e)
        {
            if(chartType == ChartType.LineChart)
                return;
            chartType = ChartType.LineChart;
            myChart.chartType = ChartType.LineChart;
            // Changing chart type always returns to Auto mode; that handler does not read its null
            // arguments.
            MeasureType_Auto_Checked(null,null);
            // Switching back to lines replaces the percentage scale with the value labels.
            DrawYTitle();
        }

        private void Chart_colunm_Checked(object sender, RoutedEventArgs e)
        {
            if(chartType == ChartType.ColumnChart)
                return;
            chartType = ChartType.ColumnChart;
            myChart.chartType = ChartType.ColumnChart;
            MeasureType_Auto_Checked(null, null);
            DrawYTitle();
        }

        /// <summary>
        /// Unlike the range boxes, this applies on every key press without waiting for Return, and
        /// the count is used at the next manual column draw; text that is not a whole number is
        /// replaced by the current count.
        /// </summary>
        private void ColumnCountCOntrol_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            string col = columnCountCOntrol.Text.Trim();
            if (ToolServer.IsNullorEmpty(col))
                return;
            int countCol;
            if (!int.TryParse(col, out countCol))
            {
                columnCountCOntrol.Text = columnNum.ToString();
                return;
            }
            columnNum = countCol;
        }

        private void MinManualControl_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Return applies the value; empty text is ignored and unparsable text is reset to
            // the current minimum.
            if (e.Key != System.Windows.Input.Key.Return)
                return;
            string text = minManualControl.Text.Trim();

            if (ToolServer.IsNullorEmpty(text))
                return;
            double minValue;
            if (!double.TryParse(text, out minValue))
            {
                minManualControl.Text = rangeMinValue.ToString();
                return;
            }

            rangeMinValue = minValue;
            // The y labels are redrawn at once; the plotted points change only with the next
            // reading.
            DrawYTitle();
        }

        private void MaxManualControl_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Same rules as the minimum box: Return only, empty text ignored, unparsable text
            // reset to the current maximum.
            if (e.Key != System.Windows.Input.Key.Return)
                return;
            string text = maxManualControl.Text.Trim();

            if (ToolServer.IsNullorEmpty(text))
                return;
            double maxValue;
            if (!double.TryParse(text, out maxValue))
            {
                maxManualControl.Text = rangeMaxValue.ToString();
                return;
            }

            rangeMaxValue = maxValue;
            DrawYTitle();
        }

        #endregion
    }
}
