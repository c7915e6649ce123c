/*
 * Hides the difference between NPOI's two workbook formats: the binary .xls model (HSSF) and the
 * Open XML .xlsx model (XSSF). Each method checks the runtime type of the workbook, sheet or
 * comment, then builds or configures the matching format-specific object. This lets callers work
 * only against the shared interfaces. Colors arrive as System.Drawing RGB values. For .xls they
 * are mapped onto the workbook's indexed palette; for .xlsx they are stored as RGB bytes. In the
 * .xlsx branches, fonts, styles and sheets are cast to their XSSF classes, so they must come from
 * an XSSF workbook.
 */
using NPOI;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System;
using System.Drawing;
using System.IO;

namespace SelviTix.GeoData.Sentry.Utilities
{
    class NPOIHelper
    {
        /// <summary>
        /// Shared RGB presets passed to SetStyleColor and SetFontColor. They are public mutable
        /// statics, so reassigning one changes the color of every style built afterwards in the
        /// process.
        /// </summary>
        public static System.Drawing.Color Grey25Percent = Color.FromArgb(191, 191, 191);
        public static System.Drawing.Color LightYellow = Color.FromArgb(255, 255, 153);
        public static System.Drawing.Color Grey80Percent = Color.FromArgb(51, 51, 51);
        public static System.Drawing.Color LightOrange = Color.FromArgb(255, 153, 0);
        public static Color LightGreen = Color.FromArgb(204, 255, 204);
        public static Color LightRed = Color.FromArgb(255, 153, 204);

        /// <summary>
        /// Chooses the format from the extension alone, compared case-insensitively through
        /// ToUpper. "report.xls" or "REPORT.XLS" gives HSSF, while ".xlsx", any other extension or
        /// no extension gives XSSF. The workbook is empty and nothing touches the disk.
        /// </summary>
        public static IWorkbook CreateWorkbook(string filename)
        {
            if(Path.GetExtension(filename).ToUpper() == ".XLS")
            {
                return new HSSFWorkbook();
            }
            return new XSSFWorkbook();
        }

