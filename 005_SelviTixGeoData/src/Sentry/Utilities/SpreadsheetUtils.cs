/*
 * Builds Excel reports in two ways. The buffered path (CreateSpreadsheet, WriteSheet,
 * SaveWorkbook, or WriteSpreadsheet doing all three) creates a workbook whose format follows the
 * file extension. It writes a header at row 0 and one row per value list from row 1, highlights
 * Warning and Error rows, then bolds the header, adds a filter with a frozen header and sizes the
 * columns. The streaming path (CreateSWorkbook, CreateSWorksheet, then SSheetWrapper.AddRow) keeps
 * only a window of rows in memory and tracks column widths itself. Many helpers read row 0, so the
 * header row must exist there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.XSSF.Streaming;
using NPOI.SS.Util;
using BorderStyle = NPOI.SS.UserModel.BorderStyle;

namespace SelviTix.GeoData.Sentry.Utilities
{
    public class SpreadsheetUtils
    {
        /// <summary>
        /// Holds a streaming sheet together with its header list and the next row index. Rows must
        /// be added in order through AddRow, because rows that have left the in-memory window can
        /// no longer be changed.
        /// </summary>
        public class SSheetWrapper
        {
            /// <summary>
            /// Widest text length seen per column, in characters. It stays null until the first
            /// AddRow, which creates it with a starting width of 10 for each header.
            /// </summary>
            public List<int> _columnWidths;

            public IEnumerable<string> Columns { get; set; }
            public SXSSFSheet Sheet { get; set; }
            /// <summary>
            /// Index of the next row to write. CreateSWorksheet starts it at 1, just below the
            /// header.
            /// </summary>
            public int CurrentRowNum { get; set; }

            /// <summary>
            /// Writes one row at CurrentRowNum and then advances it. Int32, Int64, Double and
            /// Single values become numeric cells; everything else, including decimal, is stored as
            /// its ToString text, with null counting as length 0. Only text values update the width
            /// list, so a row should have no more values than Columns has entries.
            /// </summary>
            public void AddRow(IEnumerable<object> resultRow)
            {
                if (_columnWidths == null)
                {
                    _columnWidths = new List<int>();
                    foreach (string column in Columns)
                    {
                        _columnWidths.Add(10);
                    }
                }

                IRow row = Sheet.CreateRow(CurrentRowNum);

                int i = 0;
                foreach (object val in resultRow)
                {
                    ICell cell = row.CreateCell(i);
                    if (val is Int32 ||
                        val is Int64 ||
                        val is Double ||
                        val is Single)
                    {
                        cell.SetCellValue(Convert.ToDouble(val));
                    }
                    else
                    {
                        string cellVal = val?.ToString() ?? "";
                        cell.SetCellValue(val?.ToString());
                        // The width grows to the longest text seen. For example, a 14-character
                        // value in a column still at 10 raises it to 14.
                        if (_columnWidths[i] < cellVal.Length)
                        {
                            _columnWidths[i] = cellVal.Length;
                        }
                    }
                    i++;
                }
                CurrentRowNum++;
            }

            /// <summary>
            /// Uses CurrentRowNum for the filter range, so call it after the last AddRow. The
            /// freeze pane at row 1 keeps the header visible while scrolling.
            /// </summary>
            public void SetAutoFilter()
            {
                Sheet.SetAutoFilter(new CellRangeAddress(0, CurrentRowNum, 0, Columns.Count()));
                Sheet.CreateFreezePane(0, 1);
            }

            /// <summary>
            /// Applies the tracked widths instead of measuring cells. Widths are set in 1/256 of a
            /// character, so a 12-character maximum gives (12+1)*256 = 3328. The 255-character cap
            /// keeps the result at or below 65280. Nothing happens if no row was ever added.
            /// </summary>
            public void AutosizeColumns()
            {
                if (_columnWidths == null) return;
                for (int i = 0; i < Columns.Count(); i++)
                {
                    int colWidth = _columnWidths[i] + 1; // just in case
                    if (colWidth > 255) colWidth = 255; // want to check here so I don't overflow the short below

                    Sheet.SetColumnWidth(i, colWidth * 256);
                }
            }
        }



        /// <summary>
        /// Wraps a new .xlsx workbook in a streaming workbook. Rows pushed out of memory go to
        /// temporary files, which are compressed here. CreateSWorksheet casts its sheets to
        /// SXSSFSheet, so it only works with workbooks made this way.
        /// </summary>
        public static IWorkbook CreateSWorkbook()
        {
            XSSFWorkbook xssfWorkbook = new XSSFWorkbook(NPOI.XSSF.UserModel.XSSFWorkbookType.XLSX);
            SXSSFWorkbook workbook = new SXSSFWorkbook(xssfWorkbook);
            workbook.CompressTempFiles = true;
            return workbook;
        }

        public static SSheetWrapper CreateSWorksheet(IWorkbook wb, string sheetName, IEnumerable<string> headers)
        {
            SXSSFSheet sheet = (SXSSFSheet)wb.CreateSheet(sheetName);
            // Keeps the last 100 rows in memory. Older rows are flushed and can no longer be read
            // or changed.
            sheet.SetRandomAccessWindowSize(100);

            int currentColumn = 0;

            IRow row = sheet.CreateRow(0);
            foreach (string value in headers)
            {
                row.CreateCell(currentColumn).SetCellValue(value);
                currentColumn++;
            }
            // Styles the header now, while row 0 is still in memory.
            PrepareHeader(wb, sheet, row);
            return new SSheetWrapper()
            {
                Sheet = sheet,
                CurrentRowNum = 1,
                Columns = headers
            };
        }

        /// <summary>
        /// The format follows the file extension, as in NPOIHelper.CreateWorkbook. No file is
        /// touched until SaveWorkbook.
        /// </summary>
        public static IWorkbook CreateSpreadsheet(string excelFile)
        {
            // create the xls
            IWorkbook workbook = NPOIHelper.CreateWorkbook(excelFile);

            // take down author
            NPOIHelper.SetAuthor(workbook);
            return workbook;
        }

        /// <summary>
        /// Keeps trying until a write succeeds. Running out of memory ends at once with an
        /// exception. Any other failure, such as the file being open in another program, shows a
        /// dialog: OK tries again, and Cancel throws with the original message. FileMode.Create
        /// replaces any existing file.
        /// </summary>
        public static void SaveWorkbook(IWorkbook workbook, string excelFile)
        {
            bool keepTrying = false;
            while (!keepTrying)
            {
                try
                {
                    // write the workbook
                    using (FileStream fs = new FileStream(excelFile, FileMode.Create, FileAccess.Write))
                    {
                        workbook.Write(fs);
                        fs.Close();
                        // Ends the loop; this line is reached only after Write returns without an
                        // exception.
                        keepTrying = true;
                    }

                }
                catch (OutOfMemoryException ex)
                {
                    throw new Exception("Unable to write spreadsheet report. Out of memory.");
                }
                catch (Exception ex)
                {
                    if (MessageBox.Show(string.Format("Unable to write to {0}. Retry?", excelFile), "Error writing file", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    {
                        throw new Exception(string.Format("Unable to write to {0}: {1}", excelFile, ex.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Pre-creates cells 0 to columns-1, so later code that reaches cells by position finds
        /// them.
        /// </summary>
        public static IRow CreateRow(ISheet sheet, int index, int columns)
        {
            IRow row = sheet.CreateRow(index);
            for (int i = 0; i < columns; i++)
            {
                row.CreateCell(i);
            }
            return row;
        }

        /// <summary>
        /// Creates no cells; the name-based AddValue creates cells as needed.
        /// </summary>
        public static IRow CreateRow(ISheet sheet, int index)
        {
            IRow row = sheet.CreateRow(index);
            return row;
        }

        /// <summary>
        /// The workbook is created and filled in memory, then written to disk in one step.
        /// </summary>
        public static void WriteSpreadsheet(string excelFile, string sheetName, IEnumerable<string> headers, IEnumerable<IEnumerable<object>> values)
        {
            IWorkbook workbook = CreateSpreadsheet(excelFile);
            WriteSheet(workbook, sheetName, headers, values);
            SaveWorkbook(workbook, excelFile);
        }

        public static ISheet WriteSheet(IWorkbook workbook,
            string sheetName,
            IEnumerable<string> headers,
            IEnumerable<IEnumerable<object>> values)
        {
            // Wraps each value list as a plain row. Select is lazy and the target WriteSheet
            // enumerates values several times, so the source must yield the same rows on each
            // enumeration.
            return WriteSheet(workbook, sheetName, headers,
                values.Select(w => new SpreadsheetRow()
                {
                    RowType = SpreadsheetRowType.None,
                    Values = w
                }));
        }

        /// <summary>
        /// Solid light-yellow fill, used for Warning rows.
        /// </summary>
        static ICellStyle GetYellowStyle(IWorkbook wb)
        {
            ICellStyle style = wb.CreateCellStyle();
            style.FillPattern = FillPattern.SolidForeground;
            NPOIHelper.SetStyleColor(wb, style, NPOIHelper.LightYellow);
            return style;
        }

        /// <summary>
        /// Appends after the sheet's current last row; for example, a sheet with rows 0 to 4 gets
        /// row 5. Every value is stored as text, and RowType is not used here.
        /// </summary>
        public static void AddRow(ISheet sheet, SpreadsheetRow ssRow)
        {
            int rownum = sheet.LastRowNum + 1;
            IRow row = CreateRow(sheet, rownum, ssRow.Values.Count());
            int i = 0;
            foreach (object val in ssRow.Values)
            {
                if (val == null)
                {
                    AddValue(row, null, ref i);
                }
                else
                {
                    AddValue(row, val.ToString(), ref i);
                }
            }
        }

        /// <summary>
        /// Writes the header row with one bold, grey-filled style shared by all header cells.
        /// Unlike WriteSheet, this method does not shorten the name.
        /// </summary>
        public static ISheet CreateSheet(IWorkbook wb, string name, string[] columns)
        {
            ISheet sheet = wb.CreateSheet(name);
            IRow head = CreateRow(sheet, 0, columns.Count());
            IFont boldFont = sheet.Workbook.CreateFont();
            boldFont.IsBold = true;
            ICellStyle style = sheet.Workbook.CreateCellStyle();
            style.FillPattern = FillPattern.SolidForeground;
            NPOIHelper.SetStyleColor(sheet.Workbook, style, NPOIHelper.Grey25Percent);
            style.SetFont(boldFont);

            int i = 0;
            foreach (string column in columns)
            {
                AddValue(head, column, ref i, style);
            }
            return sheet;
        }

        /// <summary>
        /// Fills one row per dictionary entry from row 1 down, in the dictionary's enumeration
        /// order. Cells are placed by header name, so row 0 of sheet must already hold "Count" and
        /// "Sheet" cells, for example from CreateSheet; otherwise AddValue throws. Entries with a
        /// count above zero get a link to cell A1 of the sheet named by the key.
        /// </summary>
        public static void CreateSummarySheet(ISheet sheet, Dictionary<string, int> summaries)
        {
            int index = 0;

            // Two styles are made once and shared. One is blue, underlined and bordered, for
            // linked names; the other is bordered only, for counts and unlinked names.
            ICellStyle st = sheet.Workbook.CreateCellStyle();
            IFont hlink_font = sheet.Workbook.CreateFont();
            hlink_font.Underline = FontUnderlineType.Single;
            NPOIHelper.SetFontColor(sheet.Workbook, hlink_font, Color.Blue);
            st.SetFont(hlink_font);
            st.BorderTop = BorderStyle.Thin;
            st.BorderLeft = BorderStyle.Thin;
            st.BorderRight = BorderStyle.Thin;
            st.BorderBottom = BorderStyle.Thin;

            ICellStyle countStyle = sheet.Workbook.CreateCellStyle();
            countStyle.BorderTop = BorderStyle.Thin;
            countStyle.BorderLeft = BorderStyle.Thin;
            countStyle.BorderRight = BorderStyle.Thin;
            countStyle.BorderBottom = BorderStyle.Thin;


            foreach (var k in summaries)
            {
                index++;

                IRow row = CreateRow(sheet, index);
                ICell c1 = AddValue(row, k.Value, "Count");

                // just call this one count
                c1.CellStyle = countStyle;

                ICell cell = AddValue(row, k.Key, "Sheet");
                if (k.Value > 0)
                {
                    // create link to the new sheet
                    IHyperlink link = sheet.Workbook.GetCreationHelper().CreateHyperlink(HyperlinkType.Document);

                    // Cuts the key to 31 characters, the same way WriteSheet cuts sheet names, so
                    // the link points at the sheet actually created. The quotes let names contain
                    // spaces.
                    link.Address = string.Format("'{0}'!A1", k.Key.Length > 31 ? k.Key.Substring(0, 31) : k.Key);
                    cell.Hyperlink = link;
                    cell.CellStyle = st;
                }
                else
                {
                    cell.CellStyle = countStyle;
                }
            }
        }

        /// <summary>
        /// Null or an empty string gives a blank cell, an int becomes a number, and any other value
        /// is stored as text. For example, 0 as an int gives the number 0, not a blank, because "0"
        /// is not empty.
        /// </summary>
        static ICell AddValue(IRow row, object val, string columnName)
        {
            // find column index for column name
            int colIndex = GetCellColumn(row.Sheet, columnName);
            if (colIndex < 0)
            {
                throw new Exception("Invalid Column Name: " + columnName);
            }

            // ensure that we don't have have existing null value
            ICell cell = row.GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK);

            if (val == null || val.ToString() == "")
            {
                cell.SetCellType(CellType.Blank);
            }
            else if (val is int)
            {
                cell.SetCellValue((int)val);
            }
            else
            {
                cell.SetCellValue(val.ToString());
            }
            return cell;
        }

        /// <summary>
        /// Scans the header row left to right and returns the first exact, case-sensitive match, or
        /// -1 if there is none. Row 0 must exist, and its cells are read as strings.
        /// </summary>
        public static int GetCellColumn(ISheet sheet, string columnName)
        {
            IRow head = sheet.GetRow(0);
            for (int i = 0; i < head.LastCellNum; i++)
            {
                if (head.GetCell(i) != null && head.GetCell(i).StringCellValue.ToString() == columnName.ToString())
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Writes one value and moves colIndex to the next column, so repeated calls fill a row
        /// left to right. Null and empty strings leave a blank cell. When a style is given, it is
        /// applied to blank cells too.
        /// </summary>
        static void AddValue(IRow row, string val, ref int colIndex, ICellStyle cellStyle = null)
        {
            if (val == null || val == "")
            {
                row.GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellType(CellType.Blank);
            }
            else
            {
                row.GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(val);
            }
            if (cellStyle != null)
            {
                row.GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK).CellStyle = cellStyle;
            }
            colIndex = colIndex + 1;
        }

        /// <summary>
        /// The row at rowIndex must already exist; only the cell is created if it is missing.
        /// </summary>
        static void AddValue(ISheet sheet, string val, int rowIndex, int colIndex)
        {
            IRow row = sheet.GetRow(rowIndex);
            if (val == null || val == "")
            {
                row.GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellType(CellType.Blank);
            }
            else
            {
                row.GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(val);
            }
        }

        /// <summary>
        /// Works like the overload above, but also sets the style, even on blank cells.
        /// </summary>
        static void AddValue(ISheet sheet, string val, int rowIndex, int colIndex, ICellStyle style)
        {
            IRow row = sheet.GetRow(rowIndex);

            if (val == null || val == "")
            {
                row.GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellType(CellType.Blank);
            }
            else
            {
                row.GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(val);
            }

            // always set the style
            row.GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK).CellStyle = style;
        }


        public static ISheet WriteSheet(IWorkbook workbook,
            string sheetName,
            IEnumerable<string> headers,
            IEnumerable<SpreadsheetRow> values)
        {
            // Cuts the name to 31 characters, the most Excel allows in a sheet name.
            ISheet sheet = workbook.CreateSheet(sheetName.Length > 31 ? sheetName.Substring(0, 31) : sheetName);

            int rowCount = 0;
            int columnCount = headers.Count();

            IRow row = CreateRow(sheet, 0, columnCount);

            int currentColumn = 0;
            foreach (string value in headers)
            {
                AddValue(row, value, ref currentColumn);
            }

            // only need to create yellow cell style once, if it's needed
            ICellStyle yellowStyle = null;
            // Each highlight style is created at most once and shared by all rows of its type,
            // instead of adding a new style per row.
            if (values.Any(w => w.RowType == SpreadsheetRowType.Warning) == true)
            {
                yellowStyle = GetYellowStyle(workbook);
            }

            ICellStyle redStyle = null;
            if (values.Any(w => w.RowType == SpreadsheetRowType.Error) == true)
            {
                redStyle = GetRedStyle(workbook);
            }

            currentColumn = 0;
            foreach (SpreadsheetRow result in values)
            {
                // rowCount starts at 0, so the first data row lands at index 1, below the header.
                rowCount++;

                row = CreateRow(sheet, rowCount, columnCount);

                // None rows keep st as null, so AddValue leaves their cells with the default
                // style.
                ICellStyle st = null;
                if (result.RowType == SpreadsheetRowType.Warning)
                {
                    st = yellowStyle;
                }
                else if (result.RowType == SpreadsheetRowType.Error)
                {
                    st = redStyle;
                }

                currentColumn = 0;
                foreach (object value in result.Values)
                {
                    if (value == null)
                    {
                        AddValue(row, null, ref currentColumn, st);
                    }
                    else
                    {
                        AddValue(row, value.ToString(), ref currentColumn, st);
                    }
                }
            }

            // Header styling, the filter and sizing run after all rows exist, because the filter
            // range and autosize read the finished sheet.
            MakeHeaderBold(sheet);

            SetAutoFilter(sheet);

            // Autosize is skipped when there are no data rows. If it runs out of memory, the
            // columns keep their default widths.
            if (values.Any() == true)
            {
                try
                {
                    AutosizeColumns(sheet);
                }
                catch (OutOfMemoryException ex)
                {
                    // ignore it
                }
            }
            return sheet;
        }

        /// <summary>
        /// Bolds and grey shades the header row, which should always be the first one.
        /// </summary>
        /// <param name="sheet"></param>
        public static void PrepareHeader(IWorkbook workbook, ISheet sheet, IRow row)
        {
            // Applies the same style as MakeHeaderBold but to a given row, which lets the
            // streaming path style row 0 before it leaves memory. Cells are reached by list
            // position, so they must run from column 0 without gaps.
            IFont font = workbook.CreateFont();
            font.IsBold = true;
            ICellStyle st = workbook.CreateCellStyle();
            st.FillPattern = FillPattern.SolidForeground;
            NPOIHelper.SetStyleColor(workbook, st, NPOIHelper.Grey25Percent);
            st.SetFont(font);
            for (int i = 0; i < row.LastCellNum; i++)
            {
                row.Cells[i].CellStyle = st;
            }
        }

        /// <summary>
        /// Styles row 0 with bold text on a solid grey fill. Like PrepareHeader, it reaches cells
        /// by list position and expects no gaps from column 0.
        /// </summary>
        public static void MakeHeaderBold(ISheet sheet)
        {
            IRow row = sheet.GetRow(0);
            IFont font = sheet.Workbook.CreateFont();
            font.IsBold = true;
            ICellStyle st = sheet.Workbook.CreateCellStyle();
            st.FillPattern = FillPattern.SolidForeground;
            NPOIHelper.SetStyleColor(sheet.Workbook, st, NPOIHelper.Grey25Percent);
            st.SetFont(font);
            for (int i = 0; i < row.LastCellNum; i++)
            {
                row.Cells[i].CellStyle = st;
            }
        }

        /// <summary>
        /// Sizes each header column from its contents. Columns beyond the header count are left as
        /// they are.
        /// </summary>
        public static void AutosizeColumns(ISheet sheet)
        {
            IRow row = sheet.GetRow(0);
            for (int i = 0; i < row.LastCellNum; i++)
            {
                sheet.AutoSizeColumn(i);
            }
        }

        /// <summary>
        /// The filter covers row 0 through the last row and every header column; for example, 3
        /// headers and 10 data rows give A1:C11. The freeze pane keeps row 0 in view.
        /// </summary>
        public static void SetAutoFilter(ISheet sheet)
        {
            IRow row = sheet.GetRow(0);
            sheet.SetAutoFilter(new NPOI.SS.Util.CellRangeAddress(0, sheet.LastRowNum, 0, row.LastCellNum - 1));
            sheet.CreateFreezePane(0, 1);
        }

        /// <summary>
        /// Solid orange fill, built the same way as the yellow and red styles.
        /// </summary>
        static ICellStyle GetAmberStyle(IWorkbook wb)
        {
            ICellStyle st = wb.CreateCellStyle();
            st.FillPattern = FillPattern.SolidForeground;
            NPOIHelper.SetStyleColor(wb, st, NPOIHelper.LightOrange);
            return st;
        }

        /// <summary>
        /// Solid light-green fill, built the same way.
        /// </summary>
        static ICellStyle GetGreenStyle(IWorkbook wb)
        {
            ICellStyle st = wb.CreateCellStyle();
            st.FillPattern = FillPattern.SolidForeground;
            NPOIHelper.SetStyleColor(wb, st, NPOIHelper.LightGreen);
            return st;
        }

        /// <summary>
        /// Solid light-red fill, used by WriteSheet for Error rows.
        /// </summary>
        static ICellStyle GetRedStyle(IWorkbook wb)
        {
            ICellStyle st = wb.CreateCellStyle();
            st.FillPattern = FillPattern.SolidForeground;
            NPOIHelper.SetStyleColor(wb, st, NPOIHelper.LightRed);
            return st;
        }
    }
}
