using System.Windows.Forms;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Ui.Util;

namespace SelviTix.GeoData.Sentry.Ui.RunControls
{
    /// <summary>
    /// Base of the settings panels that edit one test. A panel made with test data edits that
    /// test; one made without it creates a new test.
    /// </summary>
    public class RunControl : UserControl
    {
        protected RunControl()
        {
        }

        protected RunControl(TestData data)
        {
            OriginalData = data;
        }

        /// <summary>
        /// The test being edited, or null for a new test.
        /// </summary>
        public TestData OriginalData { get; }

        /// <summary>
        /// The test built from the inputs. Read it only when <see cref="IsValid"/> is true.
        /// </summary>
        public virtual TestData Data => null;

        public virtual bool IsValid => false;

        public virtual void InitializeControls(PrireBexbase gdb)
        {
        }

        public virtual void InitializeControlsWithOriginalData(PrireBexbase gdb, TestData originalData)
        {
        }

        /// <summary>
        /// Fills the list with the columns of the feature class; no feature class empties it.
        /// </summary>
        protected void UpdateFeatureColumns(ListBox box, LhFeatureClass fc)
        {
            box.PopulateDropDown(fc == null ? new LhColumn[0] : fc.Columns);
        }
    }
}
