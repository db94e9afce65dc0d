/*
 * Click handlers for utility menu items that drive the meter through DMDriver and keep the show
 * panel in step with it. BaseUtilityData holds a table of null-state and null-value query
 * commands, keyed by the current measure item name and shared by the handlers, plus a virtual
 * OnClick that each subclass overrides. The math handler binds the math menu, then reads the
 * device's null value and null state into its first button. The null handler flips the null state
 * and sends the set form of the state query. The other handlers reset the meter, take one reading,
 * or toggle run and stop, recording the mode in GlobalState.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace DM65DeskTop
{
    public class BaseUtilityData
    {
        /// <summary>
        /// Keyed by measure item name. Each entry holds the null on/off state query, the null value
        /// query and a label text. Looking up a name with no entry throws KeyNotFoundException, so
        /// callers must turn such items away first.
        /// </summary>
        public static Dictionary<string ,Dictionary<string,string>> mathCmdDic = new Dictionary<string, Dictionary<string, string>>
        {
            {
                "DCV",new Dictionary<string,string>{ 
                    {"nullStateCmd","VOLT:DC:NULL:STAT?"},
                    {"nullValueCmd","VOLT:DC:NULL:VALue?"},
                    {"label2_1","DCV Null"},
                }
            },
            {
                "DCI",new Dictionary<string,string>{ 
                    {"nullStateCmd","CURR:DC:NULL:STAT?"},
                    {"nullValueCmd","CURR:DC:NULL:VALue?"},
                    {"label2_1","DCI Null"}
                }
            },
            {
                "ACV",new Dictionary<string,string>{ 
                    {"nullStateCmd","VOLT:AC:NULL:STAT?"},
                    {"nullValueCmd","VOLT:AC:NULL:VALue?"},
                    {"label2_1","ACV Null"}
                }
            },
            {
                "ACI",new Dictionary<string,string>{ 
                    {"nullStateCmd","CURR:AC:NULL:STAT?"},
                    {"nullValueCmd","CURR:AC:NULL:VALue?"},
                    {"label2_1","ACI Null"}
                }
            },
            {
                "OHM2W",new Dictionary<string,string>{ 
                    {"nullStateCmd","Res:NULL:STAT?"},
                    {"nullValueCmd","Res:NULL:VALue?"},
                    {"label2_1","Ohms Null"}
                }
            }, 
            {
                "OHM4W",new Dictionary<string,string>{ 
                    {"nullStateCmd","FRes:NULL:STAT?"},
                    {"nullValueCmd","FRes:NULL:VALue?"},
                    {"label2_1","Ohms Null"}
                }
            },
            {
                "Freq",new Dictionary<string,string>{ 
                    {"nullStateCmd","FReq:NULL:STAT?"},
                    {"nullValueCmd","FReq:NULL:value?"},
                    {"label2_1","Freq Null"}
                }
            },
            {
                "Cap",new Dictionary<string,string>{ 
                    {"nullStateCmd","Cap:NULL:State?"},
                    {"nullValueCmd","Cap:NULL:value?"},
                    {"label2_1","Cap Null"}
                }
            },
            {
                "Temp",new Dictionary<string,string>{ 
                    {"nullStateCmd","Temp:NULL:State?"},
                    {"nullValueCmd","Temp:NULL:value?"},
                    {"label2_1","Temp Null"}
                }
            }
        };
        /// <summary>
        /// Returns the main window's dictionary itself, so changes made through it are seen
        /// wherever that dictionary is used.
        /// </summary>
        public Dictionary<string, MenuListData> menuListDic { get { return MainWindow.menuDataItemDic; } }
        public virtual void OnClick()
        {

        }
    }

    public class MathMenuListData : MenuListData
    {
        public bool IsBind;
        public OffOrValue offOrValue;
        public double    CurrentValue;

        /// <summary>
        /// Passes no parent, so the math list has no ParentMenuListData.
        /// </summary>
        public MathMenuListData(System.Xml.XmlNode xmlNode) : base(xmlNode)
        {
        }
    }


    public class Unility_math : BaseUtilityData
    {   
        public override void OnClick()
        {
            // When the current item has no math menu, the click does nothing.
            var menuListData = MainWindow.curreneMeasurePanelData.mathMenuListData;
            if (menuListData == null) return;
            // 更新复位值和菜单栏的复位的控制
            CommonCore.mainWindow.BindMenuListData(menuListData);
            // The value is read before the state, so if the state is on and menuButton1's click
            // runs, the number control already holds the device value.
            ReadDeviceNullValue();
            ReadNullState();
        }

        public static void ReadDeviceNullValue()
        {
            //Null值，从设备上读取初始值
            var curMeasureData = MainWindow.curreneMeasurePanelData;
            var itemName       = curMeasureData.ItemName;
            // The null value always lives on the first button of the math menu list.
            var mathMenuButton = curMeasureData.mathMenuListData.menuButtonDataList[0];
            var returnData     = DMDriver.ReadDevice(mathCmdDic[itemName]["nullValueCmd"]);
            // A failed read leaves the button's previous default text and current value in place.
            if (returnData.HasError)
            {
                return;
            }
            var str = returnData.StringValue;
            // ToFloat reads the reply the way the meter writes it, with a dot, and turns text it
            // cannot read into the overload value.
            mathMenuButton.setDefaultValue     = str.ToFloat().ToString(CultureInfo.InvariantCulture);
            // Example: a reply of "+1.234000E-03" gives 0.001234, both as the default text and as
            // the current value.
            mathMenuButton.numberControlData.currentValue = str.ToFloat();
            //根值设置焦点文本内容，如果有数值输入对话框对话框，会显示该值,刷新MenuButton2
            mathMenuButton.numberControlData.UpdataToControl();
        }
        public static void ReadNullState()
        {
            var curMeasureData = MainWindow.curreneMeasurePanelData;
            var itemName = curMeasureData.ItemName;
            var mathMenuButton = curMeasureData.mathMenuListData.menuButtonDataList[0];

            //OFF ON，从设备上读取初始值，并设置
            var returnData=DMDriver.ReadDevice(mathCmdDic[itemName]["nullStateCmd"]);
            if (returnData.HasError)
            {
                return;
            }
            // Only the exact reply "1" counts as on. Any other text, such as "0", hides the number
            // control and calls ActiveLeft on the button.
            if(returnData.StringValue=="1")
            {
                mathMenuButton.numberControlData.IsShow = true;
                //模拟菜单的点击方法
                MainWindow.showPanel.menuButton1.OnMenuClick();
            }
            else
            {
                mathMenuButton.numberControlData.IsShow = false;
                mathMenuButton.ActiveLeft();
            }
        }

    }


    public class Unility_reset : BaseUtilityData
    {
        public override void OnClick()
        {
            // *RST is the IEEE 488.2 reset command. The default panel is shown after it is sent,
            // and only when the main window exists.
            DMDriver.ControlDevice("*RST");
            ShowDefaultPanel();
        }

        private void ShowDefaultPanel()
        {
            if (CommonCore.mainWindow != null)
            {
                CommonCore.mainWindow.ShowDefaultpanel();
            }

        }
    }

    public class Unility_null : BaseUtilityData
    {
        public override void OnClick()
        {
            var curMeasureData = MainWindow.curreneMeasurePanelData;
            var showPanelData  = curMeasureData.showPanelData;
            var itemName = curMeasureData.ItemName;
            // The "Cont" and "Diode" items have no entry in mathCmdDic, so they are turned away
            // before the lookup below would throw.
            if (itemName == "Cont" || itemName == "Diode")
            {
                return;
            }

            // Turns the state query into a set command by replacing the question mark with a space
            // and then appending a space and 0 or 1. For example, "VOLT:DC:NULL:STAT?" becomes
            // "VOLT:DC:NULL:STAT  1", with two spaces.
            var cmdStr = mathCmdDic[itemName]["nullStateCmd"].Replace("?", " ");//方便下面增加参数
            // The panel indicator is the only record of the null state used here. Visible means
            // on, so this click turns null off; Hidden or Collapsed counts as off, so the click
            // turns it on.
            if (showPanelData.State_null == Visibility.Visible)
            {
                showPanelData.State_null = Visibility.Hidden;
                cmdStr += " 0";
            }
            else
            {
                showPanelData.State_null = Visibility.Visible;
                cmdStr += " 1";
            }

            //null值命令下发由菜单按钮实现
            var curBtnData = curMeasureData.mathMenuListData.menuButtonDataList[0];
            // When menuButton1 is not showing the null button, cmdStr is sent directly. Otherwise
            // that button's click runs instead, and cmdStr is not sent from here.
            if (curBtnData != MainWindow.showPanel.menuButton1.buttonData)
            {
                DMDriver.ControlDevice(cmdStr);
            }
            else
            {
                MainWindow.showPanel.menuButton1.OnMenuClick();
            }
            
        }
    }

    public class Unility_single : BaseUtilityData
    {
        public override void OnClick()
        {
            // The single flag stays set until the run/stop handler puts the meter back into run,
            // which clears it.
            GlobalState.isSingle = true;
            DMDriver.ControlDevice("");
            PerSingle();
        }

        private void PerSingle()
        {
            // Shows Run, takes one reading, then shows Stop with the text "Single Stopped".
            CommonCore.mainWindow.showPanelControl.SetRunStop(RunStopState.Run, "");
            ReadMeasureValueOnce();
            CommonCore.mainWindow.showPanelControl.SetRunStop(RunStopState.Stop,"Single Stopped");
        }

        private void ReadMeasureValueOnce()
        {
            CommonCore.mainWindow.ReadMeasureValueOnce();
        }
    }

    public class Unility_runStop : BaseUtilityData
    {
        public override void OnClick()
        {
            string cmdStr;
            // Single mode counts as stopped, so the next click always resumes run even when
            // runStopState still says Run.
            if (GlobalState.runStopState == RunStopState.Stop || GlobalState.isSingle)
            {
                cmdStr = "";
                SetStateRun();
            }
            else
            {
                cmdStr = "";
                SetStateStop();
            }

            DMDriver.ControlDevice(cmdStr);
        }

        /// <summary>
        /// Shows Run on the panel, then records it in GlobalState and leaves single mode.
        /// </summary>
        private void SetStateRun()
        {
            CommonCore.mainWindow.showPanelControl.SetRunStop(RunStopState.Run, "");
            GlobalState.runStopState = RunStopState.Run;
            GlobalState.isSingle     = false;
        }

        private void SetStateStop()
        {
            // Stopping leaves isSingle as it is; only SetStateRun clears it.
            CommonCore.mainWindow.showPanelControl.SetRunStop(RunStopState.Stop,"Stopped");
            GlobalState.runStopState = RunStopState.Stop;
        }
    }
}
