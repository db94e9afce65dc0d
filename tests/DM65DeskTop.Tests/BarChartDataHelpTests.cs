/*
 * Tests BarChartDataHelp by feeding readings to AddData and checking rangeMin, rangeMax and the
 * column counts in BarChartDataList. It checks that a first reading of zero still leaves a range
 * that a later reading can widen, and that readings outside the range extend only the side they
 * pass. It also checks that the number of columns steps from 10 to 20 after the 51st reading
 * without losing any count.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace DM65DeskTop.Tests
{
    /// <summary>
    /// The histogram behind the column chart.
    /// </summary>
    public class BarChartDataHelpTests
    {
        /// <summary>
        /// Adds up the count field of every column to give the total number of readings the
        /// histogram holds.
        /// </summary>
        private static int CountOf(BarChartDataHelp help)
        {
            return help.BarChartDataList.Sum(o => o.count);
        }

        [Fact]
        public async Task AFirstReadingOfZeroLeavesARangeThatCanGrow()
        {
            var help = new BarChartDataHelp();

            var adding = Task.Run(() =>
            {
                help.AddData(0);
                help.AddData(0.5);
            });
            // AddData runs on a worker task that races a 5-second delay, so a hang inside it fails
            // this test instead of blocking the whole run.
            Assert.True(adding == await Task.WhenAny(adding, Task.Delay(5000)), "AddData did not return");

            Assert.True(help.rangeMin < 0 && help.rangeMax >= 0.5);
            Assert.Equal(2, CountOf(help));
        }

        [Fact]
        public void TheRangeGrowsToTakeReadingsAboveAndBelowIt()
        {
            var help = new BarChartDataHelp();
            help.AddData(5.0);
            double firstMin = help.rangeMin;

            help.AddData(5.02);
            Assert.True(help.rangeMax >= 5.02);
            // A reading above the range moves only rangeMax, and rangeMin stays where the first
            // reading put it.
            Assert.Equal(firstMin, help.rangeMin);

            help.AddData(4.98);
            Assert.True(help.rangeMin <= 4.98);
            Assert.Equal(3, CountOf(help));
            foreach (var value in new[] { 5.0, 5.02, 4.98 })
            {
                // Each of the three readings falls in its own column, each with a count of 1.
                Assert.Equal(1, help.BarChartDataList.First(o => o.ContainsThisValue(value)).count);
            }
        }

        [Fact]
        public void TheColumnsGrowWithTheNumberOfReadingsAndKeepTheirCounts()
        {
            var help = new BarChartDataHelp();
            for (int i = 0; i < 50; i++)
            {
                // This adds five values 0.0001 apart, each ten times.
                help.AddData(1.0 + (i % 5) * 0.0001);
            }
            Assert.Equal(10, help.BarChartDataList.Count);
            Assert.Equal(50, CountOf(help));

            help.AddData(1.0);
            Assert.Equal(20, help.BarChartDataList.Count);
            Assert.Equal(51, CountOf(help));
            // The children of all the columns together still hold all 51 readings, so the finer
            // split keeps every count.
            Assert.Equal(51, help.BarChartDataList.SelectMany(o => o.childrenBarData).Sum(o => o.count));
        }
    }
}
