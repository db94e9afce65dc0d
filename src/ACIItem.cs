using System.Windows.Controls;

namespace DM65DeskTop
{
    public class ACIItem : BaseMeasurePanelData
    {
        private string rangeStr_3A;
        private string unit_3A;
        private string rangeStr_10A = "Fixed 10A";

        public ACIItem(MenuListData data, string itemName) : base(data, itemName)
        {
        }

        protected override void InitShowPanelData()
        {
            showPanelData.TitleName = "AC Current";
            showPanelData.BaseUnit = "AAC";
            showPanelData.StandUnit = "A";
            showPanelData.UnitStr = "uAAC";
            showPanelData.MeasureStr = "000.000";
        }

        protected override void AddAction()
        {
            actionDic.Add("Terminals", Action_Terminals);
        }

        private void Action_Terminals(string value)
        {
            if(value == "10A")
            {
                // Switching to 10A saves the current 3A range and unit, so a later 3A choice can
                // restore them. A second 10A in a row keeps what the first one saved.
                if (showPanelData.RangeValue != rangeStr_10A)
                {
                    rangeStr_3A = showPanelData.RangeValue;
                    unit_3A = showPanelData.UnitStr;
                }
                showPanelData.RangeValue = rangeStr_10A;
                showPanelData.UnitStr = "AAC";
            }
            else if(value == "3A" && rangeStr_3A != null)
            {
                // 3A restores only what an earlier 10A switch saved; before any such switch the
                // range and unit stay as they are.
                showPanelData.RangeValue = rangeStr_3A;
                showPanelData.UnitStr = unit_3A;
            }

            // RangeValue has the form "<mode> <range>"; for example, "Fixed 10A" gives "10A" for
            // the broadcast.
            string rangeValue = showPanelData.RangeValue.Split(' ')[1];
            RangeChanged(rangeValue);
        }
    }
}
