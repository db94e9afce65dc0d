/*
 * Holds a two-part coordinate whose X and Y may have different types, and raises PropertyChanged
 * with the property's name each time either one is set, so a bound view can follow the point.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace DM65DeskTop
{
    /// <summary>
    /// 柱点坐标
    /// </summary>
    public class BarPoint<T1, T2> : INotifyPropertyChanged
    {
        private T1 _x;
        /// <summary>
        /// The constructor writes the fields directly, so no change event fires for the starting
        /// values.
        /// </summary>
        public BarPoint(T1 p_x,T2 p_y)
        {
            _x = p_x;
            _y = p_y;
        }
        public T1 X
        {
            get { return _x; }
            set { _x = value; OnPropertyChange("X"); }
        }
        private T2 _y;
        public T2 Y
        {
            get { return _y; }
            set { _y = value; OnPropertyChange("Y"); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChange(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
