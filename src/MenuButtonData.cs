/*
 * Models one softkey of an instrument menu panel, built from an XML node and shown through a
 * MenuBindData that the UI binds to. The constructor first copies the node's attributes into
 * fields, then decodes the five-character LayOut code into a style, text lines, colors and an
 * optional arrow image; this order matters because the decoding reads LayOut, DataStr and
 * MenuType. Click dispatches on LayOut[4] to cycle options, toggle up/down, open the child list,
 * page, or show numeric entry, then passes ActiveValue with the click name and commands to
 * MainWindow.curreneMeasurePanelData.MenuClick. A child list built with the current list as parent
 * writes its selection back into the parent's active button.
 */
using NPOI.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;

namespace DM65DeskTop
{
    /// <summary>
    /// One softkey: its parsed XML settings, its current selection state and the MenuBindData the
    /// panel displays.
    /// </summary>
    public class MenuButtonData
    {
        //UI绑定
        //这个菜单是否为可变化档位按钮菜单-（4wire/2wire/DigVolt 里面）
        public ShowNumberControlData numberControlData;
        XmlNode baseXmlNode;
        /// <summary>
        /// True only when the node carries a MeasureRangeStr attribute.
        /// </summary>
        public bool IsMeasureRangeMenu = false;
        /// <summary>
        /// Stays null unless IsMeasureRangeMenu is set; otherwise it lists the child list's range
        /// labels.
        /// </summary>
        public List<string> MeasureRangeList;
        public MenuListData CurrentMenuListData;
        public MenuListData ChildMenuListData;
        /// <summary>
        /// AnalizeData replaces this object on every call, so code holding an earlier instance will
        /// not see later changes.
        /// </summary>
        public MenuBindData menuBindData = new MenuBindData();
        /// <summary>
        /// White for plain text, yellow for the selected option, gray for the options not selected.
        /// </summary>
        Brush NormalColor = new SolidColorBrush(Colors.White);
        Brush SelectColor = new SolidColorBrush(Colors.Yellow);
        Brush NoSelectColor = new SolidColorBrush(Colors.Gray);
        /// <summary>
        /// Arrow images chosen by LayOut[2]: '1' up, '2' down, '3' full.
        /// </summary>
        string image_up = "./Skin/up.png";
        string image_down = "./Skin/down.png";
        string image_full = "./Skin/full.png";
        public string image;
        public int menuIndex = -1;
        /// <summary>
        /// Selection state read by Click to pick the next state: isleft for two options, LMR for
        /// three (-1 left, 0 middle, 1 right), isUp for the up/down pair.
        /// </summary>
        bool isleft = true;
        int LMR = -1;
        bool isUp = true;

        /// <summary>
        /// From MaxValue/MinValue, 0 when absent, and only passed on to ShowNumberControlData.
        /// </summary>
        public double setMaxValue = 0, setMinValue = 0;
        public string setUnit;

        //绑定数据
        public string DataStr = "";  //数据字符串
        public string ActiveValue { get; set; }
        /// <summary>
        /// 'L' plus four digits: [1] text lines, [2] image, [3] how the selection changes, [4] what
        /// Click does. A node without LayOut leaves this empty, not "L0000".
        /// </summary>
        public string LayOut = "L0000";//布局方式记录
        public string MenuType = "";  //按钮类型
        public string Bind = "";     //触发关联菜单
        public string ChildRangeStr = ""; //子菜单绑定数据
        public string clickEventName = ""; //点击事件绑定
        public string cmd = ""; //绑定指令
        public string firstCmd = "";  //通道指令
        public string setDefaultValue = "";
        public string syncCmd;//sync指令

        //构造
        public MenuButtonData()
        {
            // Parameterless form gives a hidden placeholder key with the empty style.
            var mstyle = (Style)Application.Current.FindResource("MenuStyle_L00");
            menuBindData.BindStyle = mstyle;
            IsVisable = false;
        }

