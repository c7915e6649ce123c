/*
 * A row of cell values plus a type that decides its highlight color in WriteSheet.
 */
using System;
using System.Collections.Generic;

namespace SelviTix.GeoData.Sentry.Utilities
{
    class SpreadsheetRow
    {
        public IEnumerable<Object> Values { get; set; }
        public SpreadsheetRowType RowType { get; set; }

    }
}
