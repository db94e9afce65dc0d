/*
 * Keeps a log of the latest readings, newest at the top with a millisecond timestamp, and a
 * running summary of minimum, maximum, span, mean and sample standard deviation. Each reading from
 * CommonCore.onReadValue is logged by AddItem and folded into the statistics by StatisticsDatas,
 * which writes formatted results into the bound StatisticsData. The summary covers every reading
 * since the last Clear, not just the logged ones. Clear replaces contentData, so each caller sets
 * DataContext again afterwards. Both a panel change and the clear button reset the log and the
 * statistics.
 */
namespace DM65DeskTop
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    /// <summary>
    /// GridTabelPanel.xaml 的交互逻辑
    /// </summary>
    public partial class GridTabelPanel : Window
    {
        /// <summary>
        /// Holds the latest maxCount readings, oldest first.
        /// </summary>
        private List<double> dataList = new List<double>();


        private double maxValue = 0;

        private double minValue = 0;

        private double avgValue = 0;

        private double spanValue = 0;

        /// <summary>
        /// Sample standard deviation; it stays 0 until a second reading arrives.
        /// </summary>
        private double stdDevValue = 0;

        /// <summary>
        /// Sum of squared deviations from the running mean, for the sample standard deviation.
        /// </summary>
        private double sumSquaredDeviation = 0;

        /// <summary>
        /// Number of readings folded into the statistics since the last Clear; 0 makes the next
        /// reading reseed every statistic.
        /// </summary>
        private long samples = 0;

        /// <summary>
        /// Bound as DataContext; its Min, Max, Span, Avg, StdDev and Samples properties receive the
        /// formatted results.
        /// </summary>
        private StatisticsData contentData = new StatisticsData();

        /// <summary>
        /// The same limit caps both the stored readings and the rows in the list box.
        /// </summary>
        private int maxCount = 50;

        public GridTabelPanel()
        {
            InitializeComponent();

            this.DataContext = contentData;

            CommonCore.onReadValue += CommonCore_onReadValue;

            CommonCore.MeasurePanelChanged += CommonCore_MeasurePanelChanged;
            // The static events would keep a closed window alive and counting.
            Closed += (sender, e) =>
            {
                CommonCore.onReadValue -= CommonCore_onReadValue;
                CommonCore.MeasurePanelChanged -= CommonCore_MeasurePanelChanged;
            };
        }

        private void CommonCore_MeasurePanelChanged(string objStr)
        {
            Clear();
            this.dataList = new List<double>();
            // Clear created a new contentData, so the binding must point to it.
            this.DataContext = contentData;
        }

        private void CommonCore_onReadValue(double valueNum, string standUnit)
        {
            dataList.Add(valueNum);

            if (dataList.Count() > maxCount)
                dataList.RemoveAt(0);

            //流程 1. 量程转换，
            //2. 结果刷新
            string currentData = ToolServer.ToHumanizedValue(valueNum, standUnit);
            AddItem(currentData);

            //datas statistics
            StatisticsDatas(valueNum, standUnit);
        }

        private void StatisticsDatas(double valueNum, string standUnit)
        {
            if (samples > 0)
            {
                maxValue = maxValue > valueNum ? maxValue : valueNum;

                minValue = minValue < valueNum ? minValue : valueNum;

                double oldAvgValue = avgValue;
                // Incremental mean: with samples readings already averaged, the new reading
                // carries weight 1/(samples+1).
                avgValue = avgValue + (valueNum - avgValue) / (samples + 1);

                // Welford's update; samples + 1 readings give samples degrees of freedom.
                sumSquaredDeviation += (valueNum - oldAvgValue) * (valueNum - avgValue);
                // Example: readings 2 then 4 give a mean of 3 and a sum of (4-2)*(4-3) = 2, so the
                // deviation is sqrt(2/1), about 1.41.
                stdDevValue = Math.Sqrt(sumSquaredDeviation / samples);

                spanValue = maxValue - minValue;

            }
            else
            {
                // The first reading after a reset seeds every value, so figures left from before
                // Clear do not carry over.
                maxValue = valueNum;

                minValue = valueNum;

                avgValue = valueNum;

                spanValue = 0;

                stdDevValue = 0;

                sumSquaredDeviation = 0;
            }
            samples++;
            //display
            contentData.Min = ToolServer.ToHumanizedValue(minValue, standUnit);
            contentData.Max = ToolServer.ToHumanizedValue(maxValue, standUnit);
            contentData.Span = ToolServer.ToHumanizedValue(spanValue, standUnit);
            contentData.Avg = ToolServer.ToHumanizedValue(avgValue, standUnit);
            contentData.StdDev = ToolServer.ToHumanizedValue(stdDevValue, standUnit);
            contentData.Samples = samples;
        }

        private void AddItem(string str)
        {
            ListBoxItem item = new ListBoxItem();

            // Each row shows the local time with milliseconds, then the formatted value.
            item.Content = string.Format("{0}   {1}", DateTime.Now.ToString("HH:mm:ss fff"), str);
            //add item
            this.listBox.Items.Insert(0, item);
            //limit number
            if (this.listBox.Items.Count > maxCount)
            {
                // Rows are inserted at the top, so the last row is the oldest and is the one
                // removed.
                this.listBox.Items.RemoveAt(this.listBox.Items.Count - 1);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Clear();
            // Clear replaces contentData, so the labels are bound to the new instance.
            this.DataContext = contentData;
        }

        private void Clear()
        {
            this.listBox.Items.Clear();
            this.dataList.Clear();
            this.contentData = new StatisticsData();
            // Resetting samples is enough, because the next reading reseeds min, max, mean and
            // deviation.
            this.samples = 0;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Adds the list panel's current rendered height to the list as a row.
            string para = string.Format("{0}", this.listPanel.ActualHeight);
            AddItem(para);
        }
    }
}
