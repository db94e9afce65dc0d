/*
 * Holds the menu, display state and device commands for one measurement function, and turns device
 * readings into display text. The constructor seeds the range text from the range menu, registers
 * click actions, lets the subclass fill display defaults, then builds a math menu. BindToPanel
 * sends the function-change command, binds display and menu data, and resets the range to Auto.
 * MenuClick sends a menu's click name, command and first command to their handlers in that order.
 * Range changes end in RangeChanged, which broadcasts only for the item names in a fixed list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DM65DeskTop
{
    public class BaseMeasurePanelData
    {
        protected Dictionary<string, string> valueDic;

        public string ItemName { get; private set; }

        public MenuListData menuListData { get; private set; }

        public MenuListData mathMenuListData { get; set; }

        public ShowPanelData showPanelData = new ShowPanelData();

        protected Dictionary<string, Action<string>> actionDic = new Dictionary<string, Action<string>>();
        /// <summary>
        /// Only these item names broadcast range changes.
        /// </summary>
        private List<string> rangeChangeNeedBroadCastList = new List<string>() { "DCV", "DCI", "ACV", "ACI", "OHM2W", "OHM4W", "Cap" };
        public BaseMeasurePanelData(MenuListData item, string itemName)
        {
            menuListData = item;
            ItemName = itemName;

            MenuButtonData measureRange = menuListData.menuButtonDataList.FirstOrDefault(o => o.IsMeasureRangeMenu);
            if(measureRange != null)
            {
                // Index 1 of MeasureRangeList is the range shown for Auto, here and in
                // MeasureRangeChage, so the list needs at least two entries.
                string range = measureRange.MeasureRangeList[1];
                showPanelData.RangeValue = "Auto " + range;
            }

            // Subclass actions are added before "OffValue". Dictionary.Add throws on a duplicate
            // key, so a subclass must not register "OffValue" itself.
            AddBaseAndChindAction();
            InitShowPanelData();

            CreateMathMenuListData();
        }
        private void CreateMathMenuListData()
        {
            // Cont and Diode get no math menu, so mathMenuListData stays null for them.
            if (this.ItemName == "Cont" || this.ItemName == "Diode") return;

            MenuListData mathMenuItem = new MenuListData(MainWindow.menuDataItemDic["Math"].xmlNode, null);
            
            MenuListData NewMathMenuData = new MenuListData(null, null);

            //自定义的DBM和Ref按钮的显示属性为这里特殊处理
            NewMathMenuData.menuButtonDataList.Add(mathMenuItem.menuButtonDataList[0]);
            
            // Throws if ItemName or its "label2_1" entry is missing from mathCmdDic.
            NewMathMenuData.menuButtonDataList[0].menuBindData.Line2_1 = BaseUtilityData.mathCmdDic[ItemName]["label2_1"];

            // Only DCV and ACV get the second math button; every other item gets just the first.
            if (ItemName == "DCV" || ItemName == "ACV")
            {
                NewMathMenuData.menuButtonDataList.Add(mathMenuItem.menuButtonDataList[1]);
            }

            mathMenuListData = NewMathMenuData;
        }

        public void BindToPanel()
        {
            if (!string.IsNullOrEmpty(menuListData.ChangeMeasureItemCmd))
            {
                DMDriver.ControlDevice(menuListData.ChangeMeasureItemCmd);
            }

            BindPanelData();
            BindMenuListData();

            //如果是温度、二极管和连续性则不需要同步设备量程，同步之即为自动量程
            if (ItemName != "Temp" && ItemName != "Diode" && ItemName != "Cont") MeasureRangeChage("Auto");
        }
        protected virtual void BindPanelData()
        {
            MainWindow.showPanel.BindPanelData(showPanelData);
        }
        private void BindMenuListData()
        {
            foreach (MenuButtonData item in menuListData.menuButtonDataList)
            {
                // Each button reloads and then syncs with the device before the menu list is bound
                // to the panel.
                item.ReLoad();

                item.SyncDeviceState();
            }

            MainWindow.showPanel.BindMenuListData(menuListData);
        }

        public void MeasureRangeChage(string value)
        {
            string rangeStr = "";
            string rangeValue = value;

            // "auto" is matched in any case. Any other value becomes a manual range; for example,
            // "2A" gives "Manual 2A". RangeValue keeps the form "mode range", and the current
            // items split it on the space and take the second part.
            if(value.ToLower() == "auto")
            {
                rangeValue = menuListData.RangeMenuButtonData.MeasureRangeList[1];
                rangeStr = string.Format("Auto {0}", rangeValue);
            }
            else
            {
                rangeStr = string.Format("Manual {0}", rangeValue);
            }
            showPanelData.RangeValue = rangeStr;

            RangeChanged(rangeValue);
        }

        protected void RangeChanged(string rangeValue)
        {
            if(rangeChangeNeedBroadCastList.Contains(ItemName))
            {
                CommonCore.BroadCastMeasureRangeChange(rangeValue);
            }
        }

        public void MenuClick(string clickStr, string cmdStr, string firstCmdStr, string activeValue)
        {
            // Each non-empty part is handled on its own, so one click can run an action and also
            // send two commands.
            if(clickStr.IsNotEmpty())
            {
                ProcessClickStr(clickStr, activeValue);
            }
            if (cmdStr.IsNotEmpty())
            {
                ProcessCmdStr(cmdStr, activeValue);
            }
            if (firstCmdStr.IsNotEmpty())
            {
                ProcessFirstCmdStr(firstCmdStr, activeValue);
            }
        }

        private void ProcessClickStr(string clickStr, string activeValue)
        {
            // Click names with no registered action are ignored.
            if(actionDic.ContainsKey(clickStr))
            {
                actionDic[clickStr](activeValue);
            }
        }

        protected virtual void ProcessCmdStr(string cmdStr, string activeValue)
        {
            DMDriver.ControlDevice(cmdStr);
        }
        protected virtual void ProcessFirstCmdStr(string firstCmdStr, string activeValue)
        {
            // The active value is appended after a space.
            DMDriver.ControlDevice(firstCmdStr + " " + activeValue);
        }

        public virtual void ProcessMeasureValue(string readStr)
        {
            double doubleReadValue = readStr.ToFloat();
            // A reading with a magnitude above 9E+8 shows the overload text with an empty unit,
            // and nothing is broadcast.
            if (Math.Abs(doubleReadValue) > 9E+8)
            {
                showPanelData.MeasureStr = GetOverLoadString();
                showPanelData.UnitStr = "";
                return;
            }

            string baseUnit = showPanelData.BaseUnit;

            double value;
            UnitLevel level;
            // ToHumanizedValue splits the reading into a scaled value and a prefix level.
            doubleReadValue.ToHumanizedValue(out value, out level);

            // std has no prefix. For example, a value of 1.5 with level m and base "ADC" shows
            // "1.500000" and "mADC".
            string levelStr = level == UnitLevel.std ? "" : level.ToString();

            showPanelData.MeasureStr = value.ToString("0.000000");
            showPanelData.UnitStr = string.Format("{0}{1}", levelStr, baseUnit);

            // The raw reading is broadcast with the standard unit, not the scaled display value.
            CommonCore.BroadCastReadValue( doubleReadValue, showPanelData.StandUnit );
        }

        protected virtual string GetOverLoadString()
        {
            return "OverLoad";
        }

        private void AddBaseAndChindAction()
        {
            AddAction();
            actionDic.Add("OffValue", OffValue);
        }

        protected virtual void AddAction() { }

        protected virtual void InitShowPanelData() { }
        protected void OffValue(string value)
        {
            if (this.ItemName == "Cont" || this.ItemName == "Diode") return;

            // Only the current measure panel's null indicator is changed. Each "?" in the
            // null-state query becomes a space, then 0 or 1 is appended. Any value other than
            // "off", in any case, turns null on and reads the device null value before the command
            // is sent.
            string cmdTemplate = BaseUtilityData.mathCmdDic[ItemName]["nullStateCmd"].Replace("?", " ");
            if (value.ToLower() == "off")
            {
                MainWindow.curreneMeasurePanelData.showPanelData.State_null = Visibility.Hidden;
                MainWindow.showPanel.showNumberControl.Visibility = Visibility.Hidden;
                cmdTemplate += "0";
            }
            else
            {
                MainWindow.curreneMeasurePanelData.showPanelData.State_null = Visibility.Visible;
                MainWindow.showPanel.showNumberControl.Visibility = Visibility.Visible;
                cmdTemplate += "1";
                //handle null state
                Unility_math.ReadDeviceNullValue();
            }
            DMDriver.ControlDevice(cmdTemplate);
        }

        protected virtual void InitValueDic()
        {

        }

        protected virtual void SyncDataToDevice(MenuListData listData)
        {

        }
    }
}
