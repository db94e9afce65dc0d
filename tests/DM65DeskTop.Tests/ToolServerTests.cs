/*
 * Tests ToolServer's unit helpers. ToHumanizedValue either turns a value into text with an SI
 * prefix and two decimals, or gives a scaled value and a UnitLevel. ChangeDataToFloat parses a
 * meter's reply text, and ToAssignLevelValue converts a value from one level to another through
 * the base unit. The cases include sign, zero, an empty unit, the overload reply and text that
 * cannot be parsed.
 */
using Xunit;

namespace DM65DeskTop.Tests
{
    public class ToolServerTests
    {
        [Fact]
        public void ToHumanizedValueTextScalesByMagnitudeAndKeepsTheSign()
        {
            Assert.Equal("-2.50mV", ToolServer.ToHumanizedValue(-0.0025, "V"));
            // 1234.5 V becomes 1.2345 KV, which rounds to 1.23 with two decimals.
            Assert.Equal("1.23KV", ToolServer.ToHumanizedValue(1234.5, "V"));
            Assert.Equal("3.00MΩ", ToolServer.ToHumanizedValue(3000000, "Ω"));
            Assert.Equal("12.00uA", ToolServer.ToHumanizedValue(0.000012, "A"));
            Assert.Equal("5.00nF", ToolServer.ToHumanizedValue(5E-9, "F"));
            Assert.Equal("12.50Hz", ToolServer.ToHumanizedValue(12.5, "Hz"));
            // Zero in the text form takes the n prefix, while the out-parameter form gives std for
            // zero.
            Assert.Equal("0.00nV", ToolServer.ToHumanizedValue(0, "V"));
            // With an empty unit no prefix or rounding is applied, so 0.125 keeps three decimals.
            Assert.Equal("0.125", ToolServer.ToHumanizedValue(0.125, ""));
        }

        [Fact]
        public void ToHumanizedValueLevelMapsZeroToTheBaseUnit()
        {
            double value;
            UnitLevel level;

            0.0.ToHumanizedValue(out value, out level);
            Assert.Equal(UnitLevel.std, level);
            Assert.Equal(0.0, value);

            (-2500.0).ToHumanizedValue(out value, out level);
            Assert.Equal(UnitLevel.K, level);
            Assert.Equal(-2.5, value, 10);

            0.0015.ToHumanizedValue(out value, out level);
            Assert.Equal(UnitLevel.m, level);
            Assert.Equal(1.5, value, 10);

            2E-7.ToHumanizedValue(out value, out level);
            Assert.Equal(UnitLevel.n, level);
            // 2E-7 is 200 n. The value is compared to six places because the scaling is done in
            // floating point.
            Assert.Equal(200, value, 6);
        }

        [Fact]
        public void ChangeDataToFloatReadsExponentsAndReportsOverloadAndBadText()
        {
            double value;
            Assert.True(ToolServer.ChangeDataToFloat("1.5E-3", out value));
            Assert.Equal(0.0015, value);
            Assert.True(ToolServer.ChangeDataToFloat("42.125", out value));
            Assert.Equal(42.125, value);
            // 9.9E+37 is the meter's overload reply. It parses as true, but the value given back
            // is 0.
            Assert.True(ToolServer.ChangeDataToFloat("9.900000E+37", out value));
            Assert.Equal(0.0, value);
            Assert.False(ToolServer.ChangeDataToFloat("9.9E+40", out value));
            Assert.False(ToolServer.ChangeDataToFloat("abc", out value));
            // Null text returns false and leaves the out value at 0.
            Assert.False(ToolServer.ChangeDataToFloat(null, out value));
            Assert.Equal(0.0, value);
        }

        [Fact]
        public void ToAssignLevelValueGoesThroughTheBaseUnit()
        {
            // 2.5 K is 2500 in the base unit, and that is 2,500,000 m.
            Assert.Equal(2500000, 2.5.ToAssignLevelValue(UnitLevel.K, UnitLevel.m), 6);
            Assert.Equal(0.9, 900.0.ToAssignLevelValue(UnitLevel.m, UnitLevel.std), 10);
            Assert.Equal(3000, 3.0.ToAssignLevelValue(UnitLevel.M, UnitLevel.K), 10);
            // 4 n is 4E-9 in the base unit, and that is 0.004 u.
            Assert.Equal(0.004, 4.0.ToAssignLevelValue(UnitLevel.n, UnitLevel.u), 10);
            Assert.Equal(7.0, 7.0.ToAssignLevelValue(UnitLevel.std, UnitLevel.std));
        }
    }
}
