/*
 * Builds one menu level from an XML element and pages its buttons onto the shared show panel. The
 * constructor turns each child node into a MenuButtonData that keeps this list as its owner and
 * its index, and it remembers the measure-range button if there is one. The range methods move the
 * active range of that button one step along its MeasureRangeList and select the matching submenu
 * button. BindToMenuPanel shows the first page and sets the page field, which BindNextPage then
 * flips between the first six buttons and the rest.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Linq;

namespace DM65DeskTop
{
    public class MenuListData
    {
        /// <summary>
        /// Text of the root element's Cmd attribute: empty when the attribute is absent, and left
        /// null when the constructor gets no node.
        /// </summary>
        public string ChangeMeasureItemCmd        { get; private set; }
        public MenuListData              ParentMenuListData;
        /// <summary>
        /// Buttons in XML child order; the capacity of 6 matches one panel page.
        /// </summary>
        public List<MenuButtonData>      menuButtonDataList = new List<MenuButtonData>(6);
        public MenuButtonData            activeMenuData;
        public string                    RangeStr           = "";
        /// <summary>
        /// The child button flagged IsMeasureRangeMenu. When several children carry the flag the
        /// last one wins, and when none does it stays null, which makes the range methods do
        /// nothing.
        /// </summary>
        public MenuButtonData            RangeMenuButtonData;
        public bool                      IsMeasureRangeListData;
        /// <summary>
        /// Page on the panel: 0 for the first six buttons, 1 for the rest. It starts at 1, so a
        /// first BindNextPage call shows the first page.
        /// </summary>
        int                              page = 1;
        public  XmlNode                  xmlNode;

        public MenuListData(XmlNode xmlNode, MenuListData parent = null)
        {
            // A null node leaves an empty button list and no parent, so binding this level shows
            // no buttons.
            if (xmlNode == null)
            {
                return;
            }

            this.xmlNode = xmlNode;
            var cmdAttri = xmlNode.Attributes["Cmd"];
            ChangeMeasureItemCmd = cmdAttri == null ? "" : cmdAttri.Value;

            var childNodes = xmlNode.ChildNodes;
            for (int i = 0; i < childNodes.Count ; i++)
            {
                var node = childNodes[i];
                // Each child element becomes a button that keeps this list as its owner and its
                // position i.
                var menuButtonData = new MenuButtonData(node, this, i);
                menuButtonDataList.Add(menuButtonData);
                if (menuButtonData.IsMeasureRangeMenu)
                {
                    RangeMenuButtonData = menuButtonData;
                }
            }

            if (parent != null)
            {
                ParentMenuListData = parent;
            }
        }

        public void SelectRangeDefault()
        {
            // All three range methods do nothing unless a range button exists and its IsVisable is
            // true.
            if (RangeMenuButtonData != null && RangeMenuButtonData.IsVisable)
            {
                // Selects the second entry of the range submenu, so that submenu needs at least
                // two buttons or this line throws.
                RangeMenuButtonData.ChildMenuListData.menuButtonDataList[1].SelectRangeMenuData();
            }
        }
        public void SelectRangeFront()
        {
            if (RangeMenuButtonData != null && RangeMenuButtonData.IsVisable)
            {
                var activeValue = RangeMenuButtonData.ActiveValue;
                var index = RangeMenuButtonData.MeasureRangeList.IndexOf(activeValue);
                // Stops at index 1, so stepping this way never reaches entry 0. An active value
                // missing from the list gives -1 and also stops here. Example: with ranges
                // [A,B,C,D] and C active, index 2 selects B; with B active nothing happens.
                if (index <= 1)
                {
                    return;
                }
                var nextValue = RangeMenuButtonData.MeasureRangeList[index - 1];
                // Picks the submenu button whose first or second label equals the range text;
                // First throws InvalidOperationException when no button matches.
                var button = RangeMenuButtonData.ChildMenuListData.menuButtonDataList.First(o => o.menuBindData.Line1 == nextValue
                                                                                              || o.menuBindData.Line2_1 == nextValue);
                button.SelectRangeMenuData();
            }
        }
        public void SelectRangeRear()
        {
            if (RangeMenuButtonData != null && RangeMenuButtonData.IsVisable)
            {
                var activeValue = RangeMenuButtonData.ActiveValue;
                var index = RangeMenuButtonData.MeasureRangeList.IndexOf(activeValue);
                // Stops on the last entry. An active value missing from the list gives index -1,
                // which passes this check, so entry 0 is selected.
                if (index >= RangeMenuButtonData.MeasureRangeList.Count - 1)
                {
                    return;
                }

                var nextValue = RangeMenuButtonData.MeasureRangeList[index + 1];
                var button = RangeMenuButtonData.ChildMenuListData.menuButtonDataList.First(o => o.menuBindData.Line1 == nextValue
                                                                                              || o.menuBindData.Line2_1 == nextValue);
                button.SelectRangeMenuData();
            }
        }
        public void BindToMenuPanel()
        {
            // With more than six buttons the first six are shown and 5 is passed as the range
            // count. Six or fewer are all shown with their own count as the range count, and page
            // is left as it was: 4 buttons bind indices 0 to 3 with range count 4.
            int count = menuButtonDataList.Count();
            if (count > 6)
            {
                BaseBind(0,6,5);
                page = 0;
            }
            else
            {
                BaseBind(0, count, count);
            }
        }

        public void BindNextPage()
        {
            int count = menuButtonDataList.Count();
            // Six or fewer buttons make a single page, so paging does nothing.
            if (count <= 6) return;

            if (page == 1)
            {
                BaseBind(0,6,5);
                page = 0;
            }
            else if (page == 0)
            {
                // The second page takes every button from index 6 to the end, however many there
                // are. With 9 buttons it binds indices 6, 7 and 8 and passes 3 as the range count.
                BaseBind(6,count,3);
                page = 1;
            }

        }

        /// <summary>
        /// Copies buttons from index up to count-1 into a new list, hands that list to the show
        /// panel and then redraws the range display with RangeStr; count is an exclusive end index,
        /// not a length.
        /// </summary>
        private void BaseBind(int index,int count ,int rangeCount)
        {
            var list = new List<MenuButtonData>();
            for (int i = index; i < count; i++)
            {
                list.Add(menuButtonDataList[i]);
            }
            MainWindow.showPanel.BindMenuListData(list);
            ShowRangeStr(RangeStr, rangeCount);
        }

        private void ShowRangeStr(string rangeStr, int rangeCount)
        {
            MainWindow.showPanel.BindRangeCntrolData(rangeStr,rangeCount);
        }
        private void ClearShowNumberControl()
        {
            MainWindow.showPanel.showNumberControl.Clear();
        }
    }

}
