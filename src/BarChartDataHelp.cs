/*
 * Builds a live histogram from readings that arrive one at a time. BarChartDataHelp keeps 400
 * equal-width fine bars over [rangeMin, rangeMax]. The first reading sets a narrow range around
 * itself. A reading outside the range doubles the range toward that side, as often as needed, and
 * merges neighbouring fine bars in pairs so there are still 400 of them. CombineBar then groups
 * the fine bars into display bars in BarChartDataList, and the number of display bars grows with
 * the number of readings. The display bars hold references to the same fine-bar objects as
 * barDataList, so counting a reading in one list updates the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace DM65DeskTop
{
    /// <summary>
    /// 统计图的  数据
    /// </summary>
    public class BarChartData
    {
        /// <summary>
        /// 当前比例的 结束阈值
        /// </summary>
        public double maxRange;

        /// <summary>
        ///  当前比例 的 起始阈值
        /// </summary>
        public double minRange;

        /// <summary>
        /// 落在 这个色块的个数
        /// </summary>
        public int count;

        /// <summary>
        /// 此 色块统计时中 累计到之前个数  用于统计一种结果时 需要显示百分比
        /// </summary>
        public int frontCount;

        /// <summary>
        /// CombineBar is the only code that adds to this list, and only for display bars, so a fine
        /// bar's list stays empty.
        /// </summary>
        public List<BarChartData> childrenBarData = new List<BarChartData>();

        /// <summary>
        /// Both edges are inclusive. A value on an edge shared by two bars therefore matches
        /// whichever bar is scanned first, which is the lower one.
        /// </summary>
        public bool ContainsThisValue(double value)
        {
            if (value > maxRange) return false;
            if (value < minRange) return false;
            return true;
        }
        // 转为 显示模块
        public UserDefineControls.DataModel ToDataModel(int sumDataCount)
        {
            // Value is this bar's share of all readings in percent, e.g. 30 of 120 readings gives
            // 25. The label is the upper edge with four decimals, so 4.995025 shows as "4.9950".
            return new UserDefineControls.DataModel()
            {
                Name = this.maxRange.ToString("0.0000"),
                Value = (this.count * 100.00f) / sumDataCount,
                FillBrush = System.Windows.Media.Colors.Yellow,
                FillEndBrush = System.Windows.Media.Colors.White,
            };
        }

        /// <summary>
        /// Converts only this bar's own edges. It does not touch its children or its count, so
        /// ToNewUnitLevel has to convert the fine bars separately.
        /// </summary>
        public void ToAssignLevelValue(UnitLevel oldUnitLevel, UnitLevel newUnitLevel)
        {
            maxRange = NumTool.ToAssignLevelValue(this.maxRange, oldUnitLevel, newUnitLevel);
            minRange = NumTool.ToAssignLevelValue(this.minRange, oldUnitLevel, newUnitLevel);
        }
    }

    /// <summary>
    /// 统计图  类
    /// </summary>
    public class BarChartDataHelp
    {
        /// <summary>
        /// Set by ToNewUnitLevel to the level the edges were last converted to.
        /// </summary>
        private UnitLevel unitLevel;

        /// <summary>
        /// 最大阈值
        /// </summary>
        public double rangeMax { private set; get; }

        /// <summary>
        /// 最小阈值
        /// </summary>
        public double rangeMin { private set; get; }

        /// <summary>
        /// 数据总数
        /// </summary>
        private int dataCount = 0;

        /// <summary>
        /// 固定色块数  矩形色块数
        /// </summary>
        private int barCount = 400;
        /// <summary>
        /// 当前色块数
        /// </summary>
        private int bigBarCount = 10;

        /// <summary>
        /// Empty until the first reading, then always 400 fine bars in ascending order covering
        /// [rangeMin, rangeMax].
        /// </summary>
        private List<BarChartData> barDataList = new List<BarChartData>();
        /// <summary>
        /// 统计图显示数据
        /// </summary>
        public List<BarChartData> BarChartDataList = new List<BarChartData>();


        /// <summary>
        /// Divides each display bar's count by the total number of readings. Before any data,
        /// BarChartDataList is empty, so the result is an empty list.
        /// </summary>
        public List<UserDefineControls.DataModel> GetDataModelList()
        {
            return BarChartDataList.Select(o => o.ToDataModel(dataCount)).ToList();
        }

        /// <summary>
        /// dataCount goes up before BigBarCount is read, so the grouping already includes the new
        /// reading. A range expansion regroups on its own, so the last branch regroups only when
        /// the range already holds the value but the group count has changed.
        /// </summary>
        public void AddData(double value)
        {
            dataCount++;
            var newBigBarCount = BigBarCount;
            // Only the first reading creates the range. Every later reading is tested against it,
            // and a reading inside the range with an unchanged group count changes no structure.
            if (dataCount == 1)
            {
                OnFirstValue(value);
            }
            else if (value > rangeMax)
            {
                OnValueGreateMaxRange(value);
            }
            else if (value < rangeMin)
            {
                OnValueLessMinRange(value);
            }
            else if (newBigBarCount != bigBarCount)
            {
                CombineBar();
            }

            // Finds the first display bar whose edges hold the value, then the first of its fine
            // bars that holds it, and increments both counts. The fine bar is the same object
            // stored in barDataList, so its count survives later merges and regroupings.
            for (int k = 0; k < this.BarChartDataList.Count; k++)
            {
                var barChartData = BarChartDataList[k];
                if (barChartData.ContainsThisValue(value))
                {
                    int i = 0;
                    while (i < barChartData.childrenBarData.Count)
                    {
                        var childrenBarChartData = barChartData.childrenBarData[i];
                        if (childrenBarChartData.ContainsThisValue(value))
                        {
                            childrenBarChartData.count++;
                            break;
                        }
                        i++;
                    }
                    barChartData.count++;
                    return;
                }
            }
        }

        /// <summary>
        /// The first reading sits in the middle of a range about 0.1% of its size on either side.
        /// 5.0 gives about [4.995, 5.005], so each of the 400 fine bars is about 0.000025 wide.
        /// A first reading of 0 gives about [-0.001, 0.001], so that range is not empty either.
        /// </summary>
        private void OnFirstValue(double value)
        {
            // The offset is a fraction of the value's magnitude, so a negative value also gets min
            // < max: -5 gives about [-5.005, -4.995].
            var offsetForValue = value == 0 ? 0.001f : Math.Abs(value) * 0.001f;
            this.rangeMax = (value + offsetForValue);
            this.rangeMin = (value - offsetForValue);
            barDataList = CreateBarChartData_400(rangeMin, rangeMax);
            CombineBar();
        }

        /// <summary>
        /// Each pass adds a block as wide as the current range below rangeMin, so the width
        /// doubles. From [4.995, 5.005], the value 4.98 needs two passes: [4.985, 5.005], then
        /// [4.965, 5.005].
        /// </summary>
        private void OnValueLessMinRange(double value)
        {
            while (value < rangeMin)
            {
                double barWidth = this.rangeMax - this.rangeMin;
                double tmpMinValue = this.rangeMin - barWidth;
                double tmpMaxValue = this.rangeMin;

                var firstBarDataList = CreateBarChartData_400(tmpMinValue, tmpMaxValue);
                var doubledList = new List<BarChartData>(firstBarDataList);
                doubledList.AddRange(barDataList);
                // mergedList only supplies the 400 objects; the loop below overwrites their edges
                // from each merged pair.
                var mergedList = CreateBarChartData_400(tmpMinValue, this.rangeMax);
                // Fine bars 2i and 2i+1 of the 800 side-by-side bars become bar i, and their
                // counts are summed, so no reading is lost while the bar width doubles.
                for (int i = 0; i < barCount; i++)
                {
                    var merged = mergedList[i];
                    var lower = doubledList[i * 2];
                    var upper = doubledList[i * 2 + 1];
                    merged.maxRange = lower.maxRange > upper.maxRange ? lower.maxRange : upper.maxRange;
                    merged.minRange = lower.minRange < upper.minRange ? lower.minRange : upper.minRange;
                    merged.count = lower.count + upper.count;
                    merged.frontCount = lower.frontCount + upper.frontCount;
                }
                barDataList = mergedList;
                // The lower edge moves only after the merge, because the merge built its range
                // from the old rangeMin.
                this.rangeMin = tmpMinValue;
            }
            CombineBar();
        }

        /// <summary>
        /// Mirrors OnValueLessMinRange but appends the new block above rangeMax. From [4.995,
        /// 5.005], the value 5.02 needs two passes: [4.995, 5.015], then [4.995, 5.035].
        /// </summary>
        private void OnValueGreateMaxRange(double value)
        {
            while (value > rangeMax)
            {
                double barWidth = this.rangeMax - this.rangeMin;
                double tmpMinValue = this.rangeMax;
                double tmpMaxValue = tmpMinValue + barWidth;

                var secondBarDataList = CreateBarChartData_400(tmpMinValue, tmpMaxValue);
                var doubledList = new List<BarChartData>(barDataList);
                doubledList.AddRange(secondBarDataList);

                // Like the lower-side merge, this list only supplies 400 objects. The pair loop
                // below overwrites their edges and counts.
                var mergedList = CreateBarChartData_400(rangeMin, tmpMaxValue);
                for (int i = 0; i < barCount; i++)
                {
                    var merged = mergedList[i];
                    var lower = doubledList[i * 2];
                    var upper = doubledList[i * 2 + 1];
                    merged.maxRange = lower.maxRange > upper.maxRange ? lower.maxRange : upper.maxRange;
                    merged.minRange = lower.minRange < upper.minRange ? lower.minRange : upper.minRange;
                    merged.count = lower.count + upper.count;
                    merged.frontCount = lower.frontCount + upper.frontCount;
                }
                barDataList = mergedList;
                this.rangeMax = tmpMaxValue;
            }
            CombineBar();
        }

        /// <summary>
        /// 动态切换色块区域
        /// </summary>
        private void CombineBar()
        {
            // Display bars are rebuilt as new objects on every call, while the fine bars inside
            // them are shared by reference. A display bar held from before a regroup therefore no
            // longer appears in the list.
            this.BarChartDataList.Clear();
            int newBigBarCount = BigBarCount;
            // barInterval must divide 400 exactly, which holds for every value BigBarCount
            // returns; 80 gives groups of 5. Any other count would make the last group read past
            // the end of barDataList.
            int barInterval = barCount / newBigBarCount;
            // Example: 60 readings give BigBarCount 20 and barInterval 20. That produces 20
            // display bars; the first spans fine bars 0 to 19 and takes its edges from bar 0's min
            // and bar 19's max.
            for (int i = 0; i < barCount; i += barInterval)
            {
                var bigBar = new BarChartData();
                bigBar.minRange = barDataList[i].minRange;
                bigBar.maxRange = barDataList[i + barInterval - 1].maxRange;

                for (int a = i; a < i + barInterval; a++)
                {
                    bigBar.count += barDataList[a].count;
                    bigBar.childrenBarData.Add(barDataList[a]);
                }
                BarChartDataList.Add(bigBar);
            }

            // Stores the grouping just built, so AddData can see when the reading count crosses
            // the next threshold.
            bigBarCount = newBigBarCount;
        }

        /// <summary>
        /// Returns 400 new bars with zero counts, each (max - min) / 400 wide. For [4.995, 5.005]
        /// each bar is 0.000025 wide.
        /// </summary>
        private List<BarChartData> CreateBarChartData_400(double minValue, double maxValue)
        {
            // 每个条目的矩形色块宽度
            double barWidth = (maxValue - minValue) / barCount;
            List<BarChartData> BarChartDataList_400 = new List<BarChartData>(barCount);

            for (int i = 0; i < barCount; i++)
            {
                var barChartData = new BarChartData();
                barChartData.minRange = (barWidth * i) + minValue;
                barChartData.maxRange = barChartData.minRange + barWidth;
                BarChartDataList_400.Add(barChartData);
            }
            return BarChartDataList_400;
        }

        /// <summary>
        /// 阈值转为 指定单位
        /// </summary>
        /// <param name="newUnitLevel"></param>
        public void ToNewUnitLevel(UnitLevel oldUnitLevel, UnitLevel newUnitLevel)
        {
            // The range, the fine bars and the display bars are each converted once. Display bars
            // convert only their own edges, so the fine bars they hold are not converted twice.
            rangeMax = NumTool.ToAssignLevelValue(this.rangeMax, oldUnitLevel, newUnitLevel);
            rangeMin = NumTool.ToAssignLevelValue(this.rangeMin, oldUnitLevel, newUnitLevel);
            barDataList.ForEach(o =>
            {
                o.ToAssignLevelValue(oldUnitLevel, newUnitLevel);
            });

            BarChartDataList.ForEach(o =>
            {
                o.ToAssignLevelValue(oldUnitLevel, newUnitLevel);
            });

            this.unitLevel = newUnitLevel;
        }

        /// <summary>
        /// Gives the number of display bars for the current reading count. Each step is a divisor
        /// of 400: 51 readings give 20, 1001 give 100, and more than 10000 give 400, one per fine
        /// bar.
        /// </summary>
        private int BigBarCount
        {
            get
            {
                if (dataCount > 10000)
                {
                    return 400;
                }
                if (dataCount > 5000)
                {
                    return 200;
                }
                if (dataCount > 1000)
                {
                    return 100;
                }
                if (dataCount > 500)
                {
                    return 80;
                }
                if (dataCount > 100)
                {
                    return 40;
                }
                if (dataCount > 50)
                {
                    return 20;
                }
                return 10;
            }
        }
    }
}
