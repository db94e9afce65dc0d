/*
 * Holds what the meter screen shows for one function as bindable properties: the title, the three
 * unit strings, the reading text, the range text and two indicator visibilities. Each setter
 * stores its value and then raises PropertyChanged with its own name. The item classes fill only
 * TitleName, BaseUnit, StandUnit, UnitStr and MeasureStr. RangeValue stays null until something
 * else sets it.
 */
using System.ComponentModel;
using System.Windows;

namespace DM65DeskTop
{
    /// <summary>
    /// What the meter screen shows for one measurement function.
    /// </summary>
    public class ShowPanelData : INotifyPropertyChanged
    {
        private string titleName;
        private string baseUnit;
        private string standUnit;
        private string unitStr;
        private string measureStr;
        private string rangeValue;
        /// <summary>
        /// Both indicators start Hidden rather than Visible, the enum's zero value, so a new panel
        /// shows neither one until it is switched on.
        /// </summary>
        private Visibility state_shift = Visibility.Hidden;
        private Visibility state_null = Visibility.Hidden;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public string TitleName
        {
            get { return titleName; }
            set { titleName = value; OnPropertyChanged(nameof(TitleName)); }
        }
        /// <summary>
        /// The unit shown after the prefix, such as VDC.
        /// </summary>
        public string BaseUnit
        {
            get { return baseUnit; }
            set { baseUnit = value; OnPropertyChanged(nameof(BaseUnit)); }
        }
        /// <summary>
        /// The unit the side windows get with each reading, such as V.
        /// </summary>
        public string StandUnit
        {
            get { return standUnit; }
            set { standUnit = value; OnPropertyChanged(nameof(StandUnit)); }
        }
        /// <summary>
        /// In the item classes this is the unit shown with the starting reading. It is either a
        /// prefixed form of BaseUnit, as mVAC beside VAC, or the same as BaseUnit.
        /// </summary>
        public string UnitStr
        {
            get { return unitStr; }
            set { unitStr = value; OnPropertyChanged(nameof(UnitStr)); }
        }
        /// <summary>
        /// The reading is kept as text, so any format or placeholder can be shown. Every item
        /// starts it at 000.000.
        /// </summary>
        public string MeasureStr
        {
            get { return measureStr; }
            set { measureStr = value; OnPropertyChanged(nameof(MeasureStr)); }
        }
        public string RangeValue
        {
            get { return rangeValue; }
            set { rangeValue = value; OnPropertyChanged(nameof(RangeValue)); }
        }
        public Visibility State_shift
        {
            get { return state_shift; }
            set { state_shift = value; OnPropertyChanged(nameof(State_shift)); }
        }
        public Visibility State_null
        {
            get { return state_null; }
            set { state_null = value; OnPropertyChanged(nameof(State_null)); }
        }
    }
}
