/*
 * Fills the inherited showPanelData with the continuity title, Ω for all three units, and a
 * 000.000 starting reading.
 */
namespace DM65DeskTop
{
    public class ContItem : BaseMeasurePanelData
    {
        public ContItem(MenuListData data, string itemName) : base(data, itemName)
        {
        }

        protected override void InitShowPanelData()
        {
            showPanelData.TitleName = "Continuity";
            showPanelData.BaseUnit = "Ω";
            showPanelData.StandUnit = "Ω";
            showPanelData.UnitStr = "Ω";
            showPanelData.MeasureStr = "000.000";
        }
    }
}
