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

        public virtual void InitializeControls(LhGeodatabase gdb)
        {
        }

        public virtual void InitializeControlsWithOriginalData(LhGeodatabase gdb, TestData originalData)
        {
        }

        /// <summary>
        /// Mono's DataGridView mishandles its row for new records when it is bound: entering that row
        /// adds the new item twice and moves to rows it has not made yet. There the item is added
        /// through the binding instead, and the grid moves to its row. As on Windows, the item is
        /// kept only once a value is entered in its row, and the row for new records comes back then;
        /// leaving the row or the grid before that removes the item.
        /// </summary>
        protected static void AddNewRowsThroughBinding(DataGridView grid)
        {
            if (Type.GetType("Mono.Runtime") == null)
                return;
            object untyped = null;
            Action<bool> settle = keep =>
            {
                object item = untyped;
                untyped = null;
                if (item != null && !keep)
                    ((BindingSource)grid.DataSource).Remove(item);
                if (item != null)
                    grid.AllowUserToAddRows = true;
            };
            // Mono commits a cell left in edit even when nothing was typed, so only a value counts.
            grid.CellValueChanged += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(Convert.ToString(grid[e.ColumnIndex, e.RowIndex].Value)))
                    settle(true);
            };
            grid.Leave += (sender, e) => settle(false);
            grid.CurrentCellChanged += (sender, e) =>
            {
                var binding = (BindingSource)grid.DataSource;
                if (grid.CurrentCell == null)
                    return;
                if (grid.CurrentCell.RowIndex < binding.Count)
                {
                    if (binding[grid.CurrentCell.RowIndex] != untyped)
                        settle(false);
                    return;
                }
                untyped = binding.AddNew();
                binding.EndEdit();
                // Removing the row for new records moves the grid to the added row.
                grid.AllowUserToAddRows = false;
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
