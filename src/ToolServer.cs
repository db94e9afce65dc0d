/*
 * Extension and static helpers that turn meter reply text into numbers and numbers into short
 * engineering-prefix strings for display. ToFloat and ChangeDataToFloat both parse reply text.
 * ToFloat logs text it cannot read through CommonCore and returns the overload value, while
 * ChangeDataToFloat maps the overload text to zero and parses through decimal. The
 * ToHumanizedValue overloads and ToPositiveHumanizedValue choose a prefix from n, u, m, K and M by
 * magnitude, stripping the sign first and putting it back afterwards. ToCustomValue and
 * ToCustomValuWithoutUnite instead scale a base-unit value to a prefix named by the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace DM65DeskTop
{
    /// <summary>
    /// 工具类
    /// </summary>
    public static class ToolServer
    {
        /// <summary>
        /// Because these are extension methods on string, they accept a null receiver and treat it
        /// as empty instead of throwing.
        /// </summary>
        public static bool IsNullorEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public static bool IsNotEmpty(this string str)
        {
            return !string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// 字符串转double类型数据
        /// </summary>
        public static double ToFloat(this string str)
        {
            // Commas are stripped so thousands-grouped text such as "1,234.5" parses as 1234.5.
            // The dot is the decimal point whatever the PC's culture, as the meter writes it.
            // Trim is called before any null check, so a null string throws here.
            var myStr = str.Trim().Replace(",", "");

            // Text that holds only whitespace and commas reads as 0.0, not as the overload value.
            if (myStr.IsNullorEmpty())
            {
                return 0.0;
            }
            var d = 0.0;
            // NumberStyles.Float accepts exponent text such as "1.234E-03" as well as leading and
            // trailing whitespace.
            var convertResult = double.TryParse(myStr, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d);
            if (convertResult)
            {
                return d;
            }
            else
            {
                // Logs both the raw text and the cleaned text, then returns the overload value, so
                // callers get a huge reading rather than an exception.
                CommonCore.AddLog($"convert to double error,str={str},newStr={myStr},cenvertResult={convertResult},return overload");
                return 9.9E+37f;
            }
        }

        /// <summary>
        /// 字符串转int类型数据
        /// </summary>
        public static int ToInt(this string str)
        {
            var intData = 0;
            // Parses with the current culture. Null, empty, decimal text such as "1.5" and values
            // outside the int range all fail here and throw a plain Exception that carries the
            // input.
            if (int.TryParse(str, out intData))
            {
                return intData;
            }
            else
            {
                throw new Exception("字符串转化int类型失败,string=" + str);
            }
        }

        /// <summary>
        /// 复制List
        /// </summary>
        public static List<T> Clone<T>(object List)
        {
            // Deep copies the list by serializing it to memory and reading it back, so every
            // element type must be serializable. When the object read back is not a List<T>, the
            // as cast yields null.
            using (Stream objStream = new MemoryStream())
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter objBinaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                objBinaryFormatter.Serialize(objStream, List);
                objStream.Seek(0, SeekOrigin.Begin);
                return objBinaryFormatter.Deserialize(objStream) as List<T>;
            }
        }

        /// <summary>
        /// 得到带单位格式的显示字符串
        /// </summary>
        public static string ToHumanizedValue(double value, string standUnit)
        {
            // With no unit there is no scaling, and the raw value is printed with default
            // formatting.
            if (standUnit.IsNullorEmpty())
            {
                return value.ToString();
            }

            double toValue = 0;
            string toUnit = "";

            var isNegative = 1;//正负
            if (value < 0)
            {
                isNegative = -1;
                value = Math.Abs(value);
            }

            // The micro threshold is a float literal compared as a double; 0.000001f is just
            // below 0.000001, so exactly 0.000001 prints "1.00u". Exactly 0.001 prints "1.00m".
            // Zero falls into the nano branch as "0.00n".
            if (value < 0.000001f)
            {
                toValue = value * 1000000000;
                toUnit = "n" + standUnit;
            }
            else if (value < 0.001)
            {
                toValue = value * 1000000;
                toUnit = "u" + standUnit;
            }
            else if (value < 1)
            {
                // Example: 0.0025 with unit V lands here, becomes 2.5 and prints as "2.50mV".
                toValue = value * 1000;
                toUnit = "m" + standUnit;
            }
            else if (value >= 1000000)
            {
                toValue = value / 1000000;
                toUnit = "M" + standUnit;
            }
            else if (value >= 1000)
            {
                toValue = value / 1000;
                toUnit = "K" + standUnit;
            }
            else
            {
                toValue = value;
                toUnit = standUnit;
            }

            // The sign goes back on after scaling: -1500 with unit V becomes 1.5, then -1.5, and
            // prints "-1.50KV".
            toValue *= isNegative;


            // Always two decimals. Scaled values stay below 1000 except in the M branch, which has
            // no upper bound.
            return $"{toValue.ToString("0.00")}{toUnit}";
        }

        /// <summary>
        /// 得到带单位格式的显示字符串
        /// </summary>
        public static string ToPositiveHumanizedValue(double value, bool toUp = true)
        {
            double returnValue = 0;
            string returnUnit = "";

            var isNegative = 1;//正负
            if (value < 0)
            {
                isNegative = -1;
                value = Math.Abs(value);
            }

            // Upward mode only moves to K or M, so small values get no prefix: 0.0025 prints
            // "0.0".
            if (toUp)//向上靠
            {
                if (value >= 1000000)
                {
                    returnValue = value / 1000000;
                    returnUnit = "M";
                }
                else if (value >= 1000)
                {
                    returnValue = value / 1000;
                    returnUnit = "K";
                }
                else
                {
                    returnValue = value;
                    returnUnit = "";
                }
            }
            else//向下靠
            {
                // Downward mode adds u and m but has no nano step, so 0.0000005 becomes 0.5 and
                // prints "0.5u". Exact zero is caught first and prints "0.0" with no prefix.
                if (value == 0)
                {
                    returnValue = value;
                    returnUnit = "";
                }
                else if (value < 0.001)
                {
                    returnValue = value * 1000000;
                    returnUnit = "u";
                }
                else if (value < 1)
                {
                    returnValue = value * 1000;
                    returnUnit = "m";
                }
                else if (value >= 1000000)
                {
                    returnValue = value / 1000000;
                    returnUnit = "M";
                }
                else if (value >= 1000)
                {
                    returnValue = value / 1000;
                    returnUnit = "K";
                }
                else
                {
                    returnValue = value;
                    returnUnit = "";
                }
            }
            returnValue *= isNegative;

            // One decimal here, not the two used by the string form of ToHumanizedValue.
            return $"{returnValue.ToString("0.0")}{returnUnit}";
        }

        public static string ToCustomValue(this double value, string toUnit, string standUnit)
        {
            string newValue;
            // The prefix comes from a case-sensitive substring search of toUnit in the order M, K,
            // k, m, u, n, and the first hit wins. The number keeps default double formatting, so
            // 2500 with toUnit "K" and standUnit "Ω" gives "2.5KΩ".
            if (toUnit.Contains("M"))
            {
                newValue = $"{value / 1000000}{"M"}{standUnit}";
            }
            else if (toUnit.Contains("K"))
            {
                newValue = $"{value / 1000}{"K"}{standUnit}";
            }
            else if (toUnit.Contains("k"))
            {
                newValue = $"{value / 1000}{"k"}{standUnit}";
            }
            else if (toUnit.Contains("m"))
            {
                newValue = $"{value * 1000}{"m"}{standUnit}";
            }
            else if (toUnit.Contains("u"))
            {
                newValue = $"{value * 1000000}{"u"}{standUnit}";
            }
            else if (toUnit.Contains("n"))
            {
                newValue = $"{value * 1000000000}{"n"}{standUnit}";
            }
            else
            {
                newValue = $"{value}{standUnit}";
            }
            return newValue;
        }

        public static string ToCustomValuWithoutUnite(this double standardValue, string toUnit, string formatStr = "000.0000")
        {
            string newValue;
            // Uses the same prefix search as ToCustomValue, but only the number is returned,
            // formatted with formatStr. For example, 0.0123 with "m" becomes 12.3 and prints
            // "012.3000" under the default pattern.
            if (toUnit.Contains("M"))
            {
                newValue = (standardValue / 1000000).ToString(formatStr);
            }
            else if (toUnit.Contains("K"))
            {
                newValue = (standardValue / 1000).ToString(formatStr);
            }
            else if (toUnit.Contains("k"))
            {
                newValue = (standardValue / 1000).ToString(formatStr);
            }
            else if (toUnit.Contains("m"))
            {
                newValue = (standardValue * 1000).ToString(formatStr);
            }
            else if (toUnit.Contains("u"))
            {
                newValue = (standardValue * 1000 * 1000).ToString(formatStr);
            }
            else if (toUnit.Contains("n"))
            {
                newValue = (standardValue * 1000 * 1000 * 1000).ToString(formatStr);
            }
            else
            {
                newValue = standardValue.ToString(formatStr);
            }
            return newValue;
        }


        /// <summary>
        /// True when any argument equals panelType under default equality, which for classes
        /// without an Equals override means the same reference.
        /// </summary>
        public static bool In<T>(this T panelType, params T[] typeList) where T : class, new()
        {
            return typeList.Contains(panelType);
        }

        //---------------------------------------------------------------
        /// <summary>
        /// 转换为double出问题改用decimal
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public static bool ChangeDataToFloat(string strData, out double floatNumber)
        {
            decimal tempData = 0.0m;
            try
            {
                //说明返回过载
                if (strData == "9.900000E+37")
                {
                    floatNumber = 0.0;
                    return true;
                }

                // Decimal accepts exponent text only with NumberStyles.Float; plain text uses the
                // default Number style. Text decimal cannot read, or a value beyond its range of
                // about ±7.9E28, throws and ends in the catch.
                if (strData.Contains("E") || strData.Contains("e"))
                {
                    tempData = Decimal.Parse(strData.Trim(), NumberStyles.Float);
                }
                else
                {
                    tempData = Decimal.Parse(strData);
                }
                // Decimal holds the parsed digits exactly, and the value then passes through its
                // string form into double.
                floatNumber = Double.Parse(tempData.ToString());
                return true;
            }
            catch (Exception)
            {
                // A failure reports false together with 0.0, so callers must check the return
                // value to tell a failed read from a zero reading.
                floatNumber = 0.0;
                return false;
            }

        }

        /// <summary>
        /// 转换为人性化单位
        /// </summary>
        /// <param name="value"></param>
        /// <param name="returnValue"></param>
        /// <param name="returnUnitLevel"></param>
        public static void ToHumanizedValue(this double value, out double returnValue, out UnitLevel returnUnitLevel)
        {
            returnValue = 0;
            returnUnitLevel = UnitLevel.std;

            var isNegative = 1;//正负
            if (value < 0)
            {
                isNegative = -1;
                value = Math.Abs(value);
            }

            // Unlike the string overload, zero has its own branch and stays at level std instead
            // of falling into n.
            if (value == 0)
            {
                returnValue = value;
                returnUnitLevel = UnitLevel.std;
            }
            else if (value < 0.000001f)
            {
                // Example: 0.00000047 is below the threshold and becomes 470 at level n.
                returnValue = value * 1000000000;
                returnUnitLevel = UnitLevel.n;
            }
            else if (value < 0.001)
            {
                returnValue = value * 1000000;
                returnUnitLevel = UnitLevel.u;
            }
            else if (value < 1)
            {
                returnValue = value * 1000;
                returnUnitLevel = UnitLevel.m;
            }
            else if (value >= 1000000)
            {
                returnValue = value / 1000000;
                returnUnitLevel = UnitLevel.M;
            }
            else if (value >= 1000)
            {
                returnValue = value / 1000;
                returnUnitLevel = UnitLevel.K;
            }
            else
            {
                returnValue = value;
                returnUnitLevel = UnitLevel.std;
            }

            // The sign goes back on last, so -0.002 comes out as -2 at level m.
            returnValue *= isNegative;
        }
    }


}