        /// <summary>
        /// Opens an existing file read-only, using the same extension rule as CreateWorkbook.
        /// FileShare.ReadWrite lets the open succeed while another process holds the file open for
        /// writing. The stream is disposed when the method returns.
        /// </summary>
        public static IWorkbook GetWorkbook(string filename)
        {
            using (FileStream file = new FileStream(filename, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
            {
                if (Path.GetExtension(filename).ToUpper() == ".XLS")
                {
                    return new HSSFWorkbook(file);
                }
                return new XSSFWorkbook(file);
            }
        }

        /// <summary>
        /// For .xls, FindSimilarColor snaps the color to the closest entry already in the palette,
        /// so the shown color can differ from the requested RGB. For .xlsx the exact RGB bytes are
        /// stored, and the font must be an XSSFFont or the cast throws.
        /// </summary>
        public static void SetFontColor(IWorkbook wb, IFont font, Color color)
        {
            if(wb is HSSFWorkbook)
            {
                HSSFColor hssfColor = ((HSSFWorkbook)wb).GetCustomPalette().FindSimilarColor(color.R, color.G, color.B);
                font.Color = hssfColor.Indexed;
            }
            else
            {
                ((XSSFFont)font).SetColor(new XSSFColor(new byte[] { color.R, color.G, color.B }));
            }
        }

        /// <summary>
        /// Builds a one-column range from firstRow down to the last row the format allows: 65535
        /// for .xls, 1048575 for .xlsx, both zero-based. Any sheet other than HSSFSheet, streaming
        /// sheets included, gets the larger limit.
        /// </summary>
        public static CellRangeAddress GetColumnCellRangeAddress(ISheet sheet, int firstRow, int firstCol)
        {
            if(sheet is HSSFSheet)
            {
                return new CellRangeAddress(firstRow, SpreadsheetVersion.EXCEL97.LastRowIndex, firstCol, firstCol);
            }
            return new CellRangeAddress(firstRow, SpreadsheetVersion.EXCEL2007.LastRowIndex, firstCol, firstCol);
        }

        /// <summary>
        /// Same whole-column region as GetColumnCellRangeAddress, wrapped in the list type that
        /// data validations take. AddCellRangeAddress orders its arguments firstRow, firstCol,
        /// lastRow, lastCol, unlike the CellRangeAddress constructor (firstRow, lastRow, firstCol,
        /// lastCol).
        /// </summary>
        public static CellRangeAddressList GetColumnCellRangeAddressList(ISheet sheet, int firstRow, int firstCol)
        {
            if (sheet is HSSFSheet)
            {
                CellRangeAddressList addressList = new CellRangeAddressList();
                addressList.AddCellRangeAddress(firstRow, firstCol, SpreadsheetVersion.EXCEL97.LastRowIndex, firstCol);
                return addressList;
            }
            CellRangeAddressList addressList2 = new CellRangeAddressList();
            addressList2.AddCellRangeAddress(firstRow, firstCol, SpreadsheetVersion.EXCEL2007.LastRowIndex, firstCol);
            return addressList2;
        }

        /// <summary>
        /// Sets both fill colors; with the SolidForeground pattern that callers set, the foreground
        /// is the color shown. As in SetFontColor, .xls snaps to the nearest palette entry while
        /// .xlsx keeps the exact RGB. A non-HSSF workbook needs an XSSFCellStyle.
        /// </summary>
        public static void SetStyleColor(IWorkbook wb, ICellStyle cellStyle, Color color)
        {
            if (wb is HSSFWorkbook)
            {
                HSSFColor hssfColor = ((HSSFWorkbook)wb).GetCustomPalette().FindSimilarColor(color.R, color.G, color.B);
                cellStyle.FillBackgroundColor = hssfColor.Indexed;
                cellStyle.FillForegroundColor = hssfColor.Indexed;
            }
            else
            {
                ((XSSFCellStyle)cellStyle).SetFillForegroundColor(new XSSFColor(new byte[] { color.R, color.G, color.B }));
                ((XSSFCellStyle)cellStyle).SetFillBackgroundColor(new XSSFColor(new byte[] { color.R, color.G, color.B }));
            }
        }

        /// <summary>
        /// Only picks the anchor class; the coordinates are passed through unchanged. The two
        /// formats read the dx/dy offsets in different units, so the same numbers do not place a
        /// shape identically in .xls and .xlsx.
        /// </summary>
        public static IClientAnchor CreateAnchor(IWorkbook wb, int dx1, int dy1, int dx2, int dy2, int col1, int row1, int col2, int row2)
        {
            if (wb is HSSFWorkbook)
            {
                return new HSSFClientAnchor(dx1, dy1, dx2, dy2, col1, row1, col2, row2);
            }
            return new XSSFClientAnchor(dx1, dy1, dx2, dy2, col1, row1, col2, row2);
        }

        /// <summary>
        /// For .xlsx, reflection calls the sheet's non-public GetVMLDrawing (with false) and reads
        /// its item list, then turns off fill and stroke on every shape type found. The change
        /// applies to the sheet's whole drawing, not just the comment passed in; the comment only
        /// selects the branch.
        /// </summary>
        public static void FormatComment(ISheet sheet, IComment comment)
        {
            if(comment is HSSFComment)
            {
                HSSFComment comment2 = (HSSFComment)comment;
            }
            else
            {
                XSSFComment comment2 = (XSSFComment)comment;
                // Any exception thrown inside, such as from a method not being found or a failed
                // cast, is caught and ignored. The drawing is then left as NPOI produced it.
                try
                {
                    /*
                     * Workaround for comment box lines in XLSX files appearing black. This hack uses
                     * reflection to reach the sheet's VML drawing and sets the filled and stroked attributes of its shape types.
                     */
                    var flags = System.Reflection.BindingFlags.Static
                        | System.Reflection.BindingFlags.Instance
                        | System.Reflection.BindingFlags.Public
                        | System.Reflection.BindingFlags.NonPublic;
                    var sheet2 = (XSSFSheet)sheet;
                    var vml = (XSSFVMLDrawing)sheet2.GetType().GetMethod("GetVMLDrawing", flags).Invoke(sheet2, new object[] { false });
                    var list = (System.Collections.ArrayList)(vml.GetType().GetMethod("GetItems", flags).Invoke(vml, new object[] { }));
                    foreach (var o in list)
                    {
                        // The VML item list also holds other elements; only shape-type entries are
                        // changed.
                        if (o is NPOI.OpenXmlFormats.Vml.CT_Shapetype)
                        {
                            var ctShapeType = (NPOI.OpenXmlFormats.Vml.CT_Shapetype)o;
                            ctShapeType.filled = NPOI.OpenXmlFormats.Vml.ST_TrueFalse.f;
                            ctShapeType.stroked = NPOI.OpenXmlFormats.Vml.ST_TrueFalse.f;
                        }
                    }
                }
                catch(Exception e)// Most likely scenario is that NPOI was upgraded and something here is not accessible
                {

                }
            }
        }

        /// <summary>
        /// Rich text must match the workbook's format, so the class is chosen by workbook type.
        /// </summary>
        public static IRichTextString CreateTextString(IWorkbook wb, string value)
        {
            if (wb is HSSFWorkbook)
            {
                return new HSSFRichTextString(value);
            }
            return new XSSFRichTextString(value);
        }

        /// <summary>
        /// For .xls, the Rose slot of the custom palette is overwritten with grey (217, 217, 217),
        /// so any other Rose-colored cell in the workbook also renders grey. For .xlsx only the
        /// fill foreground is set. Other workbook types, including streaming ones, are left
        /// untouched. The fill pattern is not set here, so the caller must set it for the fill to
        /// appear.
        /// </summary>
        public static void SetLightGrey(IWorkbook wb, ICellStyle cellStyle)
        {
            if (wb is HSSFWorkbook)
            {
                ((HSSFWorkbook)wb).GetCustomPalette().SetColorAtIndex((short)HSSFColor.Rose.Index, 217, 217, 217);
                cellStyle.FillBackgroundColor = HSSFColor.Rose.Index;
                cellStyle.FillForegroundColor = HSSFColor.Rose.Index;
            }
            else if (wb is XSSFWorkbook)
            {
                XSSFColor color = new XSSFColor(new byte[] { 217, 217, 217 });
                ((XSSFCellStyle)cellStyle).SetFillForegroundColor(color);
            }
        }

        /// <summary>
        /// The .xls branch uses the static DVConstraint factory. The .xlsx branch needs a
        /// validation helper bound to the sheet, which must be an XSSFSheet. The formula text is
        /// passed through as given.
        /// </summary>
        public static IDataValidationConstraint CreateFormulaListConstraint(IWorkbook wb, ISheet sheet, string listFormula)
        {
            if (wb is HSSFWorkbook)
            {
                return DVConstraint.CreateFormulaListConstraint(listFormula);
            }
            var dvHelper = new XSSFDataValidationHelper((XSSFSheet)sheet);
            return dvHelper.CreateFormulaListConstraint(listFormula);
        }

        /// <summary>
        /// Same format split as CreateFormulaListConstraint, for a fixed list of allowed values.
        /// </summary>
        public static IDataValidationConstraint CreateExplicitListConstraint(IWorkbook wb, ISheet sheet, string[] explicitListValues)
        {
            if (wb is HSSFWorkbook)
            {
                return DVConstraint.CreateExplicitListConstraint(explicitListValues);
            }
            var dvHelper = new XSSFDataValidationHelper((XSSFSheet)sheet);
            return dvHelper.CreateExplicitListConstraint(explicitListValues);
        }

        /// <summary>
        /// Ties the constraint to the cell regions; the constraint should come from the same-format
        /// factory above. The returned validation still has to be added to the sheet by the caller.
        /// </summary>
        public static IDataValidation CreateDataValidation(IWorkbook wb, ISheet sheet, CellRangeAddressList regions, IDataValidationConstraint constraint)
        {
            if (wb is HSSFWorkbook)
            {
                return new HSSFDataValidation(regions, constraint);
            }
            var dvHelper = new XSSFDataValidationHelper((XSSFSheet)sheet);
            return dvHelper.CreateValidation(constraint, regions);
        }

        /// <summary>
        /// Stamps document metadata: the author is the current Windows user name and the
        /// application name is a fixed string. For .xls the property streams are created first, so
        /// that SummaryInformation has an object to write into. For .xlsx the creator goes into the
        /// core properties and the application into the extended properties.
        /// </summary>
        public static void SetAuthor(IWorkbook wb)
        {
            if (wb is HSSFWorkbook)
            {
                HSSFWorkbook hwb = (HSSFWorkbook)wb;
                hwb.CreateInformationProperties();
                SummaryInformation si = hwb.SummaryInformation;
                si.Author = Environment.UserName;
                si.ApplicationName = "GeoData Modeler";
            }
            else
            {
                XSSFWorkbook hwb = (XSSFWorkbook)wb;
                POIXMLProperties properties = hwb.GetProperties();
                CoreProperties cp = properties.CoreProperties;
                var customProperties = properties.CustomProperties;
                ExtendedProperties ep = properties.ExtendedProperties;
                cp.Creator = Environment.UserName;
                ep.props.GetProperties().Application = "GeoData Modeler";
            }
        }
    }
}
