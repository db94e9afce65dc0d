/*
 * Tests ExcelHelp.createExcel by writing four readings to a new workbook in the program's record
 * folder and reading the file back with NPOI. It expects a Value/DateTime header, one row for each
 * reading, and a true return with no row written once the last argument passes the limit.
 */
using System;
using System.IO;
using NPOI.XSSF.UserModel;
using Xunit;

namespace DM65DeskTop.Tests
{
    public class ExcelHelpTests
    {
        [Fact]
        public void RecordWritesHeaderAndEveryReadingAndEndsPastTheLimit()
        {
            // The same folder that ExcelHelp names; the build makes it beside the program only.
            var folder = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "record\\";
            Directory.CreateDirectory(folder);
            // A GUID name keeps each run from adding to a workbook left by an earlier run.
            var fileName = "test_" + Guid.NewGuid().ToString("N");

            // While the last argument is 0, 1 or 2, each call appends a row and returns false.
            Assert.False(ExcelHelp.createExcel(fileName, "1.5", "10:00:00:000", 0));
            Assert.False(ExcelHelp.createExcel(fileName, "2.5", "10:00:00:001", 1));
            Assert.False(ExcelHelp.createExcel(fileName, "3.5", "10:00:00:002", 2));
            // With 60001 the call returns true, and the check of LastRowNum shows that no fourth
            // reading was written.
            Assert.True(ExcelHelp.createExcel(fileName, "4.5", "10:00:00:003", 60001));

            using (var stream = new FileStream(folder + fileName + ".xlsx", FileMode.Open, FileAccess.Read))
            {
                var sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                Assert.Equal("Value", sheet.GetRow(0).GetCell(0).StringCellValue);
                Assert.Equal("DateTime", sheet.GetRow(0).GetCell(1).StringCellValue);
                Assert.Equal("1.5", sheet.GetRow(1).GetCell(0).StringCellValue);
                Assert.Equal("10:00:00:000", sheet.GetRow(1).GetCell(1).StringCellValue);
                Assert.Equal("2.5", sheet.GetRow(2).GetCell(0).StringCellValue);
                Assert.Equal("10:00:00:002", sheet.GetRow(3).GetCell(1).StringCellValue);
                // LastRowNum counts from zero, so 3 means the header plus three readings.
                Assert.Equal(3, sheet.LastRowNum);
            }
        }
    }
}
