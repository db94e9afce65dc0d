/*
 * Sets up the temperature entry of the meter: its override fills the inherited showPanelData with
 * the title, Celsius units and a blank reading.
 */
namespace DM65DeskTop
{
    public class TempItem : BaseMeasurePanelData
    {
        public TempItem(MenuListData data, string itemName) : base(data, itemName)
        {
        }

        protected override void InitShowPanelData()
        {
            showPanelData.TitleName = "Temperature";
            // Base, standard and shown units are all ℃, so the reading starts unscaled.
            showPanelData.BaseUnit = "℃";
            showPanelData.StandUnit = "℃";
            showPanelData.UnitStr = "℃";
            showPanelData.MeasureStr = "000.000";
        }
    }
}
