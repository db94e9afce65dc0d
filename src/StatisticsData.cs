/*
 * Keeps the minimum, maximum, average, span and standard deviation as display strings, plus a
 * sample count, and raises PropertyChanged with the property's name after each setter stores its
 * value.
 */
using System.ComponentModel;

namespace DM65DeskTop
{
    public class StatisticsData : INotifyPropertyChanged
    {
        /// <summary>
        /// Min, Max, Avg and Span all start at this shared text, while StdDev starts null and
        /// Samples starts at zero.
        /// </summary>
        private static string defaultValue = "000.0000";
        private string min = defaultValue;
        private string max = defaultValue;
        private string avg = defaultValue;
        private string span = defaultValue;
        private string stdDev;
        private long samples;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When no handler is attached, Invoke is skipped and a setter only stores its value.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public string Min
        {
            get { return min; }
            // The event fires on every set, even when the new value equals the old one.
            set { min = value; OnPropertyChanged(nameof(Min)); }
        }
        public string Max
        {
            get { return max; }
            set { max = value; OnPropertyChanged(nameof(Max)); }
        }
        public string Avg
        {
            get { return avg; }
            set { avg = value; OnPropertyChanged(nameof(Avg)); }
        }
        public string Span
        {
            get { return span; }
            set { span = value; OnPropertyChanged(nameof(Span)); }
        }

        public string StdDev
        {
            get { return stdDev; }
            set
            {
                stdDev = value;
                OnPropertyChanged(nameof(StdDev));
            }
        }

        public long Samples
        {
            get { return samples; }
            set
            {
                samples = value;
                OnPropertyChanged(nameof(Samples));
            }
        }
    }
}
