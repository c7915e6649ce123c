/*
 * Writes tabular data into Excel workbooks through NPOI, in two ways. The in-memory path
 * (CreateSpreadsheet, then WriteSheet or CreateSheet/AddRow, then SaveWorkbook) builds every row
 * and bolds and greys the header. It also adds an autofilter with a frozen header, sizes columns
 * from the first rows, and colors Warning and Error rows yellow and red. The streaming path
 * (CreateSWorkbook, CreateSWorksheet, SSheetWrapper.AddRow) writes .xlsx rows through a small
 * in-memory window and tracks column widths itself. Both paths depend on row 0 being the header,
 * which filters, sizing, bolding and name-based column lookup all read.
 */
using NPOI.SS.UserModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System;
using NPOI.XSSF.Streaming;
using BorderStyle = NPOI.SS.UserModel.BorderStyle;

namespace SelviTix.GeoData.Sentry.Utilities
{
    class SpreadsheetUtils
    {
        /// <summary>
        /// Wraps a new .xlsx workbook in SXSSF, so rows beyond the in-memory window are flushed to
        /// temporary files, compressed to save disk space. CreateSWorksheet expects a workbook from
        /// here, because it casts new sheets to SXSSFSheet.
        /// </summary>
        public static IWorkbook CreateSWorkbook()
        {
            XSSFWorkbook wb = new XSSFWorkbook(XSSFWorkbookType.XLSX);
            SXSSFWorkbook sWb = new SXSSFWorkbook(wb) { CompressTempFiles = true };////required for streaming
            return sWb;
        }

       

        /// <summary>
        /// Holds the next row index and the widest text seen per column for one streaming sheet,
        /// because rows already flushed by SXSSF can no longer be read for measuring. Columns must
        /// be set before the first AddRow; CreateSWorksheet sets all three properties.
        /// </summary>
        public class SSheetWrapper
        {
            public IEnumerable<string> Columns { get; set; }
            /// <summary>
            /// Widths in characters, one per header column, created on the first AddRow with a
            /// starting value of 10.
            /// </summary>
            public List<int> _columnWidths = null;
            public SXSSFSheet Sheet { get; set; }
            public int CurrentRowNum { get; set; }

            /// <summary>
            /// Numbers (int, long, double, float) become numeric cells and do not widen the column.
            /// Everything else is stored as its ToString text, with null written as a null string
            /// of width 0. For example, a 25-character string in column 2 raises that column's
            /// width from 10 to 25. A row must not have more values than Columns has entries,
            /// because each value needs a width slot.
            /// </summary>
            public void AddRow(IEnumerable<object> resultRow)
            {
                if (_columnWidths == null)
                {
                    _columnWidths = new List<int>();
                    foreach (var c in Columns)
                    {
                        _columnWidths.Add(10);
                    }
                }
                var row = Sheet.CreateRow(CurrentRowNum);
                int currentCell = 0;
                foreach (var v in resultRow)
                {
                    var cell = row.CreateCell(currentCell);
                    if (v is int || v is long || v is double || v is float)
                    {
                        cell.SetCellValue(Convert.ToDouble(v));
                    }
                    else
                    {
                        var d = v?.ToString() ?? "";
                        cell.SetCellValue(v?.ToString());
                        if (_columnWidths[currentCell] < d.Length)
                        {
                            _columnWidths[currentCell] = d.Length;
                        }
                    }
                    currentCell++;
                }
                CurrentRowNum++;

            }

