using KeySightAdapter;
using System;
using System.Collections.Generic;

namespace DM65DeskTop
{
    /// <summary>
    /// Static events live for the whole program and keep every subscriber referenced until it
    /// unsubscribes. Handlers run synchronously on the broadcasting thread.
    /// </summary>
    public class CommonCore
    {
        /// <summary>
        /// 广播 我读到一个值
        /// </summary>
        public static event Action<double, string> onReadValue;

        /// <summary>
        /// 广播 我从DM65读到值
        /// </summary>
        public static void BroadCastReadValue(double value, string standUnit)
        {
            // With no subscriber the broadcast does nothing.
            onReadValue?.Invoke(value, standUnit);
        }


        /// <summary>
        /// 测量面板变更
        /// </summary>
        public static event Action<string> MeasurePanelChanged;

        /// <summary>
        /// 广播 测量面板变更
        /// </summary>
        public static void BroadCastMeasurePanelChange(string objStr)
        {
            MeasurePanelChanged?.Invoke(objStr);
        }

        /// <summary>
        /// 量程面板  有变化
        /// </summary>
        public static event Action<string> MeasureRangeChanged;
        /// <summary>
        /// 广播 量程变更
        /// </summary>
        public static void BroadCastMeasureRangeChange(string rangeValue)
        {
            MeasureRangeChanged?.Invoke(rangeValue);
        }

        /// <summary>
        /// 测量模式项字典
        /// </summary>
        public static Dictionary<string, BaseMeasurePanelData> basePanelItemDic = new Dictionary<string, BaseMeasurePanelData>();
        public static void AddLog(string log)
        {
        }
        /// <summary>
        /// 全局状态
        /// </summary>
        public static GlobalState globalStateData = new GlobalState();
        /// <summary>
        /// mainWindow, gridTabelPanel and chartPanel stay null until something assigns them, so
        /// check before use.
        /// </summary>
        public static MainWindow mainWindow = null;
        /// <summary>
        /// 表格面板
        /// </summary>
        public static GridTabelPanel gridTabelPanel = null;
        /// <summary>
        /// 图表面板
        /// </summary>
        public static System.Windows.Window chartPanel = null;

    }
}
