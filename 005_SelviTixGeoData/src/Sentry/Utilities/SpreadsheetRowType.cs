/*
 * Labels a spreadsheet row as a warning, an error or neither.
 */
namespace SelviTix.GeoData.Sentry.Utilities
{
    public enum SpreadsheetRowType
    {
        Warning,
        Error,
        None
    }
}
