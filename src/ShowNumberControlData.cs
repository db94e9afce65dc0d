using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace DM65DeskTop
{
    /// <summary>
    /// 需要显示的字符对象
    /// </summary>
    public class ShowNumberControlData
    {
        public bool IsShow = false;
        private int ControlPosIndex = -1;
        private double maxValue = 0;
        private double minValue = 0;

        public string DefaultValue { get; set; }

        private string unit = "";
        public double currentValue;

        /// <summary>
        /// The cursor is the power of ten being edited: 0 is the ones digit, positive values move
        /// left, negative values move right of the dot.
        /// </summary>
        private int CurrentCursorIndex = 0;
        private int CharCountAfterDot = 0;
        private int CharCountBeforeDot = 0;

        public ShowNumberControlData(string defaultValue, double maxValue, double minValue, string unit, int posIndex)
        {
            DefaultValue = defaultValue;
            this.maxValue = maxValue;
            this.minValue = minValue;
            this.unit = unit;
            // The unit is stripped before parsing. For example, "12.50V" with unit "V" gives 12.5,
            // with 2 characters before the dot and 2 after.
            var realValue = unit.IsNullorEmpty() ? defaultValue : defaultValue.Replace(unit, "");
            currentValue = realValue.ToFloat();
            var dotInfo = realValue.Split('.');

            CharCountBeforeDot = dotInfo[0].Length;
            if (dotInfo.Count() > 1) CharCountAfterDot = dotInfo[1].Length;

            ControlPosIndex = posIndex;
        }

        public void ClickLeft()
        {
            // Left stops at the highest integer digit. For negative values it stops one place
            // sooner, because the minus sign is counted in CharCountBeforeDot.
            if(CharCountBeforeDot - 1 == CurrentCursorIndex )
            {
                return;
            }
            else if(currentValue < 0 && (CharCountBeforeDot - 2 == CurrentCursorIndex))
            {
                return;
            }
            CurrentCursorIndex++;
            UpdataToControl();
        }

        public void ClickRight()
        {
            // Right stops at the last fraction digit. A cursor already past it, after trailing
            // zeros were dropped, stays where it is.
            if(CharCountAfterDot <= CurrentCursorIndex * -1)
            {
                return;
            }
            CurrentCursorIndex--;
            UpdataToControl();
        }

        public void ClickUp()
        {
            // The step is 10^cursor; for example, a cursor of -2 adds 0.01. The sum is rounded to
            // 15 significant digits so that no binary rounding error builds up in the digits.
            double changeValue = Math.Pow(10, CurrentCursorIndex);
            double nextValue = (currentValue + changeValue).ToString("G15", CultureInfo.InvariantCulture).ToFloat();

            // A maxValue of 0 means no upper limit; minValue of 0 works the same way below.
            if (!maxValue.Equals(0) && nextValue > maxValue)
            {
                return;
            }

            currentValue = nextValue;
            ToStringValue();

            // Incrementing a negative value can shorten its integer part, for example -10 to -9,
            // so the cursor is pulled back to the highest digit left, not counting the minus sign.
            int highestIndex = currentValue < 0 ? CharCountBeforeDot - 2 : CharCountBeforeDot - 1;
            if (CurrentCursorIndex > highestIndex)
            {
                CurrentCursorIndex = highestIndex;
            }
            UpdataToControl();
        }

        public void ClickDown()
        {
            double changeValue = Math.Pow(10, CurrentCursorIndex);
            double nextValue = (currentValue - changeValue).ToString("G15", CultureInfo.InvariantCulture).ToFloat();
            if (!minValue.Equals(0) && nextValue < minValue)
            {
                return;
            }

            currentValue = nextValue;
            ToStringValue();

            // Decrementing can shorten the integer part, for example 10 to 9, so the cursor is
            // pulled back to the highest digit left.
            if (CurrentCursorIndex + 1 > CharCountBeforeDot)
            {
                CurrentCursorIndex = CharCountBeforeDot - 1;
            }
            UpdataToControl();
        }

        private string ToStringValue()
        {
            string valueStr = currentValue.ToString(CultureInfo.InvariantCulture);
            var dotInfo = valueStr.Split('.');

            CharCountBeforeDot = dotInfo[0].Length;

            // CharCountAfterDot changes only when a dot is present. Trailing zeros are dropped,
            // so "12.50" becomes "12.5" and the count becomes 1.
            if (dotInfo.Count() > 1) CharCountAfterDot = dotInfo[1].Length;
            return valueStr;
        }

        public void ShowToControl()
        {
            var showNumberControl = MainWindow.showPanel.showNumberControl;
            showNumberControl.ControlIndex = ControlPosIndex;

            string showValue = ToStringValue();

            showNumberControl.SetCharList(showValue, CurrentCursorIndex, unit);

            showNumberControl.numberData = this;

            // The control becomes visible only when IsShow is set; otherwise its visibility is
            // left as it was.
            if (IsShow)
            {
                showNumberControl.Visibility = System.Windows.Visibility.Visible;
            }
        }

        public void Clear()
        {
            MainWindow.showPanel.showNumberControl.Visibility = System.Windows.Visibility.Hidden;
        }

        public void UpdataToControl()
        {
            var showNumberControl = MainWindow.showPanel.showNumberControl;
            string showValue = ToStringValue();

            showNumberControl.SetCharList(showValue, CurrentCursorIndex, unit);
        }
    }
}
