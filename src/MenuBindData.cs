/*
 * Holds the style, text lines, line colours, picture string and visibility of one soft key as
 * properties that WPF bindings can read. Every setter stores the value and then raises
 * PropertyChanged with the property's own name, so a bound control rereads it. The event is raised
 * on every assignment, even when the new value equals the old one. Null strings and null brushes
 * are stored as given, and nothing checks that a colour is set for a text that is set.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace DM65DeskTop
{
    /// <summary>
    /// What one soft key shows: its style, its text lines with their colours, its picture and
    /// whether it is visible.
    /// </summary>
    public class MenuBindData : INotifyPropertyChanged
    {
        /// <summary>
        /// All fields start at their type defaults, so text and brushes are null until assigned.
        /// </summary>
        private Style bindStyle;
        private string line1;
        private Brush line1_Color;
        private string line2_1;
        private Brush line2_1_Color;
        private string line2_2;
        private Brush line2_2_Color;
        private string line2_2_1;
        private Brush line2_2_1_Color;
        private string line2_2_2;
        private Brush line2_2_2_Color;
        private string line2_3_1;
        private Brush line2_3_1_Color;
        private string line2_3_2;
        private Brush line2_3_2_Color;
        private string line2_3_3;
        private Brush line2_3_3_Color;
        private string dic_image;
        /// <summary>
        /// Left unset, isVisible holds Visibility.Visible, the zero value of the enum, so a new key
        /// shows until it is hidden.
        /// </summary>
        private Visibility isVisible;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers the handler is null and the call does nothing. The name must match a
        /// property name exactly for a binding to react, and nameof keeps it matching when a
        /// property is renamed.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// The setter assigns the field before raising the event, so a handler that reads the
        /// property back already sees the new value.
        /// </summary>
        public Style BindStyle
        {
            get { return bindStyle; }
            set { bindStyle = value; OnPropertyChanged(nameof(BindStyle)); }
        }
        public string Line1
        {
            get { return line1; }
            set { line1 = value; OnPropertyChanged(nameof(Line1)); }
        }
        /// <summary>
        /// Each text line has its own Brush property, and each notifies separately, so changing a
        /// line's text and its colour together raises two events.
        /// </summary>
        public Brush Line1_Color
        {
            get { return line1_Color; }
            set { line1_Color = value; OnPropertyChanged(nameof(Line1_Color)); }
        }
        public string Line2_1
        {
            get { return line2_1; }
            set { line2_1 = value; OnPropertyChanged(nameof(Line2_1)); }
        }
        public Brush Line2_1_Color
        {
            get { return line2_1_Color; }
            set { line2_1_Color = value; OnPropertyChanged(nameof(Line2_1_Color)); }
        }
        public string Line2_2
        {
            get { return line2_2; }
            set { line2_2 = value; OnPropertyChanged(nameof(Line2_2)); }
        }
        public Brush Line2_2_Color
        {
            get { return line2_2_Color; }
            set { line2_2_Color = value; OnPropertyChanged(nameof(Line2_2_Color)); }
        }
        public string Line2_2_1
        {
            get { return line2_2_1; }
            set { line2_2_1 = value; OnPropertyChanged(nameof(Line2_2_1)); }
        }
        public Brush Line2_2_1_Color
        {
            get { return line2_2_1_Color; }
            set { line2_2_1_Color = value; OnPropertyChanged(nameof(Line2_2_1_Color)); }
        }
        public string Line2_2_2
        {
            get { return line2_2_2; }
            set { line2_2_2 = value; OnPropertyChanged(nameof(Line2_2_2)); }
        }
        public Brush Line2_2_2_Color
        {
            get { return line2_2_2_Color; }
            set { line2_2_2_Color = value; OnPropertyChanged(nameof(Line2_2_2_Color)); }
        }
        public string Line2_3_1
        {
            get { return line2_3_1; }
            set { line2_3_1 = value; OnPropertyChanged(nameof(Line2_3_1)); }
        }
        public Brush Line2_3_1_Color
        {
            get { return line2_3_1_Color; }
            set { line2_3_1_Color = value; OnPropertyChanged(nameof(Line2_3_1_Color)); }
        }
        public string Line2_3_2
        {
            get { return line2_3_2; }
            set { line2_3_2 = value; OnPropertyChanged(nameof(Line2_3_2)); }
        }
        public Brush Line2_3_2_Color
        {
            get { return line2_3_2_Color; }
            set { line2_3_2_Color = value; OnPropertyChanged(nameof(Line2_3_2_Color)); }
        }
        public string Line2_3_3
        {
            get { return line2_3_3; }
            set { line2_3_3 = value; OnPropertyChanged(nameof(Line2_3_3)); }
        }
        public Brush Line2_3_3_Color
        {
            get { return line2_3_3_Color; }
            set { line2_3_3_Color = value; OnPropertyChanged(nameof(Line2_3_3_Color)); }
        }
        public string Dic_image
        {
            get { return dic_image; }
            set { dic_image = value; OnPropertyChanged(nameof(Dic_image)); }
        }
        /// <summary>
        /// Set Visibility.Collapsed or Visibility.Hidden here to hide the key. The first frees its
        /// layout space and the second keeps it.
        /// </summary>
        public Visibility IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; OnPropertyChanged(nameof(IsVisible)); }
        }
    }
}
