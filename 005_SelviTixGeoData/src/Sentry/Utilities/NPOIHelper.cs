/*
 * Hides the differences between the legacy binary .xls format (HSSF) and the Open XML .xlsx format
 * (XSSF) behind one set of static calls. Each method checks the runtime type of the workbook,
 * sheet or comment it is given and then builds or changes the matching format-specific object, so
 * callers can work only against the NPOI interfaces. Colors are given as System.Drawing values:
 * for .xls they are mapped to the closest palette entry, and for .xlsx they are stored as RGB.
 * Objects passed together must come from the same workbook, because the non-HSSF branches cast
 * straight to XSSF types.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Drawing;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.OpenXmlFormats.Vml;

namespace SelviTix.GeoData.Sentry.Utilities
{
    /// <summary>
    /// Helper class to simplify and generalize some common NPOI operations for different workbook formats
    /// </summary>
    class NPOIHelper
    {
        /// <summary>
        /// Picks the format from the extension alone, ignoring case. Only ".xls" gives an
        /// HSSFWorkbook; any other extension, including none, gives an empty XSSFWorkbook. Nothing
        /// is written to disk here.
        /// </summary>
        public static IWorkbook CreateWorkbook(string filename)
        {
            if (Path.GetExtension(filename).ToUpper() == ".XLS")
            {
                return new NPOI.HSSF.UserModel.HSSFWorkbook();
            }
            else
            {
                return new NPOI.XSSF.UserModel.XSSFWorkbook();
            }

        }

        /// <summary>
        /// Chooses the reader by the same extension rule as CreateWorkbook. The file is opened
        /// read-only but shared for reading and writing, so a file that another process holds open
        /// can still be read. The stream is closed as soon as the constructor returns.
        /// </summary>
        public static IWorkbook GetWorkbook(string filename)
        {
            using (FileStream file = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (Path.GetExtension(filename).ToUpper() == ".XLS")
                {
                    return new NPOI.HSSF.UserModel.HSSFWorkbook(file);
                }
                else
                {
                    return new NPOI.XSSF.UserModel.XSSFWorkbook(file);
                }
            }
        }

        #region Colors
        /// <summary>
        /// Fixed RGB colors passed to SetStyleColor and SetFontColor. For .xls they are matched to
        /// the closest palette entry, so the shade shown can differ slightly.
        /// </summary>
        public static Color Grey25Percent = Color.FromArgb(191, 191, 191);
        public static Color LightYellow = Color.FromArgb(255, 255, 153);
        public static Color Grey80Percent = Color.FromArgb(51, 51, 51);
        public static Color LightOrange = Color.FromArgb(255, 153, 0);
        public static Color LightGreen = Color.FromArgb(204, 255, 204);
        public static Color LightRed = Color.FromArgb(255, 153, 204);
        #endregion

        /// <summary>
        /// For .xls the font keeps only a palette index, found as the palette color closest to the
        /// RGB value. For any other workbook the font is cast to XSSFFont and gets the exact RGB.
        /// </summary>
        public static void SetFontColor( IWorkbook wb, IFont font, Color color)
        {
            if (wb is HSSFWorkbook)
            {
                HSSFColor hssfColor = ((HSSFWorkbook)wb).GetCustomPalette().FindSimilarColor(color.R, color.G, color.B);
                font.Color = hssfColor.Indexed;
            }
            else
            {
                ((XSSFFont)font).SetColor(new XSSFColor(color));
            }
        }

        /// <summary>
        /// Builds a one-column range from firstRow to the last row the format allows: index 65535
        /// for .xls and 1048575 for .xlsx. For example, firstRow 1 and firstCol 2 on an .xls sheet
        /// cover C2:C65536. The constructor takes its arguments as first row, last row, first
        /// column, last column.
        /// </summary>
        public static CellRangeAddress GetColumnCellRangeAddress( ISheet sheet, int firstRow, int firstCol)
        {
            if (sheet is HSSFSheet)
            {
                return new CellRangeAddress(firstRow, SpreadsheetVersion.EXCEL97.LastRowIndex, firstCol, firstCol);
            }
            else
            {
                return new CellRangeAddress(firstRow, SpreadsheetVersion.EXCEL2007.LastRowIndex, firstCol, firstCol);
            }
        }

        /// <summary>
        /// Gives the same whole-column span as GetColumnCellRangeAddress, wrapped in a list for
        /// data validation. Unlike the CellRangeAddress constructor, AddCellRangeAddress takes
        /// first row, first column, last row, last column.
        /// </summary>
        public static CellRangeAddressList GetColumnCellRangeAddressList(ISheet sheet, int firstRow, int firstCol)
        {
            if (sheet is HSSFSheet)
            {
                CellRangeAddressList crl = new CellRangeAddressList();
                crl.AddCellRangeAddress(firstRow, firstCol, SpreadsheetVersion.EXCEL97.LastRowIndex, firstCol);
                return crl;
            }
            else
            {
                CellRangeAddressList crl = new CellRangeAddressList();
                crl.AddCellRangeAddress(firstRow, firstCol, SpreadsheetVersion.EXCEL2007.LastRowIndex, firstCol);
                return crl;
            }
        }

        /// <summary>
        /// Sets both fill colors. With a SolidForeground fill pattern, as the SpreadsheetUtils
        /// callers use, the foreground color is the one shown. Streaming workbooks take the XSSF
        /// branch, which needs the style to be an XSSFCellStyle; workbooks of any other type are
        /// left unchanged.
        /// </summary>
        public static void SetStyleColor( IWorkbook wb, ICellStyle cellStyle, Color color)
        {
            if (wb is HSSFWorkbook)
            {
                HSSFColor hssfColor = ((HSSFWorkbook)wb).GetCustomPalette().FindSimilarColor(color.R, color.G, color.B);
                cellStyle.FillBackgroundColor = hssfColor.Indexed;
                cellStyle.FillForegroundColor = hssfColor.Indexed;
            }
            else if (wb is XSSFWorkbook || wb is NPOI.XSSF.Streaming.SXSSFWorkbook)
            {
                ((XSSFCellStyle)cellStyle).SetFillForegroundColor(new XSSFColor(color));
                ((XSSFCellStyle)cellStyle).SetFillBackgroundColor(new XSSFColor(color));
            }
        }

        /// <summary>
        /// The dx/dy offsets are positions inside the start and end cells. Their units differ
        /// between the two anchor types, so the same numbers do not place a shape the same way in
        /// both formats.
        /// </summary>
        public static IClientAnchor CreateAnchor( IWorkbook wb, int dx1, int dy1, int dx2, int dy2, int col1, int row1, int col2, int row2)
        {

            if (wb is HSSFWorkbook)
            {
                return new HSSFClientAnchor(dx1, dy1, dx2, dy2, col1, row1, col2, row2);
            }
            else
            {
                return new XSSFClientAnchor(dx1, dy1, dx2, dy2, col1, row1, col2, row2);
            }
        }

        /// <summary>
        /// For .xlsx comments, reaches the sheet's VML drawing through reflection and marks each
        /// shape type in it as neither filled nor stroked. Any exception along the way, including a
        /// method that cannot be found, ends in the catch and leaves the drawing as it was.
        /// </summary>
        public static void FormatComment(ISheet sheet, IComment comment)
        {
            if (comment is HSSFComment)
            {
                HSSFComment comm = (HSSFComment)comment;
            }
            else if (comment is XSSFComment)
            {
                // this is some fairly terrifying code that is nevertheless correct, I believe
                // more details here: https://stackoverflow.com/questions/32164926/cannot-set-comments-to-not-display-with-apache-poi
                XSSFComment com = (XSSFComment)comment;

                try
                {
                    // these are private types
                    var flags = BindingFlags.Static |
                                BindingFlags.Instance |
                                BindingFlags.Public |
                                BindingFlags.NonPublic;
                    XSSFSheet xssfSheet = (XSSFSheet)sheet;
                    // Fetches the drawing with false as its only argument. If the result is null,
                    // the GetItems call on the next line throws and control goes to the catch.
                    XSSFVMLDrawing vml = (XSSFVMLDrawing)xssfSheet.GetType().GetMethod("GetVMLDrawing", flags).Invoke(xssfSheet, new object[] { false });
                    // Type: NPOI.XSSF.UserModel.XSSFVMLDrawing
                    System.Collections.ArrayList items = (ArrayList)vml.GetType().GetMethod("GetItems", flags).Invoke(vml, new Object[] { });
                    // Type: System.Collections.ArrayList
                    foreach (Object item in items)
                    {
                        // Type: NPOI.OpenXmlFormats.Vml.CT_Shapetype
                        if (item is CT_Shapetype)
                        {
                            CT_Shapetype type = (CT_Shapetype)item;

                            // The change is made on the drawing's shape types, which are shared.
                            // It therefore applies to every comment shape that uses them, not only
                            // to the comment passed in.
                            type.filled = ST_TrueFalse.f;
                            type.stroked = ST_TrueFalse.f;
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Comments and rich-text cells need the string class of their own format.
        /// XSSFRichTextString is used for every non-HSSF workbook.
        /// </summary>
        public static IRichTextString CreateTextString( IWorkbook wb, string value)
        {
            if (wb is NPOI.HSSF.UserModel.HSSFWorkbook)
            {
                return new NPOI.HSSF.UserModel.HSSFRichTextString(value);
            }
            else
            {
                return new XSSFRichTextString(value);
            }
        }



        // this is kinda an ugly way to do it but I didn't see another
        // type that works with both
        public static void SetLightGrey( IWorkbook wb, ICellStyle cellStyle)
        {
            // Overwrites palette slot 45 with RGB 217,217,217 for the whole .xls workbook, so any
            // other style that points at index 45 also turns this grey. The .xlsx branch sets only
            // the foreground color. Streaming and other workbook types fall through unchanged.
            if (wb is HSSFWorkbook)
            {
                ((HSSFWorkbook)wb).GetCustomPalette().SetColorAtIndex(45, 217, 217, 217);
                cellStyle.FillBackgroundColor = 45;
                cellStyle.FillForegroundColor = 45;
            }
            else if (wb is XSSFWorkbook)
            {
                XSSFColor newColor = new XSSFColor(new byte[] { 217, 217, 217 });
                ((XSSFCellStyle)cellStyle).SetFillForegroundColor(newColor);
            }
        }


        /// <summary>
        /// The list source is a formula such as a range reference. For .xlsx the constraint comes
        /// from a helper bound to the sheet, so sheet must then be an XSSFSheet.
        /// </summary>
        public static IDataValidationConstraint CreateFormulaListConstraint(IWorkbook wb, ISheet sheet, string listFormula)
        {
            if (wb is HSSFWorkbook)
            {
                return DVConstraint.CreateFormulaListConstraint(listFormula);
            }
            else
            {
                XSSFDataValidationHelper helper = new XSSFDataValidationHelper((XSSFSheet)sheet);
                return helper.CreateFormulaListConstraint(listFormula);
            }
        }

        /// <summary>
        /// Works the same way as CreateFormulaListConstraint, but the allowed values are given
        /// inline instead of through a formula.
        /// </summary>
        public static IDataValidationConstraint CreateExplicitListConstraint(IWorkbook wb, ISheet sheet, string[] explicitListValues)
        {
            if (wb is HSSFWorkbook)
            {
                return DVConstraint.CreateExplicitListConstraint(explicitListValues);
            }
            else
            {
                XSSFDataValidationHelper helper = new XSSFDataValidationHelper((XSSFSheet)sheet);
                return helper.CreateExplicitListConstraint(explicitListValues);
            }
        }

        /// <summary>
        /// The constraint should be one built by the two methods above for the same workbook. The
        /// validation is only created here; it is not added to the sheet.
        /// </summary>
        public static IDataValidation CreateDataValidation( IWorkbook wb, ISheet sheet, CellRangeAddressList regions, IDataValidationConstraint constraint)
        {
            if (wb is HSSFWorkbook)
            {
                return new HSSFDataValidation(regions, constraint);
            }
            else
            {
                return ((XSSFDataValidationHelper)new XSSFDataValidationHelper((XSSFSheet)sheet)).CreateValidation(constraint, regions);
            }
        }

        /// <summary>
        /// Records Environment.UserName as the author and sets a fixed application name. An .xls
        /// workbook must create its property streams before SummaryInformation can be set. Any
        /// other workbook is cast to XSSFWorkbook and gets the core Creator and extended
        /// Application properties.
        /// </summary>
        public static void SetAuthor(IWorkbook wb)
        {
            if (wb is NPOI.HSSF.UserModel.HSSFWorkbook)
            {
                NPOI.HSSF.UserModel.HSSFWorkbook hssfworkbook = (NPOI.HSSF.UserModel.HSSFWorkbook)wb;

                hssfworkbook.CreateInformationProperties();
                NPOI.HPSF.SummaryInformation si = hssfworkbook.SummaryInformation;
                si.Author = Environment.UserName;
                si.ApplicationName = "GeoData Modeler";
            }
            else
            {
                NPOI.XSSF.UserModel.XSSFWorkbook workbook =
                    (NPOI.XSSF.UserModel.XSSFWorkbook)wb;

                NPOI.POIXMLProperties poiXmlProperties = workbook.GetProperties();
                NPOI.CoreProperties coreProperties = poiXmlProperties.CoreProperties;
                NPOI.CustomProperties customProperties = poiXmlProperties.CustomProperties;
                NPOI.ExtendedProperties extendedProperties = poiXmlProperties.ExtendedProperties;
                coreProperties.Creator = Environment.UserName;
                extendedProperties.props.GetProperties().Application = "GeoData Modeler";
            }
        }
    }
}
