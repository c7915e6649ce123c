using System;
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
        /// Mono's DataGridView mishandles its row for new records when it is bound: entering that row
        /// adds the new item twice and moves to rows it has not made yet. There the item is added
        /// through the binding instead, and the grid moves to its row.
        /// </summary>
        protected static void AddNewRowsThroughBinding(DataGridView grid)
        {
            if (Type.GetType("Mono.Runtime") == null)
                return;
            grid.CurrentCellChanged += (sender, e) =>
            {
                var binding = (BindingSource)grid.DataSource;
                if (grid.CurrentCell == null || grid.CurrentCell.RowIndex < binding.Count)
                    return;
                binding.AddNew();
                binding.EndEdit();
                // Removing the row for new records moves the grid to the added row; it comes back after.
                grid.AllowUserToAddRows = false;
                grid.BeginInvoke((Action)(() => grid.AllowUserToAddRows = true));
            };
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
