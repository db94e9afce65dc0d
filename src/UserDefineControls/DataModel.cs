using System.Windows.Media;

namespace DM65DeskTop.UserDefineControls
{
    /// <summary>
    /// One point, column or axis label of WpfChart.
    /// </summary>
    public class DataModel
    {
        public string Name { get; set; }

        public double Value { get; set; }

        public Color FillBrush { get; set; }

        public Color FillEndBrush { get; set; }
    }
}
