/*
 * Edits a disconnected-edge test built around one feature class: a combo box of feature classes, a
 * where-clause box, and a multi-select list of columns. Choosing a feature class passes it to
 * UpdateFeatureColumns with the column list through the SelectedIndexChanged handler. Data turns
 * the current choices into a DisconnectedEdgeTestData whose single table holds the class name, the
 * trimmed where clause and the selected columns. It passes no filters and no tolerance setting.
 * InitializeControls must run before InitializeControlsWithOriginalData so that the combo box has
 * items to select.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.SpatialRelationship;
using SelviTix.GeoData.Sentry.Ui.Util;

namespace SelviTix.GeoData.Sentry.Ui.RunControls
{
    public class DisconnectedEdgeControlXXX : RunControl
    {
        private Label columnsLabel;
        private ListBox columnsListBox;
        private IContainer components;
        private Label featureClassLabel;
        private ComboBox featureClassComboBox;
        private TextBox featureWhereClauseTextBox;
        private Label label1;
        private TextBox txtMinimumAngle;
        private Label whereClauseLabel;
        private readonly ArrayList requiredItems = new ArrayList();

        public DisconnectedEdgeControlXXX()
        {
            InitializeComponent();
        }

        public DisconnectedEdgeControlXXX(TestData data) : base(data)
        {
            InitializeComponent();
        }

        public override TestData Data
        {
            get
            {
                
                // SelectedItem is cast and dereferenced, so Data should only be read after IsValid
                // has confirmed a selection; with none, it throws.
                var test = new DisconnectedEdgeTestData(
                    new TableTestData(
                        ((LhFeatureClass) featureClassComboBox.SelectedItem).Name
                        , new string[0]
                        , featureWhereClauseTextBox.Text.Trim()
                        , UiUtil.ToStringArray(columnsListBox.SelectedItems)));

                if (OriginalData != null)
                {
                    test.Id = OriginalData.Id;
                }
                return test;
            }
        }

        public override bool IsValid
        {
            get
            {
                requiredItems.Clear();
                // An index of -1 means no feature class is chosen, and this is the only check
                // made. An empty where clause or column list still passes.
                if (featureClassComboBox.SelectedIndex == -1)
                {
                    requiredItems.Add("Feature Classes");
                }

                return requiredItems.Count == 0;
            }
        }

        public override void InitializeControls(LhGeodatabase gdb)
        {
            PopulateDropDowns(gdb);
        }

        public override void InitializeControlsWithOriginalData(LhGeodatabase gdb, TestData originalData)
        {
            InitializeControls(gdb);
            featureWhereClauseTextBox.Text = OriginalData.TableOne.WhereClause;
            // A saved name missing from gdb leaves the first feature class selected.
            gdb.FeatureClasses.TryGetValue(OriginalData.TableOne.Name, out LhFeatureClass fc);
            // Setting SelectedItem fires the change handler, so the saved columns below are
            // selected only after UpdateFeatureColumns has run for that class.
            if (fc != null)
                featureClassComboBox.SelectedItem = fc;
            var columns = OriginalData.TableOne.Columns.Union(OriginalData.TableOne.ReferenceColumns).ToArray();
            columnsListBox.SelectItems(columns);
        }


        private void PopulateDropDowns(ILhGeodatabase gdb)
        {
            // Only PolygonNetwork is passed here, unlike DisconnectedEdgeControl, which also
            // passes Topology.
            UiUtil.PopulateDropDown(featureClassComboBox, gdb.FeatureClasses, new[] { LhNetworkType.PolygonNetwork }); 
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.featureClassLabel = new System.Windows.Forms.Label();
            this.columnsLabel = new System.Windows.Forms.Label();
            this.featureClassComboBox = new System.Windows.Forms.ComboBox();
            this.columnsListBox = new System.Windows.Forms.ListBox();
            this.whereClauseLabel = new System.Windows.Forms.Label();
            this.featureWhereClauseTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtMinimumAngle = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // featureClassLabel
            // 
            this.featureClassLabel.Location = new System.Drawing.Point(3, 3);
            this.featureClassLabel.Name = "featureClassLabel";
            this.featureClassLabel.Size = new System.Drawing.Size(87, 18);
            this.featureClassLabel.TabIndex = 0;
            this.featureClassLabel.Text = "Feature Class";
            // 
            // columnsLabel
            // 
            this.columnsLabel.Location = new System.Drawing.Point(3, 57);
            this.columnsLabel.Name = "columnsLabel";
            this.columnsLabel.Size = new System.Drawing.Size(104, 19);
            this.columnsLabel.TabIndex = 1;
            this.columnsLabel.Text = global::SelviTix.GeoData.Sentry.Ui.UiSettings.Default.LocatorColumn;
            // 
            // featureClassComboBox
            // 
            this.featureClassComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.featureClassComboBox.Location = new System.Drawing.Point(113, 3);
            this.featureClassComboBox.Name = "featureClassComboBox";
            this.featureClassComboBox.Size = new System.Drawing.Size(265, 21);
            this.featureClassComboBox.TabIndex = 2;
            this.featureClassComboBox.SelectedIndexChanged += new System.EventHandler(this.featureClassComboBox_SelectedIndexChanged);
            // 
            // columnsListBox
            // 
            this.columnsListBox.Location = new System.Drawing.Point(113, 57);
            this.columnsListBox.Name = "columnsListBox";
            this.columnsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.columnsListBox.Size = new System.Drawing.Size(388, 82);
            this.columnsListBox.TabIndex = 3;
            // 
            // whereClauseLabel
            // 
            this.whereClauseLabel.Location = new System.Drawing.Point(3, 142);
            this.whereClauseLabel.Name = "whereClauseLabel";
            this.whereClauseLabel.Size = new System.Drawing.Size(104, 23);
            this.whereClauseLabel.TabIndex = 4;
            this.whereClauseLabel.Text = "Feature Class Filter";
            // 
            // featureWhereClauseTextBox
            // 
            this.featureWhereClauseTextBox.Location = new System.Drawing.Point(113, 142);
            this.featureWhereClauseTextBox.Multiline = true;
            this.featureWhereClauseTextBox.Name = "featureWhereClauseTextBox";
            this.featureWhereClauseTextBox.Size = new System.Drawing.Size(388, 48);
            this.featureWhereClauseTextBox.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 18);
            this.label1.TabIndex = 6;
            this.label1.Text = "Group Threshold";
            this.label1.Visible = false;
            // 
            // txtMinimumAngle
            // 
            this.txtMinimumAngle.Location = new System.Drawing.Point(113, 30);
            this.txtMinimumAngle.Name = "txtMinimumAngle";
            this.txtMinimumAngle.Size = new System.Drawing.Size(100, 20);
            this.txtMinimumAngle.TabIndex = 7;
            this.txtMinimumAngle.Visible = false;
            // 
            // DisconnectedEdgeControl
            // 
            this.AutoSize = true;
            this.Controls.Add(this.txtMinimumAngle);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.featureWhereClauseTextBox);
            this.Controls.Add(this.whereClauseLabel);
            this.Controls.Add(this.columnsListBox);
            this.Controls.Add(this.featureClassComboBox);
            this.Controls.Add(this.columnsLabel);
            this.Controls.Add(this.featureClassLabel);
            this.Name = "DisconnectedEdgeControl";
            this.Size = new System.Drawing.Size(542, 344);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // This class's InitializeComponent never creates components, so it stays null and
                // the check skips it.
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private void featureClassComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast assumes the combo box holds only LhFeatureClass items. With no selection,
            // the handler passes null.
            UpdateFeatureColumns(columnsListBox, (LhFeatureClass)featureClassComboBox.SelectedItem);
        }
    }
}
