namespace DM65DeskTop
{
    /// <summary>
    /// Unit prefixes ordered by size; std is the base unit and has the value 0.
    /// </summary>
    public enum UnitLevel
    {
        n = -3,
        u = -2,
        m = -1,
        std = 0,
        K = 1,
        M = 2,
    }

    public enum MeasureMode
    {
        Auto,
        Manual,
    }

    public enum ChartType
    {
        LineChart,
        ColumnChart,
    }

    public enum RunStopState
    {
        Run,
        Stop,
    }

    public enum OffOrValue
    {
        Off,
        Value,
    }
}
