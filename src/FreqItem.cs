/*
 * Fills the inherited showPanelData with the frequency title, Hz for all three units, and a
 * 000.000 starting reading.
 */
namespace DM65DeskTop
{
    public class FreqItem : BaseMeasurePanelData
    {
        public FreqItem(MenuListData data, string itemName) : base(data, itemName)
        {
        }

        protected override void InitShowPanelData()
        {
            showPanelData.TitleName = "Frequency";
            showPanelData.BaseUnit = "Hz";
            showPanelData.StandUnit = "Hz";
            showPanelData.UnitStr = "Hz";
            showPanelData.MeasureStr = "000.000";
        }
    }
}
