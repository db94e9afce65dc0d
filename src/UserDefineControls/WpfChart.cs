/*
 * Draws a chart on a black, clipped canvas. RefreshYData puts one label for each AxisY title at
 * the height ToY gives its value. RefreshXData draws AxisX.Datas either as one polyline or as
 * gradient columns with name labels underneath. Because ToY scales every value between the lowest
 * and highest Y title, the titles must be set before X data is drawn; without them the scale falls
 * back to 0 to 1. Both refreshes use ActualWidth and ActualHeight, which are 0 before layout, and
 * that would put the elements at negative positions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace DM65DeskTop.UserDefineControls
{
    /// <summary>
    /// ChartWindow's chart: y-axis labels from AxisY.Titles, and AxisX.Datas drawn on their scale
    /// as a line or as columns.
    /// </summary>
    public class WpfChart : Canvas
    {
        public class ChartAxis
        {
            public List<DataModel> Datas = new List<DataModel>();
            public List<DataModel> Titles = new List<DataModel>();
        }

        /// <summary>
        /// The plot starts 60 to the right of the Y labels and ends 20 above the bottom edge, which
        /// leaves room for the column names.
        /// </summary>
        private const double LeftMargin = 60;
        private const double BottomMargin = 20;

        public ChartAxis AxisX = new ChartAxis();
        public ChartAxis AxisY = new ChartAxis();
        public ChartType chartType;

        /// <summary>
        /// Each list remembers what one refresh added, so the next refresh of that axis removes
        /// only its own elements.
        /// </summary>
        private List<UIElement> xElements = new List<UIElement>();
        private List<UIElement> yElements = new List<UIElement>();

        public WpfChart()
        {
            Background = Brushes.Black;
            ClipToBounds = true;
        }

        /// <summary>
        /// The data and title lists are replaced with new lists, not emptied, so a list a caller
        /// still holds keeps its items. AxisX.Titles and AxisY.Datas are left unchanged, and
        /// Children.Clear also removes anything added from outside this class.
        /// </summary>
        public void Clear()
        {
            AxisX.Datas = new List<DataModel>();
            AxisY.Titles = new List<DataModel>();
            xElements.Clear();
            yElements.Clear();
            Children.Clear();
        }

        public void RefreshYData()
        {
            RemoveAll(yElements);
            foreach (var title in AxisY.Titles)
            {
                var label = new TextBlock() { Text = title.Name, Foreground = Brushes.White };
                SetLeft(label, 2);
                // Moving the label up 8 puts the middle of the text roughly on the value's height.
                SetTop(label, ToY(title.Value) - 8);
                Add(yElements, label);
            }
        }

        public void RefreshXData()
        {
            RemoveAll(xElements);
            var datas = AxisX.Datas;
            double plotWidth = ActualWidth - LeftMargin;
            if (chartType == ChartType.LineChart)
            {
                var line = new Polyline() { Stroke = Brushes.LimeGreen, StrokeThickness = 1 };
                // Points are spread evenly by index, so the first sits at LeftMargin and the last
                // at the right edge. A single point gets a step of 0.
                double step = datas.Count > 1 ? plotWidth / (datas.Count - 1) : 0;
                for (int i = 0; i < datas.Count; i++)
                {
                    line.Points.Add(new Point(LeftMargin + step * i, ToY(datas[i].Value)));
                }
                Add(xElements, line);
                return;
            }
            // Each reading gets an equal slot, and its column fills the middle 80 percent of it.
            // For example, a canvas 340 wide with 4 readings gives a plot 280 wide and slots of
            // 70, so the third column starts at 60 + 140 + 7 = 207 and is 56 wide.
            double slot = datas.Count > 0 ? plotWidth / datas.Count : 0;
            // Columns grow from the height of value 0. A negative value therefore hangs below that
            // line, and Min and Abs keep the rectangle's top and height valid.
            double bottom = ToY(0);
            for (int i = 0; i < datas.Count; i++)
            {
                double top = ToY(datas[i].Value);
                var column = new Rectangle()
                {
                    Width = slot * 0.8,
                    Height = System.Math.Abs(bottom - top),
                    Fill = new LinearGradientBrush(datas[i].FillBrush, datas[i].FillEndBrush, 90),
                };
                SetLeft(column, LeftMargin + slot * i + slot * 0.1);
                SetTop(column, System.Math.Min(top, bottom));
                Add(xElements, column);

                var name = new TextBlock() { Text = datas[i].Name, Foreground = Brushes.White, FontSize = 9 };
                SetLeft(name, LeftMargin + slot * i);
                // Names go into the 20-pixel strip under the plot.
                SetTop(name, ActualHeight - BottomMargin + 2);
                Add(xElements, name);
            }
        }

        /// <summary>
        /// The canvas height of a value between the lowest and the highest title; equal titles
        /// count as a span of 1.
        /// </summary>
        private double ToY(double value)
        {
            double min = AxisY.Titles.Any() ? AxisY.Titles.Min(o => o.Value) : 0;
            double max = AxisY.Titles.Any() ? AxisY.Titles.Max(o => o.Value) : 1;
            double span = max > min ? max - min : 1;
            double plotHeight = ActualHeight - BottomMargin - 10;
            // For example, with titles from 0 to 10 and an ActualHeight of 230, plotHeight is 200.
            // Value 5 gives 10 + 200 − 100 = 110, value 10 gives 10 and value 0 gives 210. Values
            // outside the titles land above or below the plot.
            return 10 + plotHeight - (value - min) / span * plotHeight;
        }

        private void Add(List<UIElement> elements, UIElement element)
        {
            elements.Add(element);
            Children.Add(element);
        }

        private void RemoveAll(List<UIElement> elements)
        {
            elements.ForEach(o => Children.Remove(o));
            elements.Clear();
        }
    }
}
