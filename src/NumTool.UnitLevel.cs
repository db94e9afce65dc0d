/*
 * Converts doubles between unit prefixes. ToCustomValue scales a base-unit value to M, K, m, u or
 * n by powers of 1000 and returns any other level unchanged. ToAssignLevelValue first undoes the
 * old prefix to reach the base unit, then calls ToCustomValue for the new one. The float literals
 * 1000 and 1000000 are exact, so every step scales by an exact power of ten.
 */
using System.Windows;
namespace DM65DeskTop
{
    public static class NumTool
    {
        /// <summary>
        /// 转为 自定义 单位
        /// </summary>
        /// <param name="value"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static double ToCustomValue(this double value, UnitLevel level)
        {
            // Any level not listed falls to default and returns the value unchanged.
            switch (level)
            {
                case UnitLevel.M:
                    return value.ToMValue();
                case UnitLevel.K:
                    return value.ToKValue();
                case UnitLevel.m:
                    return value.TomValue();
                case UnitLevel.u:
                    return value.TouValue();
                case UnitLevel.n:
                    return value.TonValue();
                default:
                    return value;
            }
        }
        /// <summary>
        /// 转为 M 单位
        /// </summary>
        /// <returns></returns>
        public static double ToMValue(this double value)
        {
            // Divides by one million, so 2,500,000 base units become 2.5 M.
            return value / 1000000.00f;
        }
        /// <summary>
        ///  转为 K 单位
        /// </summary>
        /// <returns></returns>
        public static double ToKValue(this double value)
        {
            return value / 1000.00f;
        }
        /// <summary>
        ///  转为 m 单位
        /// </summary>
        /// <returns></returns>
        public static double TomValue(this double value)
        {
            return value * 1000.00f;
        }
        /// <summary>
        ///  转为 u 单位
        /// </summary>
        /// <returns></returns>
        public static double TouValue(this double value)
        {
            // Two factors of 1000, so 0.000003 base units become 3 u.
            return value * 1000.00f * 1000.00f;
        }
        /// <summary>
        ///  转为 n 单位
        /// </summary>
        /// <returns></returns>
        public static double TonValue(this double value)
        {
            // Three factors of 1000, so 0.000000002 base units become about 2 n.
            return value * 1000.00f * 1000.00f * 1000.00f;
        }
        /// <summary>
        ///  转为 指定 单位
        /// </summary>
        /// <returns></returns>
        public static double ToAssignLevelValue(this double value, UnitLevel oldUnitLevel, UnitLevel newUnitLevel)
        {
            double baseValue;
            // Undoes the old prefix first. For example, 2.5 K becomes 2500 base units, and 2500 in
            // mV becomes 2.5.
            switch (oldUnitLevel)
            {
                case UnitLevel.M://单位为 M
                    baseValue = value * 1000.00f * 1000.00f;
                    break;
                case UnitLevel.K:
                    baseValue = value * 1000.00f;
                    break;
                case UnitLevel.m:
                    baseValue = value / 1000.00f;
                    break;
                case UnitLevel.u:
                    baseValue = value / 1000.00f / 1000.00f;
                    break;
                case UnitLevel.n:
                    baseValue = value / 1000.00f / 1000.00f / 1000.00f;
                    break;
                default:
                    baseValue = value;
                    break;
            }
            // Applies the new prefix to the base value, so 2.5 K converted to m gives 2500 × 1000
            // = 2,500,000.
            return baseValue.ToCustomValue(newUnitLevel);
        }
    }
}
