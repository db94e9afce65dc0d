/*
 * Fills the inherited showPanelData with the four-wire resistance title, Ω for all three units,
 * and a 000.000 starting reading.
 */
namespace DM65DeskTop
{
    public class FResItem : BaseMeasurePanelData
    {
        public FResItem(MenuListData data, string itemName) : base(data, itemName)
        {
        }

        protected override void InitShowPanelData()
        {
            showPanelData.TitleName = "4W Resistance";
            showPanelData.BaseUnit = "Ω";
            showPanelData.StandUnit = "Ω";
            showPanelData.UnitStr = "Ω";
            showPanelData.MeasureStr = "000.000";
        }
    }
}
