/*
 * Fills the inherited showPanelData with the capacitance title, the units F, F and nF, and a
 * 000.000 starting reading.
 */
namespace DM65DeskTop
{
    public class CapItem : BaseMeasurePanelData
    {
        public CapItem(MenuListData data, string itemName) : base(data, itemName)
        {
        }

        protected override void InitShowPanelData()
        {
            showPanelData.TitleName = "Capacitance";
            showPanelData.BaseUnit = "F";
            showPanelData.StandUnit = "F";
            showPanelData.UnitStr = "nF";
            showPanelData.MeasureStr = "000.000";
        }
    }
}
