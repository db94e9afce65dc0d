/*
 * Plots the live readings from CommonCore as a polyline trend chart, with eleven value labels and
 * eleven sample-count labels, in either an auto-scaled or a manual range mode. Each reading from
 * onReadValue is added to a bounded list, and AutoShowPoint or ManualShowPoint recomputes the
 * whole line, rewriting the labels, points and title. Manual mode takes its span from the active
 * panel's range text, which MeasureRangeChanged parses into manual_maxRange and manual_unitLevel.
 * Several panels replace that span with fixed or data-driven ranges. A panel change clears the
 * data and re-reads the range before the next reading arrives.
 */
namespace DM65DeskTop
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Media.Media3D;

    /// <summary>
    /// ChartPanel.xaml 的交互逻辑
    /// </summary>
    public partial class ChartPanel : Window
    {
        /// <summary>
        /// Unit string of the latest reading; DrawTitle shows it in brackets after the unit level.
        /// </summary>
        private string standUnit;
       
        /// <summary>
        /// Unit level that ToolServer.ToHumanizedValue picks from the largest reading in auto mode;
        /// the title uses it only while measureMode is Auto.
        /// </summary>
        private UnitLevel autoUnitLevel;
       
        /// <summary>
        /// Decides whether AutoShowPoint or ManualShowPoint redraws the chart; only the two mode
        /// buttons set it.
        /// </summary>
        private MeasureMode measureMode;
       
        /// <summary>
        /// Readings in standard units, oldest first; the index of each reading becomes its X
        /// position.
        /// </summary>
        private List<double> dataList = new List<double>();

        /// <summary>
        /// Value labels; the label at index 0 gets the range minimum and the one at index 10 gets
        /// the maximum.
        /// </summary>
        private List<Label> yLabelList = new List<Label>();

        /// <summary>
        /// Sample-count labels along the horizontal axis; the label at index i shows i times PerX.
        /// </summary>
        private List<Label> xLabelList = new List<Label>();

        /// <summary>
        /// When an added reading brings the count to this value, the oldest reading is dropped, so
        /// at most 499 readings are plotted.
        /// </summary>
        private int maxDataNum = 500;

        //上一个测试窗格
        string objectName = "DCV";
        //手动状态下，量程值
        double manual_maxRange = 0;
        //手动状态下，量程单位
        UnitLevel manual_unitLevel = UnitLevel.std;
        /// <summary>
        /// Panels whose range text sets the manual range; range events and GetCurrentRangeValue do
        /// nothing for any other panel.
        /// </summary>
        List<string> rangeChangeNeedBroadCastList = new List<string>() { "DCV", "DCI", "ACV", "ACI", "OHM2W", "OHM4W", "Cap" };
        /// <summary>
        /// X division size last written to the x labels; the labels are rewritten only when a
        /// redraw computes a different size. It starts at 10, the size used for fewer than 100
        /// readings.
        /// </summary>
        private double PerX = 10;
        public ChartPanel()
        {
            InitializeComponent();

            // Order matters, because a label's position in its list is the multiplier i used when
            // its text is written.
            yLabelList.Add(y_0);
            yLabelList.Add(y_1);
            yLabelList.Add(y_2);
            yLabelList.Add(y_3);
            yLabelList.Add(y_4);
            yLabelList.Add(y_5);
            yLabelList.Add(y_6);
            yLabelList.Add(y_7);
            yLabelList.Add(y_8);
            yLabelList.Add(y_9);
            yLabelList.Add(y_10);

            xLabelList.Add(x_0);
            xLabelList.Add(x_1);
            xLabelList.Add(x_2);
            xLabelList.Add(x_3);
            xLabelList.Add(x_4);
            xLabelList.Add(x_5);
            xLabelList.Add(x_6);
            xLabelList.Add(x_7);
            xLabelList.Add(x_8);
            xLabelList.Add(x_9);
            xLabelList.Add(x_10);

            // These three static events drive every update: new readings, panel switches and range
            // changes.
            CommonCore.onReadValue += CommonCore_onReadValue;

            CommonCore.MeasurePanelChanged += CommonCore_MeasurePanelChanged;

            CommonCore.MeasureRangeChanged += CommonCore_MeasureRangeChanged;
        }

        private void CommonCore_MeasureRangeChanged(string rangeValue)
        {
            // Range changes are ignored for panels outside the list, such as Freq or Temp, whose
            // spans ManualShowPoint chooses itself.
            if (!rangeChangeNeedBroadCastList.Contains(objectName))
                return;

            MeasureRangeChanged(rangeValue);
        }

        private void MeasureRangeChanged(string rangeValue)
        {
            // Each character here must also name a UnitLevel member, because Enum.Parse turns it
            // into that level.
            List<char> unitSignList = new List<char>() {'M','K', 'm', 'u', 'n' };
            if (ToolServer.IsNullorEmpty(rangeValue))
                return;

            List<char> numList = new List<char>();

            // Digits are collected up to the first other character, which sets the unit level and
            // stops the scan; "200m" gives 200 with level m. If the text is all digits, the loop
            // ends without touching manual_unitLevel, so the previous level stays.
            for (int i = 0; i < rangeValue.Length; i++)
            {
                char character = rangeValue[i];

                if (character >= '0' && character <= '9')
                {
                    numList.Add(character);
                }
                else
                {
                    if (unitSignList.Contains(character))
                    {
                        manual_unitLevel = (UnitLevel)Enum.Parse(typeof(UnitLevel), character.ToString());
                        break;
                    }
                    else
                    {
                        manual_unitLevel = UnitLevel.std;
                        break;
                    }
                }
            }

            // Becomes the half-height of the symmetric manual span, so 200 gives a chart from -200
            // to 200.
            manual_maxRange = ToolServer.ToFloat(string.Join("", numList));

            // In auto mode only the range is stored; it is used the next time ManualShowPoint
            // runs.
            if (measureMode == MeasureMode.Manual && dataList.Any())
            {
                ManualShowPoint();
            }
        }

        private void CommonCore_MeasurePanelChanged(string objstr)
        {
            // Earlier readings belong to another function and unit, so the line starts empty.
            dataList.Clear();

            polyLine.Points.Clear();

            standUnit = "";

            objectName = objstr;


            // The levels and range are reset before GetCurrentRangeValue, so a panel outside the
            // broadcast list starts with zero range and level std.
            autoUnitLevel = UnitLevel.std;
            manual_unitLevel = UnitLevel.std;
            manual_maxRange = 0;

            //如果改变了切换面板，需要重新获取最大量程值.
            GetCurrentRangeValue();

            // Only the title and labels are reset here; points come back with the next reading.
            DrawTitle();
            ClearYLabelList();
        }

        private void CommonCore_onReadValue(double standardValue, string standardUnit)
        {
            standUnit = standardUnit;

            dataList.Add(standardValue);

            // Trimming after the add keeps the count below maxDataNum.
            if (dataList.Count >= maxDataNum)
                dataList.RemoveAt(0);
            // Every reading redraws the whole line, because the scale and the x divisions can
            // change with it.
            if (measureMode == MeasureMode.Auto)
            {
                AutoShowPoint();
            }
            else
            {
                ManualShowPoint();
            }
        }


        /// <summary>
        /// 手动模式;
        /// </summary>
        private void ManualShowPoint()
        {
            // The default span is symmetric about zero, from -manual_maxRange to +manual_maxRange,
            // in ten divisions; a range of 200 gives divisions of 40. The branches below replace
            // it for functions with other spans.
            double maxRange = manual_maxRange;
            double minRange = manual_maxRange * -1;
            double diviRange = maxRange * 2 / 10;

            //测量数据为比值，比值显示单位为常规单位
            if(objectName == "DCVRatio")
            {
                // Ratio uses the decade above the largest magnitude: a peak of 3.7 gives 10, and
                // 0.045 gives 0.1. Below 1e-9 the previous range stays, or 1e-8 when there is none
                // yet. manual_maxRange is overwritten and keeps this value until the next reset.
                double left = Math.Abs(dataList.Max());
                double right = Math.Abs(dataList.Min());
                double middle = left > right ? left : right;

                for (int dataLevel = 5; dataLevel >= -9; dataLevel--)
                {
                    if (middle >= Math.Pow(10, dataLevel))
                    {
                        manual_maxRange = Math.Pow(10, dataLevel + 1);
                        break;
                    }
                }
                if (manual_maxRange == 0) manual_maxRange = 1e-8;

                maxRange = manual_maxRange;
                minRange = -manual_maxRange;
                diviRange = maxRange * 2 / 10;
            }

            else if (objectName == "Freq")
            {
                // Frequency runs from 0 to the decade above the max, so 2500 gives 10000; a max
                // below 1 keeps the previous range, or takes 10 when there is none yet.
                double max = dataList.Max();
                for (int i = 6; i >= 0; i--)
                {
                    if (max >= Math.Pow(10, i))
                    {
                        manual_maxRange = Math.Pow(10, i + 1);
                        break;
                    }
                }
                if (manual_maxRange == 0) manual_maxRange = 10;

                maxRange = manual_maxRange;
                minRange = 0;
                diviRange = maxRange / 10;
            }

            else if (objectName == "Period")
            {
                // Same decade rule as frequency, reaching down to 1e-9; with no range yet it takes
                // 1e-8.
                double max = dataList.Max();
                for (int i = 5; i >= -9; i--)
                {
                    if (max >= Math.Pow(10, i))
                    {
                        manual_maxRange = Math.Pow(10, i + 1);
                        break;
                    }
                }
                if (manual_maxRange == 0) manual_maxRange = 1e-8;
                maxRange = manual_maxRange;
                minRange = 0;
                diviRange = maxRange / 10;
            }

            //电阻测量值先用通用标签 
            else if (objectName == "OHM2W" || objectName == "OHM4W")
            { 
                  // Resistance keeps manual_maxRange from the range text but starts at zero, so
                  // 2000 gives ten steps of 200.
                  maxRange = manual_maxRange;
                  minRange = 0;
                  diviRange = maxRange / 10;
            }

            //通断
            else if (objectName == "Cont")
            {
                // Continuity uses 10 when every reading is at most 10, and 1200 otherwise.
                if (dataList.Max() > 10)
                {
                    manual_maxRange = 1200;
                }
                else
                {
                    manual_maxRange = 10;
                }

                maxRange = manual_maxRange;
                minRange = 0;
                diviRange = maxRange / 10;

            }
            else if (objectName == "Diode")
            {
                // Diode and temperature use fixed spans: 0 to 12 in steps of 1.2, and -100 to 100
                // in steps of 20.
                manual_maxRange = 12;
                maxRange = manual_maxRange;
                minRange = 0;
                diviRange = maxRange / 10;
            }
            else if (objectName == "Temp")
            {
                //℃
                manual_maxRange = 100;
                maxRange = manual_maxRange;
                minRange = -100;
                diviRange = 200 / 10;
            }



            // The x axis reaches the next whole hundred of readings: 250 readings give 3, so each
            // of the ten divisions is 30 and the axis ends at 300.
            double hundredsStarted = (int)(dataList.Count / 100.0) + 1;

            double averageValue_X = hundredsStarted * 100 / 10;
            for (int i = 0; i < yLabelList.Count; i++)
            {
                // Freq and OHM labels go through ToPositiveHumanizedValue with true and Period
                // labels with false; every other panel prints the plain number with one decimal.
                if (objectName == "Freq")
                {
                    yLabelList[i].Content = ToolServer.ToPositiveHumanizedValue(minRange + diviRange * i, true);
                }
                else if (objectName.Contains("Period"))
                {
                    yLabelList[i].Content = ToolServer.ToPositiveHumanizedValue(minRange + diviRange * i, false);
                }
                else if (objectName.Contains("OHM"))
                {
                    yLabelList[i].Content = ToolServer.ToPositiveHumanizedValue(minRange + diviRange * i, true);
                }
                else
                {
                    yLabelList[i].Content = ((minRange + diviRange * i).ToString("0.0"));
                }
            }


            if (PerX != averageValue_X)
            {
                PerX = averageValue_X;
                for (int i = 0; i < xLabelList.Count; i++)
                {
                    xLabelList[i].Content = (averageValue_X * i);
                }
            }

           
            // Readings are scaled into manual_unitLevel so they share the units of
            // manual_maxRange, which came from the same range text.
            var currentData = dataList.Select(o => NumTool.ToCustomValue(o, manual_unitLevel)).ToList();

            //根据值计算坐标.
            List<Point> pointList = new List<Point>();

            // Each division is 88 wide and 26 high, so the plot is 880 by 260, with Y growing
            // downward.
            double avilibleWidth = 88.0;
            double avilibleHeight = 26.0;


            // Example: a range of 10 gives minRange -10, diviRange 2 and y_space 13, so a reading
            // of 4 lands at 260 - 14 * 13 = 78.
            double x_space = avilibleWidth / averageValue_X;
            double y_space = avilibleHeight / diviRange;

            //坐标设置时，设置为向下正向坐标。0-260
            for (int i = 0; i < currentData.Count; i++)
            {
                Point point = new Point();
                point.X = x_space * i;
                point.Y = 260 - (currentData[i] - minRange) * y_space;
                
                // Readings below the span sit on the bottom edge, and readings above it are pinned
                // at -10, just over the top.
                if(point.Y > 260)
                {
                    point.Y = 260;
                }
                
                if (point.Y < 0)
                {
                    point.Y = -10;
                }
               
                pointList.Add(point);
            }

            // A new PointCollection replaces the old one in a single assignment instead of editing
            // points one at a time.
            polyLine.Points = new PointCollection(pointList);

            // The title is redrawn after the points because Ratio can change manual_maxRange and
            // the unit may differ from the last reading.
            this.DrawTitle();
        }

        private void ClearYLabelList()
        {
            for (int i = 0; i < yLabelList.Count; i++)
            {
                // With no data to scale, the labels show plain steps from 0.0 to 10.0.
                yLabelList[i].Content = (i.ToString("0.0"));
            }
        }

        private void AutoShowPoint()
        {
            double maxValue = dataList.Max();
            double minValue = dataList.Min();

            // The maximum picks the unit level and is rescaled into it; the minimum is then scaled
            // into the same level so both bounds share units.
            ToolServer.ToHumanizedValue(maxValue, out maxValue, out autoUnitLevel);
            minValue = NumTool.ToCustomValue(minValue, autoUnitLevel);

            //处理偶现的显示值相同问题;
            if (Math.Abs(maxValue) < 1)
            {
                // A scaled maximum under 1 in magnitude falls back to a fixed span from -1 to 1.
                maxValue = 1;
                minValue = -1;
            }
            else if (maxValue == minValue)
            {
                // Equal readings, such as the first one, get a span of 1 on either side.
                maxValue += 1;
                minValue -= 1;
            }

            // Ten equal steps between the bounds, so bounds of 2 and 12 give labels from 2.00 up
            // to 12.00 in steps of 1.
            double unitValue = (maxValue - minValue) / 10;

            double hundredsStarted = (int)(dataList.Count / 100.0) + 1;

            double averageValue_X = hundredsStarted * 100 / 10;
            for (int i = 0; i < yLabelList.Count; i++)
            {
                yLabelList[i].Content = (minValue + unitValue * i).ToString("0.00");
            }

            if (PerX != averageValue_X)
            {
                PerX = averageValue_X;
                for (int i = 0; i < xLabelList.Count; i++)
                {
                    xLabelList[i].Content = (averageValue_X * i);
                }
            }

            //根据值计算坐标.
            List<Point> pointList = new List<Point>();
            double avilibleWidth = 88.0;
            double avilibleHeight = 26.0;


            // Same value as unitValue; 26 pixels per division divided by it gives pixels per unit.
            double diviNum = (maxValue - minValue) / 10;
            double x_space = avilibleWidth / averageValue_X;
            double y_space = avilibleHeight / diviNum;

            // Readings are scaled to autoUnitLevel so they share units with minValue and maxValue.
            var currentData = dataList.Select(o => NumTool.ToCustomValue(o, autoUnitLevel)).ToList();
            //坐标设置时，设置为向下正向坐标。0-260
            for (int i = 0; i < currentData.Count; i++)
            {
                Point point = new Point();
                point.X = x_space * i;
                point.Y = 260 - (currentData[i] - minValue) * y_space;
                pointList.Add(point);
            }

            polyLine.Points = new PointCollection(pointList);

            this.DrawTitle();
        }

        private void DrawTitle()
        {
            string title = "测量值趋势图";
            // The title follows the unit level of whichever mode is active.
            var currentUnitLevel = this.measureMode == MeasureMode.Auto ? autoUnitLevel : manual_unitLevel;

            if (currentUnitLevel == UnitLevel.std)
            {
                // With level std the prefix is left out; with level m and unit V the bracket reads
                // "mV".
                title = string.Format("{0}测量值趋势图({1})", this.objectName, this.standUnit);
            }
            else
            {
                title = string.Format("{0}测量值趋势图({1}{2})", this.objectName, currentUnitLevel.ToString(), this.standUnit);
            }
            chartTitle.Content = title;
        }

        private void Auto_Click(object sender, RoutedEventArgs e)
        {
            // The inactive button's text is dimmed to RGB 176, 160, 160 and the active one's text
            // turns white.
            this.measureMode = MeasureMode.Auto;
            manual.Foreground = new SolidColorBrush(Color.FromRgb(176, 160, 160));
            auto.Foreground = new SolidColorBrush(Colors.White);
            // With no readings there is nothing to scale, so the value labels are reset instead.
            if (dataList.Any())
            {
                AutoShowPoint();
            }
            else
            {
                ClearYLabelList();
            }
        }

        private void Manual_Click(object sender, RoutedEventArgs e)
        {
            //clear
            manual_unitLevel = UnitLevel.std;
            // Cleared first so that a panel outside the broadcast list ends with a zero range, not
            // a range left from earlier.
            manual_maxRange = 0;
            //获取
            GetCurrentRangeValue();
            //update isShow
            this.measureMode = MeasureMode.Manual;
            auto.Foreground = new SolidColorBrush(Color.FromRgb(176, 160, 160));
            manual.Foreground = new SolidColorBrush(Colors.White);

            if (dataList.Any())
            {
                ManualShowPoint();
            }
            else
            {
                ClearYLabelList();
            }
        }

        private void GetCurrentRangeValue()
        {
            if (!rangeChangeNeedBroadCastList.Contains(objectName))
                return;

            // The range text of the main window's current panel is split on spaces; only text with
            // exactly two parts is used, and the second part, the value with its unit prefix, is
            // parsed.
            var rangeText= MainWindow.curreneMeasurePanelData.showPanelData.RangeValue;

            var rangeParts =rangeText.Split(new char[] { ' '});

            if (rangeParts.Count() == 2)
            {
                MeasureRangeChanged(rangeParts[1]);
            }
        }
    }
}
