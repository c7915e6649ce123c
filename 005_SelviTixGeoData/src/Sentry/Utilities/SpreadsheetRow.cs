/*
 * One spreadsheet row: its cell values and a type that picks its highlight.
 */
using System.Collections.Generic;

namespace SelviTix.GeoData.Sentry.Utilities
{
    public class SpreadsheetRow
    {
        public IEnumerable<object> Values { get; set; }
        public SpreadsheetRowType RowType { get; set; }
    }
}
