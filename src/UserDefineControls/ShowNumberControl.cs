using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace DM65DeskTop.UserDefineControls
{
    /// <summary>
    /// The number entry that the arrow keys edit; the digit under the cursor is marked.
    /// </summary>
    public class ShowNumberControl : TextBlock
    {
        /// <summary>
        /// The value being edited, null while nothing is.
        /// </summary>
        public ShowNumberControlData numberData;

        /// <summary>
        /// Index of the soft key whose value is shown.
        /// </summary>
        public int ControlIndex { get; set; }

        public ShowNumberControl()
        {
            Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// cursorIndex is a power of ten: 0 marks the ones digit, 1 the tens, -1 the first digit
        /// after the dot.
        /// </summary>
        public void SetCharList(string value, int cursorIndex, string unit)
        {
            Inlines.Clear();
            int dot = value.IndexOf('.');
            if (dot < 0)
            {
                dot = value.Length;
            }
            int cursor = cursorIndex >= 0 ? dot - 1 - cursorIndex : dot - cursorIndex;
            for (int i = 0; i < value.Length; i++)
            {
                var run = new Run(value[i].ToString());
                if (i == cursor)
                {
                    run.Background = Brushes.Yellow;
                    run.Foreground = Brushes.Black;
                }
                Inlines.Add(run);
            }
            Inlines.Add(new Run(unit));
        }

        public void Clear()
        {
            Inlines.Clear();
            numberData = null;
            Visibility = Visibility.Hidden;
        }
    }
}