        /// <summary>
        /// Attributes must be read before AnalizeData, which depends on them.
        /// </summary>
        public MenuButtonData(XmlNode xmlnode, MenuListData panelData, int posIndex)
        {
            CurrentMenuListData = panelData;
            menuIndex = posIndex;
            AnaLizeXML(xmlnode);
            AnalizeData();
        }

        /// <summary>
        /// Rebuilds the display from the stored fields without re-reading XML, so the selection and
        /// ActiveValue return to the layout's defaults.
        /// </summary>
        public void ReLoad()
        {
            AnalizeData();
        }

        //状态同步
        public void SyncDeviceState()
        {
            // syncCmd is comma separated; each part goes to DMDriver.ControlDevice in order, so
            // "A,B" sends A, then B.
            if (syncCmd.IsNotEmpty())
            {
                var cmds = syncCmd.Split(',');
                foreach (var cmd in cmds)
                    DMDriver.ControlDevice(cmd);
            }
        }

        private void AnaLizeXML(XmlNode node)
        {
            baseXmlNode = node;
            // Every attribute read below falls back to "" (or 0 for numbers) when absent.
            var dataStrAttr = node.Attributes["Data"];
            DataStr = dataStrAttr == null ? "" : dataStrAttr.Value;
            var layoutAttr = node.Attributes["LayOut"];
            LayOut = layoutAttr == null ? "" : layoutAttr.Value;
            var cmdAttr = node.Attributes["Cmd"];
            cmd = cmdAttr == null ? "" : cmdAttr.Value;
            var firstCmdAttr = node.Attributes["FirstCmd"];
            firstCmd = firstCmdAttr == null ? "" : firstCmdAttr.Value;

            //类型
            var typeAttr = node.Attributes["Type"];
            MenuType = typeAttr == null ? "" : typeAttr.Value;

            //绑定
            var bindAttr = node.Attributes["Bind"];
            Bind = bindAttr == null ? "" : bindAttr.Value;

            //菜单绑定数据
            var rangeStrAttr = node.Attributes["RangeStr"];
            ChildRangeStr = rangeStrAttr == null ? "" : rangeStrAttr.Value;

            // MeasureRangeStr wins over RangeStr when both are present, and marks this as a range
            // menu.
            var measureRangeStrAttr = node.Attributes["MeasureRangeStr"];
            if (measureRangeStrAttr != null)
            {
                ChildRangeStr = measureRangeStrAttr.Value;
                IsMeasureRangeMenu = true;
            }

            //点击事件
            var clickAttr = node.Attributes["Click"];
            clickEventName = clickAttr == null ? "" : clickAttr.Value;

            //设置默认值
            var valueAttr = node.Attributes["Value"];
            setDefaultValue = valueAttr == null ? "" : valueAttr.Value;

            var maxValueAttr = node.Attributes["MaxValue"];
            setMaxValue = maxValueAttr == null ? 0 : maxValueAttr.Value.ToFloat();

            var minValueAttr = node.Attributes["MinValue"];
            setMinValue = minValueAttr == null ? 0 : minValueAttr.Value.ToFloat();

            var unitAttr = node.Attributes["Unit"];
            setUnit = unitAttr == null ? "" : unitAttr.Value;

            var syncCmdAttr = node.Attributes["SyncCmd"];
            syncCmd = syncCmdAttr == null ? "" : syncCmdAttr.Value;

            //菜单关联
            ChildMenuListData = new MenuListData(node, CurrentMenuListData);
            ChildMenuListData.RangeStr = ChildRangeStr;
            if (IsMeasureRangeMenu)
            {
                ChildMenuListData.IsMeasureRangeListData = true;
                var line1Labels = ChildMenuListData.menuButtonDataList.Select(o => o.menuBindData.Line1);
                var line2Labels = ChildMenuListData.menuButtonDataList.Select(o => o.menuBindData.Line2_1);
                // Line1 labels come first, then Line2_1 labels without "More"; keys labelled
                // "200mV" and "2V" plus a "More" key give ["200mV", "2V"].
                MeasureRangeList = line1Labels.Where(o => o.IsNotEmpty()).ToList();
                MeasureRangeList.AddRange(line2Labels.Where(o => o.IsNotEmpty() && o != "More").ToList());
            }
        }

