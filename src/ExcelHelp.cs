using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.IO;

namespace DM65DeskTop
{
    /// <summary>
    /// 记录excel操作类
    /// </summary>
    public class ExcelHelp
    {

        /// <param name="fileName">文件名 不包含 '.xlsx'</param>
        /// <param name="value">主数据</param>
        /// <param name="dateTime">附属数据</param>
        /// <param name="index">读数序号，从0起；写在第 index + 1 行</param>
        public static bool createExcel(string fileName, string value, string dateTime, int index)
        {
            // Returns true only when the file already exists and index is past maxReadingIndex, so
            // the row was not written.
            bool isCompleted = false;
            //设置结果中Excel文件的名称
            IWorkbook wk;
            string sheetName = "sheet1";

            // Files go in the record folder under the application base. FileStream does not create
            // folders, so the folder must already exist.
            string recordPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "record\\";
            string filePath = recordPath + fileName + ".xlsx";
            int maxReadingIndex = 60000;

            if (!File.Exists(filePath))
            {
                using (FileStream fsObj = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    wk = new XSSFWorkbook();
                    //创建工作表
                    ISheet sheet = wk.CreateSheet(sheetName);
                    //创建标题行:创建单元格
                    IRow title = sheet.CreateRow(0);
                    title.CreateCell(0).SetCellValue("Value");
                    title.CreateCell(1).SetCellValue("DateTime");
                    // The first reading goes under the header in the same write.
                    IRow firstRow = sheet.CreateRow(index + 1);
                    firstRow.CreateCell(0).SetCellValue(value);
                    firstRow.CreateCell(1).SetCellValue(dateTime);
                    wk.Write(fsObj);
                    fsObj.Close();
                }
            }
            else // excel文件已经存在
            {
                ISheet sheet;
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    // The workbook is read fully and its read stream closed first. FileMode.Create
                    // below truncates the same file, so reading it then would find it empty.
                    wk = new XSSFWorkbook(fs);
                }
                sheet = wk.GetSheetAt(0);
                // index counts the readings from 0 and row 0 holds the header, so reading index
                // goes in row index + 1. CreateRow replaces any row already there.
                if (index <= maxReadingIndex)
                {
                    //向表中添加新数据
                    IRow newRow = sheet.CreateRow(index + 1);
                    newRow.CreateCell(0).SetCellValue(value);
                    newRow.CreateCell(1).SetCellValue(dateTime);
                    // The whole workbook is written back; saving only the new row is not possible.
                    using (FileStream fsObj = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                    {
                        wk.Write(fsObj); // 这里必须要修改 重新写入，方被保存
                        wk.Close();
                    }
                }
                else { isCompleted = true; }
            }
            return isCompleted;
        }

    };

}
