/*
 * Runs the main front-panel window for an instrument, where on-screen keys pick a measurement
 * function and a background loop streams readings to it. InitData builds one panel data object per
 * function name from the loaded menu settings. PressMeasurePanelClick binds the chosen object as
 * curreneMeasurePanelData on the static showPanel, broadcasts the change, raises isPanelChanged
 * and disables the window for a few seconds. Window_Loaded connects, shows the DCV panel and
 * starts ReadMeasureValueInThread on a pool thread, which calls ReadMeasureValueOnce to hand each
 * reading to the UI thread for recording and display. A Shift toggle changes what most keys do and
 * is cleared once a key uses it.
 */
using DM65DeskTop.UserDefineControls;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using KeySightAdapter;

namespace DM65DeskTop
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {

        
        /// <summary>
        /// InitData replaces this with the loaded settings and then reads eleven fixed keys from
        /// it, so a missing key throws KeyNotFoundException from the constructor.
        /// </summary>
        public  static Dictionary<string, MenuListData> menuDataItemDic = new Dictionary<string, MenuListData>();


        /// <summary>
        /// Set only by BindPanelData and null until the first binding; the IsShift setter, the
        /// range keys and ReadMeasureValueOnce all dereference it, so a panel must be bound before
        /// they run.
        /// </summary>
        public static BaseMeasurePanelData curreneMeasurePanelData = null;

        /// <summary>
        /// Points at the XAML display control so that other classes can reach it without a window
        /// reference.
        /// </summary>
        public static ShowPanel showPanel = null;
        private bool isShift;
        /// <summary>
        /// Besides storing the flag, the setter shows or hides the Shift indicator on the current
        /// panel, so it needs curreneMeasurePanelData to be set.
        /// </summary>
        private bool IsShift { get => isShift;
            set {
                isShift=value;
                curreneMeasurePanelData.showPanelData.State_shift = isShift==true?Visibility.Visible:Visibility.Hidden;
            }
        }
        /// <summary>
        /// Set on the UI thread by PressMeasurePanelClick and cleared by the worker loop after its
        /// pause.
        /// </summary>
        private bool isPanelChanged;
        /// <summary>
        /// Keys are the same function names that the right-hand key handlers pass to
        /// PressMeasurePanelClick.
        /// </summary>
        private Dictionary<string,BaseMeasurePanelData> baseMeasurePanelDataDic=new Dictionary<string, BaseMeasurePanelData>();
        public MainWindow()
        {
            InitializeComponent();
            // Assigned right after InitializeComponent creates the control and before InitData
            // builds the panel objects.
            showPanel = showPanelControl;
            InitData();
            CommonCore.mainWindow = this;
        }

        /// <summary>
        /// 显示附加窗口
        /// </summary>
        void ShowOtherWindow()
        {
            var thisTop = this.Top;
            var thisLeft = this.Left;

            // Windows from an earlier press are closed first; closing one twice does nothing.
            CommonCore.gridTabelPanel?.Close();
            CommonCore.chartPanel?.Close();

            //附加窗口
            //列表窗口
           var pw=new GridTabelPanel() { Owner = this ,Left = thisLeft+this.Width,Top = thisTop };
            // The list window sits against the main window's right edge and the chart window just
            // below it; Window_LocationChanged reapplies these offsets whenever the main window
            // moves.
            CommonCore.gridTabelPanel = pw;
            //曲线窗口
            var cw=new ChartWindow() { Owner = this, Left = thisLeft ,Top = thisTop + this.Height};
            CommonCore.chartPanel = cw;

            cw.Show();
            pw.Show();
        }
        public void ShowDefaultpanel()
        {
            // With null arguments this acts like pressing the DCV key, so it selects DCI if Shift
            // is on.
            But_dcv_Click(null,null);
        }

        /// <summary>
        /// Each pass first checks for shutdown, then reconnects if needed, waiting 5 seconds after
        /// a failed attempt. It pauses briefly and takes one reading only while not stopped and not
        /// in single mode. The method awaits only ConnectDevice, and its Thread.Sleep calls block
        /// the pool thread it runs on.
        /// </summary>
        async Task ReadMeasureValueInThread()
        {
            while (true)
            {
                if (GlobalState.SystemClose)
                {
                    return;
                }

                if (!DMDriver.IsDeviceConnect())
                {
                    if(!await DMDriver.ConnectDevice())
                    {
                        System.Threading.Thread.Sleep(5 * 1000);

                        continue;
                    }
                    else
                    {
                        //进入默认界面
                        this.Dispatcher.Invoke(() =>
                        {
                            // After a reconnect the display returns to the default function, which
                            // also starts a new panel-change pause.
                            ShowDefaultpanel();
                        });
                    }
                }
                System.Threading.Thread.Sleep(3);
                // Example: a key press sets the flag, the next pass sleeps 1500 ms, and only then
                // can readings reach the panel again.
                if(isPanelChanged )
                {
                    System.Threading.Thread.Sleep(1500);
                    isPanelChanged = false;
                }
                // In the Stop state or in single mode the loop takes no readings, but it keeps
                // checking for shutdown and for the connection.
                if (GlobalState.runStopState!=RunStopState.Stop)
                {
                    if(!GlobalState.isSingle)
                    {
                        ReadMeasureValueOnce();
                    }

                }

                          
               
            }
        
        }
        /// <summary>
        /// Returns without doing anything when the device is disconnected or the read reports an
        /// error. Otherwise the same reading string goes to two UI-thread actions: recording is
        /// queued without waiting, and display is invoked and waited for.
        /// </summary>
        public void ReadMeasureValueOnce()
        {
            if (!DMDriver.IsDeviceConnect())
            {
                return;
            }
            var result = DMDriver.Read();
            if (result.HasError)
            {
                return;
            }
            //处理记录数据
            string readStr = result.StringValue;
            Action actDataTable = () =>
            {

                if (UseRecord)
                {
                    // A count of 0 marks the first reading of a recording, which gets a new file
                    // name from the current time, formatted as date_time down to seconds.
                    if (CountNum == 0)
                    {
                        FileName = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                    }

                    // Each row gets its own wall-clock time, down to milliseconds.
                    string dateTime =DateTime.Now.ToString("HH:mm:ss:fff");

                    // CountNum is the reading index before the increment, so the first reading is
                    // index 0. A true result ends the recording.
                    bool isCompleted=ExcelHelp.createExcel(FileName, readStr, dateTime, CountNum);
                    CountNum++;
                    if (isCompleted)
                    {
                        CountNum = 0;
                        // Setting UseRecord to false also unchecks the record checkbox through its
                        // setter.
                        UseRecord = false;
                        MessageBox.Show("Recording completed");
                    }

                }

            };
            // Queued ahead of the display action below at the same dispatcher priority, so
            // recording sees the reading before the panel does.
            this.Dispatcher.BeginInvoke(actDataTable);


            // A reading taken while the function changed belongs to the previous function, so it
            // is dropped until the worker has made its pause and cleared isPanelChanged.
            Action act = () =>
            {

                if (!isPanelChanged) curreneMeasurePanelData.ProcessMeasureValue(readStr);
            };
            this.Dispatcher.Invoke(act);
        }
        #region 加载数据

        /// <summary>
        /// Runs once from the constructor; a second call would throw on Add, since the keys already
        /// exist.
        /// </summary>
        void InitData()
        {

            var menuSetting = new MenuSetting();
            menuSetting.LoadMenuSetting();
            menuDataItemDic = menuSetting.menuDataListDic;


            baseMeasurePanelDataDic.Add("DCV",new DCVItem(menuDataItemDic["DCV"], "DCV"));
            baseMeasurePanelDataDic.Add("DCI", new DCIItem(menuDataItemDic["DCI"], "DCI"));
            baseMeasurePanelDataDic.Add("ACV", new ACVItem(menuDataItemDic["ACV"], "ACV"));
            baseMeasurePanelDataDic.Add("ACI", new ACIItem(menuDataItemDic["ACI"], "ACI"));
            baseMeasurePanelDataDic.Add("OHM2W", new ResItem(menuDataItemDic["OHM2W"], "OHM2W"));
            baseMeasurePanelDataDic.Add("OHM4W", new FResItem(menuDataItemDic["OHM4W"], "OHM4W"));
            baseMeasurePanelDataDic.Add("Freq", new FreqItem(menuDataItemDic["Freq"], "Freq"));
            baseMeasurePanelDataDic.Add("Cap", new CapItem(menuDataItemDic["Cap"], "Cap"));
            baseMeasurePanelDataDic.Add("Cont", new ContItem(menuDataItemDic["Cont"], "Cont"));
            baseMeasurePanelDataDic.Add("Diode", new DiodeItem(menuDataItemDic["Diode"], "Diode"));
            baseMeasurePanelDataDic.Add("Temp", new TempItem(menuDataItemDic["Temp"], "Temp"));

        }




        /// <summary>
        /// The display is cleared before the new panel data binds itself, so nothing from the
        /// previous function stays on screen.
        /// </summary>
        void BindPanelData(BaseMeasurePanelData panelData)
        {

            showPanel.Clear();

            curreneMeasurePanelData = panelData;

            curreneMeasurePanelData.BindToPanel();//绑定Panel数据

        }


        /// <summary>
        /// Replaces the soft-key menu shown on the display with the given menu list.
        /// </summary>
        public void BindMenuListData(MenuListData menuListData)
        {
          
            showPanel.ClearMenuList();
            showPanel.BindMenuListData(menuListData);
        }
        #endregion
        #region panel click

        /// <summary>
        /// The six soft keys below the display each forward the click to the matching menu button
        /// on the display control.
        /// </summary>
        private void But_menu_1_Click(object sender, RoutedEventArgs e)
        {

            showPanel.menuButton1.OnMenuClick();
        }

        private void But_menu_2_Click(object sender, RoutedEventArgs e)
        {
            showPanel.menuButton2.OnMenuClick();
        }

        private void But_menu_3_Click(object sender, RoutedEventArgs e)
        {
            showPanel.menuButton3.OnMenuClick();
        }

        private void But_menu_4_Click(object sender, RoutedEventArgs e)
        {
            showPanel.menuButton4.OnMenuClick();
        }

        private void But_menu_5_Click(object sender, RoutedEventArgs e)
        {
            showPanel.menuButton5.OnMenuClick();
        }

        private void But_menu_6_Click(object sender, RoutedEventArgs e)
        {
            showPanel.menuButton6.OnMenuClick();
        }
        #endregion
        #region 右边按钮
        /// <summary>
        /// Shift picks the second function of each key: DCV/DCI, ACV/ACI, OHM2W/OHM4W, Freq/Cap,
        /// Cont/Diode.
        /// </summary>
        private void But_dcv_Click(object sender, RoutedEventArgs e)
        {
            string panelName = "DCV";

            if (IsShift)
            {
                panelName = "DCI";
            }


            PressMeasurePanelClick(panelName);
        }
        private void But_acv_Click(object sender, RoutedEventArgs e)
        {
            string panelName = "ACV";

            if (IsShift)
            {
                panelName = "ACI";
            }


            PressMeasurePanelClick(panelName);
        }

        private void But_o2w_Click(object sender, RoutedEventArgs e)
        {
            string panelName = "OHM2W";

            if (IsShift)
            {
                panelName = "OHM4W";
            }


            PressMeasurePanelClick(panelName);
        }

        private void But_freq_Click(object sender, RoutedEventArgs e)
        {
            string panelName = "Freq";

            if (IsShift)
            {
                panelName = "Cap";
            }


            PressMeasurePanelClick(panelName);

        }

        private void But_cont_Click(object sender, RoutedEventArgs e)
        {
            string panelName = "Cont";

            if (IsShift)
            {
                panelName = "Diode";
            }


            PressMeasurePanelClick(panelName);
        }

        private void But_temp_Click(object sender, RoutedEventArgs e)
        {
            string panelName = "Temp";
            // Shift+Temp opens the side windows instead of a panel, so there is no function change
            // and no input lockout. Each press replaces the windows with new ones.
            if (IsShift)
            {
                ShowOtherWindow();
                IsShift = false;//因为进行了窗口切换，此时按钮状态复位。
                return;
            }
            else
            {
         
                PressMeasurePanelClick(panelName);
            }
        }

        private void PressMeasurePanelClick(string panelName)
        {
            // A name with no entry binds nothing, but the broadcast, the reading pause and the
            // lockout below still happen.
            if (baseMeasurePanelDataDic.ContainsKey(panelName))
            {
                var panelData = baseMeasurePanelDataDic[panelName];
                BindPanelData(panelData);
            }

            // Shift is cleared after binding, so the setter hides the indicator on the newly bound
            // panel.
            IsShift=false;
            CommonCore.BroadCastMeasurePanelChange(panelName);
            isPanelChanged = true;
            // With the default of 3 seconds, the lockout outlasts the worker's 1500 ms pause, so
            // no key can start a new change before readings resume.
            EnableWindowAfterTimes();  
        }
        #endregion
        #region utility
        /// <summary>
        /// A new utility object is created for every click; Shift swaps run/stop for reset. Shift
        /// is cleared before OnClick runs.
        /// </summary>
        private void But_runstop_Click(object sender, RoutedEventArgs e)
        {

            BaseUtilityData utility = null;

                if (!IsShift)
                {
                    utility = new Unility_runStop();
                }
                else
                {
                   utility= new Unility_reset();
                }

            IsShift = false;
            utility.OnClick();
        }

        private void But_single_Click(object sender, RoutedEventArgs e)
        {
            BaseUtilityData utility = null;

            if (!IsShift)
            {
                utility = new Unility_single();
            }
            else
            {
                utility = new Unility_reset();
            }

            IsShift = false;
            utility.OnClick();
        }

        /// <summary>
        /// Without Shift this key runs the null action; with Shift it runs the math action.
        /// </summary>
        private void But_null_Click(object sender, RoutedEventArgs e)
        {
            BaseUtilityData utility = null;
            if (!IsShift)
            {
                utility = new Unility_null();
            }
            else
            {
                utility = new Unility_math();
            }


            IsShift = false;
            utility.OnClick();
        }
        #endregion
        private void But_display_Click(object sender, RoutedEventArgs e)
        {

        }

        private void But_acquire_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Only toggles the flag; the setter updates the indicator on the current panel.
        /// </summary>
        private void But_shift_Click(object sender, RoutedEventArgs e)
        {
            this.IsShift = !IsShift;
        }

        /// <summary>
        /// The add, range and subtract keys step the current function's range list toward its end,
        /// back to its default, or toward its start.
        /// </summary>
        private void But_add_Click(object sender, RoutedEventArgs e)
        {

            curreneMeasurePanelData.menuListData.SelectRangeRear();
        }


        private void But_range_Click(object sender, RoutedEventArgs e)
        {
            curreneMeasurePanelData.menuListData.SelectRangeDefault();
        }

        private void But_subtract_Click(object sender, RoutedEventArgs e)
        {

           
            curreneMeasurePanelData.menuListData.SelectRangeFront();
        }

        private void But_up_Click(object sender, RoutedEventArgs e)
        {
            // Arrow keys act only when the display's number control holds data; otherwise the
            // press is ignored.
            var numberData = showPanel.showNumberControl.numberData;
            if (numberData != null)
            {
                numberData.ClickUp();
            }
        }

        private void But_down_Click(object sender, RoutedEventArgs e)
        {
            var numberData = showPanel.showNumberControl.numberData;
            if (numberData != null)
            {
                numberData.ClickDown();
            }
        }
        private void But_right_Click(object sender, RoutedEventArgs e)
        {
            var numberData = showPanel.showNumberControl.numberData;
            if (numberData != null)
            {
                numberData.ClickRight();
            }
        }


        private void But_left_Click(object sender, RoutedEventArgs e)
        {
            var numberData = showPanel.showNumberControl.numberData;
            if (numberData != null)
            {
                numberData.ClickLeft();
            }
        }

        /// <summary>
        /// Keeps the side windows at the offsets set in ShowOtherWindow; each window is skipped if
        /// it was never opened.
        /// </summary>
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            if(null!=CommonCore.gridTabelPanel)
            {
                CommonCore.gridTabelPanel.Left = this.Left+this.Width;
                CommonCore.gridTabelPanel.Top = this.Top;

            }

            if(null!=CommonCore.chartPanel)
            {
                CommonCore.chartPanel.Left = this.Left;
                CommonCore.chartPanel.Top = this.Top+this.Height;
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The worker loop checks this flag only at the top of each pass, so it notices it only
            // after any sleep it is currently in. The 1 second sleep here blocks the UI thread
            // while the loop winds down.
            GlobalState.SystemClose = true;
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// The window stays disabled until the first connection attempt ends. The default panel is
        /// then shown and the loop started whether or not that attempt succeeded, since the loop
        /// keeps retrying.
        /// </summary>
        private async void  Window_Loaded(object sender, RoutedEventArgs e)
        {
            //wait diplay control 
            this.IsEnabled = false;
                await   DMDriver.ConnectDevice();
            this.IsEnabled = true;
            //show default panel
            ShowDefaultpanel();

            //启动串口循环读取仪器数值后进入panel
      Task.Run(async () =>
           {
               await ReadMeasureValueInThread();
           });

        }

        /// <summary>
        /// Disables the window at once and re-enables it after the delay, both through the
        /// dispatcher, so it can be called from any thread; for example, seconds=3 gives a 3000 ms
        /// lockout.
        /// </summary>
        public void EnableWindowAfterTimes(int seconds=3)
        {
            Task.Run(async ()=>
            {
                Dispatcher.Invoke(() => {
                    this.IsEnabled = false;
                });
                await Task.Delay(seconds*1000);
               
                Dispatcher.Invoke(() => {
                    this.IsEnabled = true;
                });
              

            });

        }

        private bool _useRecord;

        /// <summary>
        /// Turning recording off also unchecks the checkbox, which covers the case where
        /// ReadMeasureValueOnce ends it. Turning it on leaves the checkbox as it is.
        /// </summary>
        public	bool UseRecord
        {
		    get { return _useRecord; }
		    set 
            { 
                _useRecord = value; 
                if(!_useRecord)
                {
                    this.cb_record.IsChecked = false;
                }
            }
        }

        private int _countNum;

        /// <summary>
        /// Index of the next reading within the current recording; 0 means that reading starts a
        /// new file.
        /// </summary>
        public	int CountNum
        {
		    get { return _countNum; }
		    set { _countNum = value; }
        }

        private string _fileName="record";

        /// <summary>
        /// Starts as "record" and is replaced by a time-based name at the first reading of each
        /// recording.
        /// </summary>
        public	string FileName
        {
		    get { return _fileName; }
		    set { _fileName = value; }
        }


        /// <summary>
        /// Each click flips recording. Starting it resets the count, so the next reading opens a
        /// new file.
        /// </summary>
        private void CB_Record_Click(object sender, RoutedEventArgs e)
        {
            UseRecord = !UseRecord;

            if(UseRecord)
            {
                CountNum = 0;
            }

        }
    }
}