        private void AnalizeData()
        {
            menuBindData = new MenuBindData();
            // Sets the field, not the property, so the new menuBindData does not get IsVisible
            // assigned here.
            isVisable = true;
            ActiveValue = "";

            string layOut = this.LayOut;
            // An empty layout gets only the empty style and no text.
            if (layOut == "")
            {
                var mstyle = (Style)Application.Current.FindResource("MenuStyle_L00");
                menuBindData.BindStyle = mstyle;
                return;
            }

            // The first comma field is the main label; the second is either a second line or a '|'
            // separated option list.
            string[] datas = DataStr.Split(',');
            // For "L2021": show_type '2', image_type '0', change_type '2', child '1'.
            char show_type = layOut[1];
            char image_type = layOut[2];
            char change_type = layOut[3];
            char child = layOut[4];

            if (show_type == '1')
            {
                var mstyle = (Style)Application.Current.FindResource("MenuStyle_L10");
                menuBindData.BindStyle = mstyle;

                menuBindData.Line1 = datas[0];
                menuBindData.Line1_Color = NormalColor;
            }
            else if (show_type == '2')
            {
                var ss = datas[0].Split(' ');
                // Without a second field, contents holds two nulls.
                string[] contents = new string[2];
                if (datas.Count() > 1)
                {
                    contents = datas[1].Split('|');
                }
                // Two fixed lines with no selection, so ActiveValue stays "".
                if (change_type == '0')//down
                {
                    var mstyle = (Style)Application.Current.FindResource("MenuStyle_L21");
                    menuBindData.BindStyle = mstyle;

                    menuBindData.Line2_1 = datas[0];
                    menuBindData.Line2_1_Color = NormalColor;

                    // A digit other than 1, 2 or 3 leaves image at whatever it held before.
                    if (image_type != '0')
                    {
                        if (image_type == '1')
                            image = image_up;
                        else if (image_type == '2')
                            image = image_down;
                        else if (image_type == '3')
                            image = image_full;
                        menuBindData.Dic_image = image;
                    }
                    if (datas.Count() > 1)
                    {
                        menuBindData.Line2_2 = datas[1];
                        menuBindData.Line2_2_Color = NormalColor;
                    }
                }
                else if (change_type == '1')
                {
                    var mstyle = (Style)Application.Current.FindResource("MenuStyle_L21");
                    menuBindData.BindStyle = mstyle;
                    if (image_type != '0')
                    {
                        if (image_type == '1')
                            image = image_up;
                        else if (image_type == '2')
                            image = image_down;
                        else if (image_type == '3')
                            image = image_full;
                        menuBindData.Dic_image = image;
                    }

                    // When LayOut[4] is '2' (up/down toggle) the upper line starts selected;
                    // otherwise the lower one does. Data "Auto,Manual" with "L2212" gives
                    // ActiveValue "Auto" and isUp true.
                    if (this.LayOut[4] == '2')
                    {
                        menuBindData.Line2_1 = datas[0];
                        menuBindData.Line2_1_Color = SelectColor;

                        menuBindData.Line2_2 = datas[1];
                        menuBindData.Line2_2_Color = NormalColor;

                        ActiveValue = datas[0];

                        isUp = true;
                    }
                    else
                    {
                        menuBindData.Line2_1 = datas[0];
                        menuBindData.Line2_1_Color = NormalColor;

                        menuBindData.Line2_2 = datas[1];
                        menuBindData.Line2_2_Color = SelectColor;

                        ActiveValue = datas[1];

                        isUp = false;
                    }
                }
                else if (change_type == '2')//left
                {
                    // Data "Input,AC|DC" shows "Input" with AC yellow and DC gray, and ActiveValue
                    // starts as "AC".
                    var mstyle = (Style)Application.Current.FindResource("MenuStyle_L22");
                    menuBindData.BindStyle = mstyle;

                    menuBindData.Line2_1 = datas[0];
                    menuBindData.Line2_1_Color = NormalColor;
                    menuBindData.Line2_2_1 = contents[0];
                    menuBindData.Line2_2_1_Color = SelectColor;
                    menuBindData.Line2_2_2 = contents[1];
                    menuBindData.Line2_2_2_Color = NoSelectColor;

                    ActiveValue = contents[0];
                    isleft = true;
                }
                else if (change_type == '3')//left cheng right
                {
                    // Three options from the second field, left one selected; LMR -1 matches that.
                    var mstyle = (Style)Application.Current.FindResource("MenuStyle_L23");
                    menuBindData.BindStyle = mstyle;

                    menuBindData.Line2_1 = datas[0];
                    menuBindData.Line2_1_Color = NormalColor;
                    menuBindData.Line2_3_1 = contents[0];
                    menuBindData.Line2_3_1_Color = SelectColor;
                    menuBindData.Line2_3_2 = contents[1];
                    menuBindData.Line2_3_2_Color = NoSelectColor;
                    menuBindData.Line2_3_3 = contents[2];
                    menuBindData.Line2_3_3_Color = NoSelectColor;

                    ActiveValue = contents[0];
                    LMR = -1;
                }
            }
            // A "button" type keeps the text set above but swaps the style.
            if (MenuType == "button")
            {
                if (show_type == '1')
                {
                    var mstyle = (Style)Application.Current.FindResource("MenuStyle_button_1");
                    menuBindData.BindStyle = mstyle;
                }
                else if (show_type == '2')
                {
                    var mstyle = (Style)Application.Current.FindResource("MenuStyle_button_2");
                    menuBindData.BindStyle = mstyle;
                }
            }

            // '5' always builds a new numeric control, while '7' keeps one that already exists, so
            // ReLoad does not reset its value.
            if (this.LayOut[4] == '5')
            {
                //设置默认值
                numberControlData = new ShowNumberControlData(setDefaultValue, setMaxValue, setMinValue, setUnit, menuIndex);
            }
            if (this.LayOut[4] == '7')
            {
                //设置默认值
                if (numberControlData == null)
                    numberControlData = new ShowNumberControlData(setDefaultValue, setMaxValue, setMinValue, setUnit, menuIndex);
            }

        }

