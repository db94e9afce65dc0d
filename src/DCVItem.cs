/*
 * Fills the inherited showPanelData with the DC voltage title, the units VDC, V and mVDC, and a
 * 000.000 starting reading.
 */
namespace DM65DeskTop
{
    public class DCVItem : BaseMeasurePanelData
    {
        public DCVItem(MenuListData data, string itemName) : base(data, itemName)
        {
        }

        protected override void InitShowPanelData()
        {
            showPanelData.TitleName = "DC Voltage";
            showPanelData.BaseUnit = "VDC";
            showPanelData.StandUnit = "V";
            showPanelData.UnitStr = "mVDC";
            showPanelData.MeasureStr = "000.000";
        }
    }
}
