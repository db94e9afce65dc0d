/*
 * Fills the inherited showPanelData with the AC voltage title, the units VAC, V and mVAC, and a
 * 000.000 starting reading.
 */
namespace DM65DeskTop
{
    public class ACVItem : BaseMeasurePanelData
    {
        public ACVItem(MenuListData data, string itemName) : base(data, itemName)
        {
        }

        protected override void InitShowPanelData()
        {
            showPanelData.TitleName = "AC Voltage";
            showPanelData.BaseUnit = "VAC";
            showPanelData.StandUnit = "V";
            showPanelData.UnitStr = "mVAC";
            showPanelData.MeasureStr = "000.000";
        }
    }
}