        /// <summary>
        /// Used by child lists to write their chosen value into this key's second line; the colors
        /// stay as they are.
        /// </summary>
        public void ActiveOnlyValue(string value)
        {
            ActiveValue = value;
            menuBindData.Line2_2 = ActiveValue;
        }

        /// <summary>
        /// Reads the option text from menuBindData, so it only makes sense after a change_type '2'
        /// layout filled Line2_2_1 and Line2_2_2.
        /// </summary>
        public void ActiveLeft()
        {
            ActiveValue = menuBindData.Line2_2_1;
            menuBindData.Line2_2_1_Color = SelectColor;
            menuBindData.Line2_2_2_Color = NoSelectColor;
            isleft = true;
        }

        public void ActiveRight()
        {
            ActiveValue = menuBindData.Line2_2_2;
            menuBindData.Line2_2_2_Color = SelectColor;
            menuBindData.Line2_2_1_Color = NoSelectColor;
            isleft = false;
        }

        /// <summary>
        /// The three ActiveLMR methods each select one of the Line2_3 options and set LMR to -1, 0
        /// or 1 so Click can step to the next.
        /// </summary>
        public void ActiveLMR_left()
        {
            ActiveValue = menuBindData.Line2_3_1;
            menuBindData.Line2_3_1_Color = SelectColor;
            menuBindData.Line2_3_2_Color = NoSelectColor;
            menuBindData.Line2_3_3_Color = NoSelectColor;
            LMR = -1;
        }
        public void ActiveLMR_middle()
        {
            ActiveValue = menuBindData.Line2_3_2;
            menuBindData.Line2_3_1_Color = NoSelectColor;
            menuBindData.Line2_3_2_Color = SelectColor;
            menuBindData.Line2_3_3_Color = NoSelectColor;
            LMR = 0;
        }

