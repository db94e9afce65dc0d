/*
 * Parses the embedded MenuSetting XML and builds one MenuListData for each child of the root Menu
 * element, keyed by element name.
 */
using System.Collections.Generic;
using System.Xml;

namespace DM65DeskTop
{
    public class MenuSetting
    {
        public Dictionary<string,MenuListData> menuDataListDic = new Dictionary<string, MenuListData>();
        public bool LoadMenuSetting()
        {
            XmlDocument doc = new XmlDocument();

            string menuXmlStr = Properties.Resources.MenuSetting;

            doc.LoadXml(menuXmlStr);
            XmlNodeList nodeList = doc.SelectSingleNode("Menu").ChildNodes;
            foreach (XmlNode node in nodeList)
            {
                string nodeName = node.Name;
                MenuListData menuListItem = new MenuListData(node, null);
                // A duplicate element name, or a second call on the same instance, makes Add
                // throw.
                menuDataListDic.Add(nodeName, menuListItem);
            }

            return true;
        }
    }
}
