/*
 * Sets up the two-wire resistance entry of the meter: its override fills the inherited
 * showPanelData with the title, ohm units and a blank reading.
 */
namespace DM65DeskTop
{
    public class ResItem : BaseMeasurePanelData
    {
        public ResItem(MenuListData data, string itemName) : base(data, itemName)
        {
        }

        protected override void InitShowPanelData()
        {
            showPanelData.TitleName = "2W Resistance";
            // Base, standard and shown units are all Ω, so the reading starts unscaled.
            showPanelData.BaseUnit = "Ω";
            showPanelData.StandUnit = "Ω";
            showPanelData.UnitStr = "Ω";
            showPanelData.MeasureStr = "000.000";
        }
    }
}
