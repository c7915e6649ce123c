/*
 * A Windows Forms user control that shows the error rows of one sample row in a grid. A shared
 * DataTable feeds the grid through a BindingSource, and the binding source is filtered on the
 * sample row Guid. Callers assign SampleErrors to load a table and SampleRowIdFilter to move to
 * another sample row, and both paths go through SetFilterRowIdFilter. Grid edits raise
 * ErrorsUpdated, except while a table is loading: then loadingSampleErrors mutes them and
 * ErrorsLoadCompleted is raised once instead. New errors come from the context menu or the grid's
 * new-record row, and both start with the current Guid and the first valid error type.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelviTix.GeoData.RandomSampler.ViewModels;
using SelviTix.GeoData.RandomSampler.Util;

namespace SelviTix.GeoData.RandomSampler.UserControls
{
    public class SampleErrorsView : UserControl
    {
        /// <summary>
        /// Raised at the end of each SampleErrors assignment, while list change notifications are
        /// still muted.
        /// </summary>
        public event EventHandler ErrorsLoadCompleted;
        /// <summary>
        /// Raised on each list change outside a load, carrying the current sample row Guid and the
        /// number of rows that pass the filter.
        /// </summary>
        public event EventHandler<EventArgs<ErrorUpdateData>> ErrorsUpdated;

        /// <summary>
        /// True only inside the SampleErrors setter, so the list resets caused by rebinding are not
        /// reported through ErrorsUpdated.
        /// </summary>
        private bool loadingSampleErrors;
        /// <summary>
        /// Guid of the sample row being shown; it is written into every error row added from the
        /// menu or the new-record row.
        /// </summary>
        private Guid sampleRowId;

        private IContainer components;
        private DataGridView errorsGridView;
        private BindingSource errorsBindingSource;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem addErrorToolStripMenuItem1;
        private DataGridViewTextBoxColumn SampleRowIdColumn;
        private DataGridViewComboBoxColumn ErrorTypeColumn;
        private DataGridViewTextBoxColumn CommentColumn;
        private ToolStripMenuItem deleteErrorToolStripMenuItem;

        public SampleErrorsView()
        {
            InitializeComponent();
            // Mono's DataGridView adds its row for new records to the list at once and commits it, with
            // the defaults, whenever the list is reset (by each row filter): every row visited would get
            // an empty error. There errors are added from the context menu only.
            if (Type.GetType("Mono.Runtime") != null)
            {
                errorsGridView.AllowUserToAddRows = false;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Replaces the designer's header texts with the configured ones when the control
            // loads.
            SampleRowIdColumn.HeaderText = Settings.Default.ObjectIdHeader;
            CommentColumn.HeaderText = Settings.Default.ErrorCommentsHeader;

            base.OnLoad(e);
        }

        public DataTable SampleErrors
        {
            get { return ((DataTable)errorsBindingSource.DataSource); }
            set
            {
                // The error type choices are given once, on the first assignment, and reused for
                // every later table. They are items, not a bound list: Mono's drop-down for a bound
                // list shows the list's last position instead of the cell's own type.
                if (ErrorTypeColumn.Items.Count == 0)
                {
                    ErrorTypeColumn.Items.AddRange(RandomSampleGridViewModel.ValidErrorTypes);
                }

                // Set before filtering and rebinding, because both of them fire ListChanged on the
                // binding source.
                loadingSampleErrors = true;
                
                // Keeps the filter on the current sample row, which the grid sets (to its first row)
                // before the errors of a loaded sample arrive.
                SetFilterRowIdFilter(sampleRowId);

                errorsBindingSource.DataSource = value;
                // Mono's DataGridView binds its columns to the table's fields only when its own data source is set.
                errorsGridView.DataSource = null;
                errorsGridView.DataSource = errorsBindingSource;

                if (ErrorsLoadCompleted != null)
                {
                    ErrorsLoadCompleted(this, new EventArgs());
                }

                // Cleared only after the ErrorsLoadCompleted handlers have run, so changes they
                // make are not reported either.
                loadingSampleErrors = false;
            }
        }

        /// <summary>
        /// Write-only; it stores the Guid first, so rows added later get it, and then refilters at
        /// once.
        /// </summary>
        public Guid SampleRowIdFilter
        {
            set
            {
                sampleRowId = value;
                SetFilterRowIdFilter(sampleRowId);
            }
        }

        /// <summary>
        /// Counts every row of the whole table, across all sample rows, unlike the filtered count
        /// sent with ErrorsUpdated; it gives 0 when no DataTable is bound.
        /// </summary>
        public int ErrorsCount
        {
            get
            {
                int result = 0;

                if (errorsBindingSource.DataSource is DataTable)
                {
                    result = ((DataTable) errorsBindingSource.DataSource).Rows.Count;
                }

                return result;
            }
        }

        /// <summary>
        /// Builds the expression from the column's DataPropertyName, so it follows the designer
        /// binding; with the current settings this gives SampleRowGuid='&lt;guid in its default
        /// hyphenated form&gt;'.
        /// </summary>
        private void SetFilterRowIdFilter(Guid filterId)
        {
            string filterExpression = string.Format("{0}='{1}'", 
                SampleRowIdColumn.DataPropertyName,
                filterId);

            // Mono's DataGridView keeps a cell still in edit as its current cell when the filter
            // or the table clears its rows, and fails on it at the next change.
            errorsGridView.EndEdit();
            errorsBindingSource.Filter = filterExpression;
        }


        #region Context Menu

        /// <summary>
        /// Adds the row to the table itself, not through the grid; Rows.Add fires ListChanged, so
        /// ErrorsUpdated reports the new count. It needs a DataTable to have been assigned through
        /// SampleErrors.
        /// </summary>
        private void AddErrorMenuItemClickHandler(object sender, EventArgs e)
        {
            var errorsTable =
                ((DataTable) errorsBindingSource.DataSource);

            var errorRow = errorsTable.NewRow();

            errorRow.BeginEdit();
            errorRow[SampleRowIdColumn.DataPropertyName] = sampleRowId;
            errorRow[ErrorTypeColumn.DataPropertyName] = RandomSampleGridViewModel.ValidErrorTypes[0];
            errorRow.EndEdit();

            errorsTable.Rows.Add(errorRow);

            // Scrolls so that the grid's last row, where the added error appears, comes into view.
            errorsGridView.FirstDisplayedScrollingRowIndex = errorsGridView.Rows.Count - 1;
        }

        /// <summary>
        /// Removes only rows bound to a data item, which leaves out the grid's new-record row; with
        /// MultiSelect off, at most one row is selected.
        /// </summary>
        private void DeleteErrorMenuItemClickHandler(object sender, EventArgs e)
        {
            foreach(DataGridViewRow item in errorsGridView.SelectedRows)
            {
                if (errorsGridView.Rows[item.Index].DataBoundItem != null)
                {
                    errorsGridView.Rows.Remove(item);
                }
            }
        }

        #endregion

        /// <summary>
        /// Gives a row typed into the new-record row the same Guid and starting error type as
        /// AddErrorMenuItemClickHandler, so it belongs to the shown sample and holds a valid combo
        /// value.
        /// </summary>
        private void DefaultValuesNeededHandler(object sender, DataGridViewRowEventArgs e)
        {
            e.Row.Cells[SampleRowIdColumn.Index].Value = sampleRowId;
            e.Row.Cells[ErrorTypeColumn.Index].Value = RandomSampleGridViewModel.ValidErrorTypes[0];
        }

        /// <summary>
        /// errorsBindingSource.Count counts only the filtered rows, so the number sent is the error
        /// count of this sample row alone.
        /// </summary>
        private void ErrorsListChangedHandler(object sender, ListChangedEventArgs e)
        {
            if (!loadingSampleErrors)
            {
                if (ErrorsUpdated != null)
                {
                    ErrorsUpdated(this, new EventArgs<ErrorUpdateData>()
                    {
                        Data = new ErrorUpdateData()
                        {
                            SampleRowGuid = sampleRowId,
                            ErrorsCount = errorsBindingSource.Count
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Checked each time the menu opens, so Delete is enabled only while a row is selected.
        /// </summary>
        private void ConectMenuOpenEventHandler(object sender, CancelEventArgs e)
        {
                if (errorsGridView.SelectedRows.Count > 0)
                {
                    deleteErrorToolStripMenuItem.Enabled = true;
                }
                else
                {
                    deleteErrorToolStripMenuItem.Enabled = false;

                }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// AutoGenerateColumns is off, so only the three declared columns show; the Guid column is
        /// hidden and read-only. This method also wires DefaultValuesNeeded, menu Opening, both
        /// Click handlers and ListChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle alternatingRowStyle = new DataGridViewCellStyle();
            this.errorsGridView = new DataGridView();
            this.SampleRowIdColumn = new DataGridViewTextBoxColumn();
            this.ErrorTypeColumn = new DataGridViewComboBoxColumn();
            this.CommentColumn = new DataGridViewTextBoxColumn();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.addErrorToolStripMenuItem1 = new ToolStripMenuItem();
            this.deleteErrorToolStripMenuItem = new ToolStripMenuItem();
            this.errorsBindingSource = new BindingSource(this.components);
            ((ISupportInitialize)(this.errorsGridView)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            ((ISupportInitialize)(this.errorsBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // errorsGridView
            // 
            alternatingRowStyle.BackColor = Color.LightGray;
            this.errorsGridView.AlternatingRowsDefaultCellStyle = alternatingRowStyle;
            this.errorsGridView.AutoGenerateColumns = false;
            this.errorsGridView.BorderStyle = BorderStyle.None;
            this.errorsGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.errorsGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.SampleRowIdColumn,
                this.ErrorTypeColumn,
                this.CommentColumn});
            this.errorsGridView.ContextMenuStrip = this.contextMenuStrip;
            this.errorsGridView.DataSource = this.errorsBindingSource;
            this.errorsGridView.Dock = DockStyle.Fill;
            this.errorsGridView.EditMode = DataGridViewEditMode.EditOnEnter;
            this.errorsGridView.Location = new Point(0, 0);
            this.errorsGridView.MultiSelect = false;
            this.errorsGridView.Name = "errorsGridView";
            this.errorsGridView.RowHeadersWidth = 20;
            this.errorsGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.errorsGridView.RowTemplate.DefaultCellStyle.SelectionBackColor = Color.LemonChiffon;
            this.errorsGridView.RowTemplate.DefaultCellStyle.SelectionForeColor = Color.Black;
            this.errorsGridView.RowTemplate.Resizable = DataGridViewTriState.False;
            this.errorsGridView.ScrollBars = ScrollBars.Vertical;
            this.errorsGridView.Size = new Size(399, 226);
            this.errorsGridView.TabIndex = 0;
            this.errorsGridView.DefaultValuesNeeded += new DataGridViewRowEventHandler(this.DefaultValuesNeededHandler);
            // 
            // SampleRowIdColumn
            // 
            this.SampleRowIdColumn.DataPropertyName = "SampleRowGuid";
            this.SampleRowIdColumn.HeaderText = "SampleRowId";
            this.SampleRowIdColumn.MinimumWidth = 10;
            this.SampleRowIdColumn.Name = "SampleRowIdColumn";
            this.SampleRowIdColumn.ReadOnly = true;
            this.SampleRowIdColumn.Visible = false;
            // 
            // ErrorTypeColumn
            // 
            this.ErrorTypeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.ErrorTypeColumn.DataPropertyName = "ErrorType";
            this.ErrorTypeColumn.HeaderText = "Error Type ";
            this.ErrorTypeColumn.MinimumWidth = 100;
            this.ErrorTypeColumn.Name = "ErrorTypeColumn";
            this.ErrorTypeColumn.Resizable = DataGridViewTriState.False;
            this.ErrorTypeColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // CommentColumn
            // 
            this.CommentColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.CommentColumn.DataPropertyName = "Comment";
            this.CommentColumn.HeaderText = "Comment";
            this.CommentColumn.Name = "CommentColumn";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.addErrorToolStripMenuItem1,
                this.deleteErrorToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new Size(188, 70);
            this.contextMenuStrip.Opening += new CancelEventHandler(this.ConectMenuOpenEventHandler);
            // 
            // addErrorToolStripMenuItem1
            // 
            this.addErrorToolStripMenuItem1.Name = "addErrorToolStripMenuItem1";
            this.addErrorToolStripMenuItem1.Size = new Size(187, 22);
            this.addErrorToolStripMenuItem1.Text = "Add Error";
            this.addErrorToolStripMenuItem1.Click += new EventHandler(this.AddErrorMenuItemClickHandler);
            // 
            // deleteErrorToolStripMenuItem
            // 
            this.deleteErrorToolStripMenuItem.Name = "deleteErrorToolStripMenuItem";
            this.deleteErrorToolStripMenuItem.Size = new Size(187, 22);
            this.deleteErrorToolStripMenuItem.Text = "Delete Selected Error";
            this.deleteErrorToolStripMenuItem.Click += new EventHandler(this.DeleteErrorMenuItemClickHandler);
            // 
            // errorsBindingSource
            // 
            this.errorsBindingSource.ListChanged += new ListChangedEventHandler(this.ErrorsListChangedHandler);
            // 
            // SampleErrorsView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.errorsGridView);
            this.Name = "SampleErrorsView";
            this.Size = new Size(399, 226);
            ((ISupportInitialize)(this.errorsGridView)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            ((ISupportInitialize)(this.errorsBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Payload of ErrorsUpdated: which sample row changed and how many errors it now has.
        /// </summary>
        public class ErrorUpdateData
        {
            public Guid SampleRowGuid { get; set; }
            public int ErrorsCount { get; set; }
        }
    }
}