            /// <summary>
            /// Spans rows 0 through CurrentRowNum, the index the next AddRow would use. Freezing at
            /// row 1 keeps the header visible while scrolling.
            /// </summary>
            public void SetAutoFilter()
            {
                Sheet.SetAutoFilter(new CellRangeAddress(0, CurrentRowNum, 0, Columns.Count()));
                Sheet.CreateFreezePane(0, 1);
            }
            /// <summary>
            /// Width is set in units of 1/256 of a character: the tracked width plus one, capped at
            /// Excel's 255-character maximum. For example, a tracked width of 30 gives 31 * 256 =
            /// 7936. With no rows added, every column gets 11 * 256.
            /// </summary>
            public void AutosizeColumns()
            {
                for (int colNum = 0; colNum < Columns.Count(); colNum++)
                {
                    int newWidth = (_columnWidths == null ? 10 : _columnWidths[colNum]) + 1;
                    if (newWidth > 255)
                        newWidth = 255;
                    Sheet.SetColumnWidth(colNum, newWidth * 256);
                }
            }
        }

        /// <summary>
        /// Needs a workbook from CreateSWorkbook, because the new sheet is cast to SXSSFSheet.
        /// Keeps 100 rows in memory, writes and styles the headers in row 0, and returns a wrapper
        /// whose next row is 1.
        /// </summary>
        public static SSheetWrapper CreateSWorksheet(IWorkbook wb, string sheetName, IEnumerable<string> headers)
        {
            SXSSFSheet sh = (SXSSFSheet)wb.CreateSheet(sheetName);
            sh.SetRandomAccessWindowSize(100);
            int colCount = 0;
            var headerRow = sh.CreateRow(0);
            foreach (var h in headers)
            {
                headerRow.CreateCell(colCount).SetCellValue(h);
                colCount++;
            }
            PrepareHeader(wb, sh, headerRow);
            return new SSheetWrapper { Sheet = sh, CurrentRowNum = 1, Columns = headers };
        }

        /// <summary>
        /// One bold font and one grey solid style are created per call and shared by all header
        /// cells. Cells are taken by position in row.Cells, so the header cells must be contiguous
        /// from column 0, as CreateSWorksheet writes them.
        /// </summary>
        public static void PrepareHeader(IWorkbook workbook, ISheet sheet, IRow row)
        {
            IFont hf = workbook.CreateFont();
            hf.IsBold = true;
            ICellStyle cellStyle = workbook.CreateCellStyle();
            cellStyle.FillPattern = FillPattern.SolidForeground;
            NPOIHelper.SetStyleColor(workbook, cellStyle, NPOIHelper.Grey25Percent);
            cellStyle.SetFont(hf);
            for (int i = 0; i < row.LastCellNum; i++)
            {
                row.Cells[i].CellStyle = cellStyle;
            }
        }

        /// <summary>
        /// The file name only selects .xls or .xlsx and metadata is stamped; nothing is written
        /// until SaveWorkbook.
        /// </summary>
        public static IWorkbook CreateSpreadsheet(string excelFile)
        {
            IWorkbook workbook = NPOIHelper.CreateWorkbook(excelFile);
            NPOIHelper.SetAuthor(workbook);
            
            return workbook;
        }

