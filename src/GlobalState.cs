namespace DM65DeskTop
{
    /// <summary>
    /// 用于表示全局参数
    /// </summary>
    public class GlobalState
    {
        /// <summary>
        /// 控制运行和停止状态
        /// </summary>
        public static RunStopState runStopState;

        /// <summary>
        /// Static, so one value is shared by the whole process; it starts false.
        /// </summary>
        public static bool SystemClose;

        public static bool isSingle;
    }
}
