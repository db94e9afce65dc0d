/*
 * Fills the inherited showPanelData with the diode title, V for all three units, and a 000.000
 * starting reading.
 */
namespace DM65DeskTop
{
    public class DiodeItem : BaseMeasurePanelData
    {
        public DiodeItem(MenuListData data, string itemName) : base(data, itemName)
        {
        }

        protected override void InitShowPanelData()
        {
            showPanelData.TitleName = "Diode";
            showPanelData.BaseUnit = "V";
            showPanelData.StandUnit = "V";
            showPanelData.UnitStr = "V";
            showPanelData.MeasureStr = "000.000";
        }
    }
}