        /// <summary>
        /// Overwrites the file (FileMode.Create) and loops until the write succeeds. An
        /// out-of-memory failure is rethrown at once as a plain Exception. Any other failure, such
        /// as the file being open in another program, shows an OK/Cancel dialog: OK retries, Cancel
        /// throws with the original message. Because of the dialog, this must run where a message
        /// box can be shown.
        /// </summary>
        public static void SaveWorkbook(IWorkbook workbook, string excelFile)
        {
            bool saved = false;
            while (!saved)
            {
                try
                {
                    using (FileStream file = new FileStream(excelFile, FileMode.Create, System.IO.FileAccess.Write))
                    {
                        workbook.Write(file);

                        file.Close();
                        saved = true;
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw new Exception("Unable to write spreadsheet report. Out of memory.");
                }
                catch (Exception e)
                {
                    if (MessageBox.Show(string.Format("Unable to write to {0}. Retry?", excelFile), "Error writing file", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    {
                        throw new Exception(string.Format("Unable to write to {0}: {1}", excelFile, e.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Pre-creates cells 0 to columns-1, so later positional lookups through Cells[i] and
        /// GetCell find a cell in every column.
        /// </summary>
        public static IRow CreateRow(ISheet sheet, int index, int columns)
        {
            IRow row = sheet.CreateRow(index);
            for (int i = 0; i < columns; ++i)
            {
                row.CreateCell(i);
            }
            return row;
        }

        /// <summary>
        /// Creates an empty row; CreateSummarySheet fills it later by header name.
        /// </summary>
        public static IRow CreateRow(ISheet sheet, int index)
        {
            IRow row = sheet.CreateRow(index);
            return row;
        }

        /// <summary>
        /// One-shot export: a single sheet, the format chosen by the extension, saved with
        /// SaveWorkbook's retry prompt.
        /// </summary>
        public static void WriteSpreadsheet(string excelFile, string sheetName, IEnumerable<string> headers, IEnumerable<IEnumerable<object>> values)
        {
            IWorkbook workbook = CreateSpreadsheet(excelFile);
            WriteSheet(workbook, sheetName, headers, values);
            SaveWorkbook(workbook, excelFile);
        }

        /// <summary>
        /// Wraps each value list as a row of type None, so no rows get highlighted.
        /// </summary>
        public static ISheet WriteSheet(IWorkbook workbook, string sheetName, IEnumerable<string> headers, IEnumerable<IEnumerable<object>> values)
        {
            return WriteSheet(workbook, sheetName, headers, values.Select(w => new SpreadsheetRow { RowType = SpreadsheetRowType.None, Values = w }));
        }

        /// <summary>
        /// Solid LightYellow fill for Warning rows; each call adds a new style to the workbook.
        /// </summary>
        private static ICellStyle GetYellowStyle(IWorkbook wb)
        {
            ICellStyle yellowStyle = wb.CreateCellStyle();
            yellowStyle.FillPattern = FillPattern.SolidForeground;
            NPOIHelper.SetStyleColor(wb, yellowStyle, NPOIHelper.LightYellow);
            return yellowStyle;
        }

        /// <summary>
        /// Appends after the sheet's current last row, writing each value as text (null as blank)
        /// starting from column 0. The row's type is not used here, so no highlighting is applied.
        /// </summary>
        public static void AddRow(ISheet sheet, SpreadsheetRow ssRow)
        {
            int index = sheet.LastRowNum + 1;
            int columnCount = ssRow.Values.Count();
            int colIndex;
            IRow row = CreateRow(sheet, index, columnCount);
            colIndex = 0;
            foreach (object rVal in ssRow.Values)
            {
                if (rVal == null)
                {
                    AddValue(row, null, ref colIndex);
                }
                else
                {
                    AddValue(row, rVal.ToString(), ref colIndex);
                }
            }
        }

        /// <summary>
        /// Creates the sheet with a bold grey header row and no data; GetCellColumn later searches
        /// these header cells by name. The name is used as given, unlike WriteSheet, which cuts it
        /// to 31 characters.
        /// </summary>
        public static ISheet CreateSheet(IWorkbook wb, string name, string[] columns)
        {
            ISheet sheet = wb.CreateSheet(name);
            // Columns
            IRow headerRow = CreateRow(sheet, 0, columns.Count());

            IFont hf = sheet.Workbook.CreateFont();
            hf.IsBold = true;
            ICellStyle cellStyle = sheet.Workbook.CreateCellStyle();
            cellStyle.FillPattern = FillPattern.SolidForeground;
            NPOIHelper.SetStyleColor(sheet.Workbook, cellStyle, NPOIHelper.Grey25Percent);
            cellStyle.SetFont(hf);

            int i = 0;
            foreach(string h in columns)
            {
                AddValue(headerRow, h, ref i, cellStyle);
            }
            return sheet;
        }

        /// <summary>
        /// Fills a sheet whose row 0 already has header cells named "Count" and "Sheet", for
        /// example one made by CreateSheet. Each dictionary entry becomes a row, starting at row 1,
        /// in the dictionary's enumeration order. Entries with a positive count get a link to cell
        /// A1 of the sheet with that name; entries with zero get only a border.
        /// </summary>
        public static void CreateSummarySheet(ISheet sheet, Dictionary<string, int> summaries)
        {
            int rowIndex = 0;
            ICellStyle hlinkStyle = sheet.Workbook.CreateCellStyle();
            IFont hlinkFont = sheet.Workbook.CreateFont();
            hlinkFont.Underline = FontUnderlineType.Single;
            NPOIHelper.SetFontColor(sheet.Workbook, hlinkFont, System.Drawing.Color.Blue);
            hlinkStyle.SetFont(hlinkFont);
            hlinkStyle.BorderTop = BorderStyle.Thin;
            hlinkStyle.BorderLeft = BorderStyle.Thin;
            hlinkStyle.BorderRight = BorderStyle.Thin;
            hlinkStyle.BorderBottom = BorderStyle.Thin;
            ICellStyle borderStyle = sheet.Workbook.CreateCellStyle();
            borderStyle.BorderTop = BorderStyle.Thin;
            borderStyle.BorderLeft = BorderStyle.Thin;
            borderStyle.BorderRight = BorderStyle.Thin;
            borderStyle.BorderBottom = BorderStyle.Thin;
            foreach(var kvp in summaries)
            {
                ++rowIndex;
                var row = CreateRow(sheet, rowIndex);
                ICell cell = AddValue(row, kvp.Value, "Count");
                cell.CellStyle = borderStyle;
                cell = AddValue(row, kvp.Key, "Sheet");
                if(kvp.Value > 0)
                {
                    // The key is cut to 31 characters to match the names WriteSheet gives sheets,
                    // and quoted so names with spaces work. For example, key "Missing points" with
                    // count 4 links to 'Missing points'!A1.
                    IHyperlink link = sheet.Workbook.GetCreationHelper().CreateHyperlink(HyperlinkType.Document);
                    link.Address = "'" + (kvp.Key.Length > 31 ? kvp.Key.Substring(0, 31) : kvp.Key) + "'!A1";
                    cell.Hyperlink = link;
                    cell.CellStyle = hlinkStyle;
                }
                else
                {
                    cell.CellStyle = borderStyle;
                }
            }
            AutosizeColumnsFast(sheet);
        }

        /// <summary>
        /// Finds the target column by header text, so the row's sheet needs a header row; an
        /// unknown name throws. Ints become numeric cells, null or empty text becomes blank, and
        /// anything else is stored as its string.
        /// </summary>
        private static ICell AddValue(IRow row, object val, string columnName)
        {
            int colIndex = GetCellColumn(row.Sheet, columnName);
            if (colIndex < 0)
            {
                throw new Exception("Invalid Column Name: " + columnName);
            }
            
            ICell cell = row.GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK);
            if(val == null || val.ToString() == "")
            {
                cell.SetCellType(CellType.Blank);
            }
            else if(val is int)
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
        /// Linear, case-sensitive scan of row 0 comparing each cell's string value with the name;
        /// returns the first match, or -1 if none. Row 0 must exist.
        /// </summary>
        public static int GetCellColumn(ISheet sheet, string columnName)
        {
            IRow headerRow = sheet.GetRow(0);
            for(int i = 0; i < headerRow.LastCellNum; ++i)
            {
                if(headerRow.GetCell(i) != null && headerRow.GetCell(i).StringCellValue.ToString() == columnName.ToString())
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Writes one text cell, creating it if absent, and advances colIndex so that successive
        /// calls fill adjacent columns. Null or empty text gives a blank cell, and the style, when
        /// given, is applied in both cases.
        /// </summary>
        private static void AddValue(IRow row, string val, ref int colIndex, ICellStyle cellStyle = null) 
        {
            if (val == null || val == "")
            {
                row.GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellType(CellType.Blank);
            }
            else
            {
                row.GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(val);
            }
            if(cellStyle != null)
            {
                row.GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK).CellStyle = cellStyle;
            }
            colIndex++;
        }

        /// <summary>
        /// Addresses a cell by row and column index; the row must already exist, since GetRow
        /// returns null otherwise.
        /// </summary>
        private static void AddValue(ISheet sheet, string val, int rowIndex, int colIndex)
        {
            var row = sheet.GetRow(rowIndex);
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
        /// Same as the previous overload, and additionally sets the cell's style.
        /// </summary>
        private static void AddValue(ISheet sheet, string val, int rowIndex, int colIndex, ICellStyle style)
        {
            var row = sheet.GetRow(rowIndex);
            if (val == null || val == "")
            {
                row.GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellType(CellType.Blank);
            }
            else
            {
                row.GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK).SetCellValue(val);
            }
            sheet.GetRow(rowIndex).GetCell(colIndex, MissingCellPolicy.CREATE_NULL_AS_BLANK).CellStyle = style;
        }

        /// <summary>
        /// Main sheet writer. The sheet name is cut to Excel's 31-character limit, and the header
        /// row and every data row are pre-created with one cell per header. Each value is written
        /// as text. values is enumerated up to four times (two Any checks, the loop and the final
        /// Any), so it must yield the same rows on each pass.
        /// </summary>
        public static ISheet WriteSheet(IWorkbook workbook, string sheetName, IEnumerable<string> headers, IEnumerable<SpreadsheetRow> values)
        {
            ISheet sheet = workbook.CreateSheet(sheetName.Length > 31 ? sheetName.Substring(0, 31) : sheetName);
            int rowIndex = 0;
            int numColumns = headers.Count();
            IRow row = CreateRow(sheet, 0, numColumns);
            int colIndex = 0;
            foreach (string h in headers)
            {
                AddValue(row, h, ref colIndex);
            }

            // Highlight styles are created only when some row needs them, so a sheet without
            // warnings or errors adds no extra styles to the workbook.
            ICellStyle yellowStyle = null;
            if(values.Any(w => w.RowType == SpreadsheetRowType.Warning))
            {
                yellowStyle = GetYellowStyle(workbook);
            }
            ICellStyle redStyle = null;
            if (values.Any(w => w.RowType == SpreadsheetRowType.Error))
            {
                redStyle = GetRedStyle(workbook);
            }

            colIndex = 0;
            foreach (var rVal in values)
            {
                rowIndex++;
                row = CreateRow(sheet, rowIndex, numColumns);
                // Rows of type None keep a null style, so their cells stay in the default style.
                ICellStyle style = null;
                if(rVal.RowType == SpreadsheetRowType.Warning)
                {
                    style = yellowStyle;
                }else if(rVal.RowType == SpreadsheetRowType.Error)
                {
                    style = redStyle;
                }
                
                colIndex = 0;
                foreach (var v in rVal.Values)
                {
                    if (v == null)
                    {
                        AddValue(row, null, ref colIndex, style);
                    }
                    else
                    {
                        AddValue(row, v.ToString(), ref colIndex, style);
                    }
                }
            }
            // Header styling, the filter and sizing run after all rows exist, because the filter
            // spans to LastRowNum and sizing reads the first rows.
            MakeHeaderBold(sheet);
            SetAutoFilter(sheet);
            // With no data rows, the columns keep their default width.
            if (values.Any())
            {
                AutosizeColumnsFast(sheet);
            }            
            return sheet;
        }

        /// <summary>
        /// Same bold grey styling as PrepareHeader, applied to row 0 of an existing sheet. It
        /// relies on the contiguous cells that CreateRow pre-creates.
        /// </summary>
        public static void MakeHeaderBold(ISheet sheet)
        {
            var row = sheet.GetRow(0);
            IFont hf = sheet.Workbook.CreateFont();
            hf.IsBold = true;
            ICellStyle cellStyle = sheet.Workbook.CreateCellStyle();
            cellStyle.FillPattern = FillPattern.SolidForeground;
            NPOIHelper.SetStyleColor(sheet.Workbook, cellStyle, NPOIHelper.Grey25Percent);
            cellStyle.SetFont(hf); 
            for (int i = 0; i < row.LastCellNum; i++)
            {
                row.Cells[i].CellStyle = cellStyle;
            }
        }

        /// <summary>
        /// Uses NPOI's measured autosize on every header column: exact, but slower than
        /// AutosizeColumnsFast.
        /// </summary>
        public static void AutosizeColumns(ISheet sheet)
        {
            var row = sheet.GetRow(0);
            for (int i = 0; i < row.LastCellNum; i++)
            {
                sheet.AutoSizeColumn(i);
            }
        }

        /// <summary>
        /// Autosize columns looking at row[0] and the first ten rows. Also adds one character since
        /// this is not setting best fit.
        /// </summary>
        /// <param name="sheet"></param>
        public static void AutosizeColumnsFast(ISheet sheet)
        {
            var row = sheet.GetRow(0);
            for (int colNum = 0; colNum < row.LastCellNum; colNum++)
            {
                // Width is the longest cell text in rows 0 through min(LastRowNum, 10), at most
                // eleven rows, with a floor of 5 characters. Each of those rows needs a cell in
                // every header column, which CreateRow provides.
                int size = 5;
                for (int rowNum = 0, j = Math.Min(sheet.LastRowNum, 10); rowNum <= j; rowNum++)
                {
                    // Example: a longest text of 20 characters gives 21 * 1.14388 = 24.02,
                    // truncated to 24, so the width is 24 * 256 = 6144. Widths are capped at 255
                    // characters.
                    size = Math.Max(sheet.GetRow(rowNum).GetCell(colNum).ToString().Length, size);
                }
                // the 1.14388 is a fudge factor since this doesn't use FontMetrics like autofit
                sheet.SetColumnWidth(colNum, Math.Min((int)((size + 1) * 1.14388), 255) * 256);
            }

        }

        /// <summary>
        /// The filter covers the header through the last row and every header column. The freeze
        /// pane at row 1 keeps the header visible.
        /// </summary>
        public static void SetAutoFilter(ISheet sheet)
        {
            var headerRow = sheet.GetRow(0);
             sheet.SetAutoFilter(new CellRangeAddress(0, sheet.LastRowNum, 0 ,headerRow.LastCellNum-1));
             sheet.CreateFreezePane(0, 1);
        }

        private static ICellStyle GetAmberStyle(IWorkbook wb)
        {
            ICellStyle amberStyle = wb.CreateCellStyle();
            amberStyle.FillPattern = FillPattern.SolidForeground;
            NPOIHelper.SetStyleColor(wb, amberStyle, NPOIHelper.LightOrange);
            return amberStyle;
        }

        private static ICellStyle GetGreenStyle(IWorkbook wb)
        {
            ICellStyle greenStyle = wb.CreateCellStyle();
            greenStyle.FillPattern = FillPattern.SolidForeground;
            NPOIHelper.SetStyleColor(wb, greenStyle, NPOIHelper.LightGreen);
            return greenStyle;
        }

        /// <summary>
        /// Solid LightRed fill, used by WriteSheet for Error rows. Like the amber and green
        /// variants, each call adds a new style to the workbook.
        /// </summary>
        private static ICellStyle GetRedStyle(IWorkbook wb)
        {
            ICellStyle redStyle = wb.CreateCellStyle();
            redStyle.FillPattern = FillPattern.SolidForeground;
            NPOIHelper.SetStyleColor(wb, redStyle, NPOIHelper.LightRed);
            return redStyle;
        }
    }
}