        public void ActiveLMR_right()
        {
            ActiveValue = menuBindData.Line2_3_3;
            menuBindData.Line2_3_1_Color = NoSelectColor;
            menuBindData.Line2_3_2_Color = NoSelectColor;
            menuBindData.Line2_3_3_Color = SelectColor;
            LMR = 1;
        }


        /// <summary>
        /// ActiveUp and ActiveDown select one of the two stacked lines and set isUp for the next
        /// toggle.
        /// </summary>
        public void ActiveUp()
        {
            ActiveValue = menuBindData.Line2_1;
            menuBindData.Line2_1_Color = SelectColor;
            menuBindData.Line2_2_Color = NoSelectColor;
            isUp = true;
        }

        public void ActiveDown()
        {
            ActiveValue = menuBindData.Line2_2;
            menuBindData.Line2_2_Color = SelectColor;
            menuBindData.Line2_1_Color = NoSelectColor;
            isUp = false;
        }

        //可视控制
        private bool isVisable = true;
        /// <summary>
        /// Hiding uses Visibility.Hidden, so the key keeps its place in the layout; Click ignores
        /// hidden keys.
        /// </summary>
        public bool IsVisable
        {
            get
            {
                return isVisable;
            }
            set
            {
                isVisable = value;
                if (value)
                    menuBindData.IsVisible = Visibility.Visible;
                else
                    menuBindData.IsVisible = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Like the plain-selection branch of Click, but writes into the parent's
        /// RangeMenuButtonData and does not rebind the parent panel. It does nothing when both
        /// labels are empty or there is no parent list.
        /// </summary>
        public void SelectRangeMenuData()
        {
            ActiveValue = menuBindData.Line1;
            if (ActiveValue.IsNullorEmpty())
            {
                ActiveValue = menuBindData.Line2_1;
            }
            if (ActiveValue.IsNullorEmpty())
            {
                return;
            }
            if (CurrentMenuListData.ParentMenuListData != null)
            {
                CurrentMenuListData.ParentMenuListData.RangeMenuButtonData.ActiveOnlyValue(ActiveValue);
                ProcessMenuClick();
                MainWindow.curreneMeasurePanelData.MeasureRangeChage(ActiveValue);
            }
        }

        //点击
        public void Click()
        {
            // Keys with no data, the "L0000" layout or hidden keys ignore clicks.
            if (DataStr == "" || LayOut == "L0000" || (IsVisable == false))
                return;

            // Set before dispatch so child lists can later write back through
            // ParentMenuListData.activeMenuData.
            CurrentMenuListData.activeMenuData = this;
            // '0' is an item in a child list: its label becomes the value.
            if (this.LayOut[4] == '0')
            {
                ActiveValue = menuBindData.Line1;
                if (ActiveValue.IsNullorEmpty())
                {
                    ActiveValue = menuBindData.Line2_1;
                }

                if (MenuType == "button")
                {
                    ProcessMenuClick();
                }
                else
                {
                    // "Done" only returns to the parent panel and leaves the parent's value as it
                    // was.
                    if (DataStr == "Done")
                    {
                        CurrentMenuListData.ParentMenuListData.BindToMenuPanel();
                    }
                    else
                    {
                        if (CurrentMenuListData.ParentMenuListData != null)
                        {
                            // The value is written to the parent key, the parent panel is shown
                            // again, and then the click is sent; range lists also report the new
                            // range.
                            CurrentMenuListData.ParentMenuListData.activeMenuData.ActiveOnlyValue(ActiveValue);
                            CurrentMenuListData.ParentMenuListData.BindToMenuPanel();
                            //调用执行命令功能
                            ProcessMenuClick();
                            if (CurrentMenuListData.IsMeasureRangeListData)
                            {
                                MainWindow.curreneMeasurePanelData.MeasureRangeChage(ActiveValue);
                            }
                        }
                    }
                }
            }
            else if (this.LayOut[4] == '1')
            {
                // Clicks cycle left → right → left for two options, and left → middle → right →
                // left for three.
                if (this.LayOut[3] == '2')
                {
                    if (isleft == true)
                    {
                        ActiveRight();
                    }
                    else
                    {
                        ActiveLeft();
                    }
                }
                else if (this.LayOut[3] == '3')
                {
                    if (LMR == -1)
                    {
                        ActiveLMR_middle();
                    }
                    else if (LMR == 0)
                    {
                        ActiveLMR_right();
                    }
                    else if (LMR == 1)
                    {
                        ActiveLMR_left();
                    }
                }
                // Visibility of related keys is updated before the click goes out, using the new
                // ActiveValue.
                ProcessRelevanceMenu();
                ProcessMenuClick();
            }
            else if (this.LayOut[4] == '2')
            {
                // Each click flips between the two stacked lines.
                if (isUp == true)
                    ActiveDown();
                else
                    ActiveUp();

                ProcessMenuClick();
            }
            else if (LayOut[4] == '3')
            {
                // '3' opens the child list, '4' pages the current list; '5' and '6' do nothing on
                // click.
                ChildMenuListData.BindToMenuPanel();
            }
            else if (LayOut[4] == '4')
            {
                CurrentMenuListData.BindNextPage();
            }
            else if (LayOut[4] == '5')
            {
            }
            else if (LayOut[4] == '6')
            {
            }
            else if (LayOut[4] == '7')
            {
                // Only a two-option layout reacts: choosing the right option shows the numeric
                // control, going back left clears it.
                if (this.LayOut[3] == '2')
                {
                    if (isleft == true)
                    {
                        ActiveRight();

                        if (numberControlData == null)
                            numberControlData = new ShowNumberControlData(setDefaultValue, setMaxValue, setMinValue, setUnit, menuIndex);
                        numberControlData.ShowToControl();
                    }
                    else
                    {
                        ActiveLeft();
                        if (numberControlData != null)
                            numberControlData.Clear();
                    }

                    ProcessMenuClick();
                }
            }

        }

        private void ProcessMenuClick()
        {
            // Every action ends here, passing the click name, both commands and the current
            // ActiveValue.
            MainWindow.curreneMeasurePanelData.MenuClick(clickEventName, cmd, firstCmd, ActiveValue);
        }

        /// <summary>
        /// Bind holds comma-separated "value/indexes" rules, for example "DC/3|4,AC/5". With
        /// ActiveValue "AC", the first rule hides keys 3 and 4 and the second shows key 5. Rules
        /// that do not match are applied first, so every other rule has hidden its keys by the
        /// time the loop stops at the first match.
        /// </summary>
        private void ProcessRelevanceMenu()
        {
            if (Bind.IsNotEmpty())
            {
                var binds = Bind.Split(',');

                // OrderBy is stable and sorts false before true, so non-matching rules keep their
                // order and the match runs last; a key listed in both a non-matching and the
                // matching rule ends visible.
                foreach (var item in binds.OrderBy(o => o.Split('/')[0] == ActiveValue))
                {
                    var sp = item.Split('/');
                    var exp = sp[0];
                    // Indexes are positions in CurrentMenuListData.menuButtonDataList; int.Parse
                    // takes each part as written.
                    var menuIndexs = sp[1].Split('|').ToList();
                    if (ActiveValue == exp)
                    {
                        foreach (var index in menuIndexs)
                        {
                            var mindex = int.Parse(index);
                            CurrentMenuListData.menuButtonDataList[mindex].IsVisable = true;
                        }
                        // Only the first matching rule is applied; if none matches, every listed
                        // key stays hidden.
                        break;
                    }
                    else
                    {
                        foreach (var index in menuIndexs)
                        {
                            var mindex = int.Parse(index);
                            CurrentMenuListData.menuButtonDataList[mindex].IsVisable = false;
                        }
                    }
                }
            }
        }

    }
}
