using SelviTix.GeoData.Common.DataAccess;
using System.Windows.Forms;

namespace SelviTix.GeoData.Sentry.Ui
{
    /// <summary>
    /// The return object from the <see cref="GenerateUniqueDialog"/>.
    /// </summary>
    public class GenerateUniqueDialogResult
    {
        /// <summary>
        /// Only code in this assembly can create a result, so callers receive it from the dialog
        /// rather than building their own.
        /// </summary>
        internal GenerateUniqueDialogResult(DialogResult result, LhColumn[] selectedColumns, LhColumn[] locatorColumns)
        {
            // Every value is set once here, and the private setters keep it unchanged afterwards.
            this.DialogResult = result;
            this.SelectedColumns = selectedColumns;
            this.LocatorColumns = locatorColumns;
        }

        /// <summary>
        /// The <see cref="DialogResult"/> from the <see cref="GenerateUniqueDialog"/>.
        /// </summary>
        public DialogResult DialogResult { get; private set; }

        /// <summary>
        /// The selected columns in the <see cref="GenerateUniqueDialog"/>.
        /// </summary>
        public LhColumn[] SelectedColumns { get; private set; }

        /// <summary>
        /// The locator columns in the <see cref="GenerateUniqueDialog"/>.
        /// </summary>
        public LhColumn[] LocatorColumns { get; private set; }
    }
}
