namespace SelviTix.GeoData.RandomSampler {
  partial class CreateSampleView {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label layersLabel;
    private System.Windows.Forms.CheckedListBox layersListBox;
    private System.Windows.Forms.CheckBox perLayerCheckBox;
    private System.Windows.Forms.Label sampleFromLabel;
    private System.Windows.Forms.RadioButton wholeLayersRadioButton;
    private System.Windows.Forms.RadioButton selectedFeaturesRadioButton;
    private System.Windows.Forms.Label sampleTypeLabel;
    private System.Windows.Forms.ComboBox sampleTypeComboBox;
    private System.Windows.Forms.NumericUpDown sampleValueNumericUpDown;
    private System.Windows.Forms.Label breakpointLabel;
    private System.Windows.Forms.NumericUpDown breakpointNumericUpDown;
    private System.Windows.Forms.Label identifierLabel;
    private System.Windows.Forms.ComboBox identifierComboBox;
    private System.Windows.Forms.Label whereClauseLabel;
    private System.Windows.Forms.TextBox whereClauseTextBox;
    private System.Windows.Forms.Label reviewerLabel;
    private System.Windows.Forms.ComboBox reviewerComboBox;
    private System.Windows.Forms.Button createButton;
    private System.Windows.Forms.Button cancelButton;

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent() {
      this.layersLabel = new System.Windows.Forms.Label();
      this.layersListBox = new System.Windows.Forms.CheckedListBox();
      this.perLayerCheckBox = new System.Windows.Forms.CheckBox();
      this.sampleFromLabel = new System.Windows.Forms.Label();
      this.wholeLayersRadioButton = new System.Windows.Forms.RadioButton();
      this.selectedFeaturesRadioButton = new System.Windows.Forms.RadioButton();
      this.sampleTypeLabel = new System.Windows.Forms.Label();
      this.sampleTypeComboBox = new System.Windows.Forms.ComboBox();
      this.sampleValueNumericUpDown = new System.Windows.Forms.NumericUpDown();
      this.breakpointLabel = new System.Windows.Forms.Label();
      this.breakpointNumericUpDown = new System.Windows.Forms.NumericUpDown();
      this.identifierLabel = new System.Windows.Forms.Label();
      this.identifierComboBox = new System.Windows.Forms.ComboBox();
      this.whereClauseLabel = new System.Windows.Forms.Label();
      this.whereClauseTextBox = new System.Windows.Forms.TextBox();
      this.reviewerLabel = new System.Windows.Forms.Label();
      this.reviewerComboBox = new System.Windows.Forms.ComboBox();
      this.createButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize) (this.sampleValueNumericUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize) (this.breakpointNumericUpDown)).BeginInit();
      this.SuspendLayout();
      // 
      // layersLabel
      // 
      this.layersLabel.AutoSize = true;
      this.layersLabel.Location = new System.Drawing.Point(12, 12);
      this.layersLabel.Name = "layersLabel";
      this.layersLabel.Text = "Layers:";
      // 
      // layersListBox
      // 
      this.layersListBox.CheckOnClick = true;
      this.layersListBox.Location = new System.Drawing.Point(12, 30);
      this.layersListBox.Name = "layersListBox";
      this.layersListBox.Size = new System.Drawing.Size(396, 124);
      this.layersListBox.TabIndex = 0;
      this.layersListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.LayerItemCheckHandler);
      // 
      // perLayerCheckBox
      // 
      this.perLayerCheckBox.AutoSize = true;
      this.perLayerCheckBox.Location = new System.Drawing.Point(12, 160);
      this.perLayerCheckBox.Name = "perLayerCheckBox";
      this.perLayerCheckBox.TabIndex = 1;
      this.perLayerCheckBox.Text = "One sample per layer";
      this.perLayerCheckBox.UseVisualStyleBackColor = true;
      // 
      // sampleFromLabel
      // 
      this.sampleFromLabel.AutoSize = true;
      this.sampleFromLabel.Location = new System.Drawing.Point(12, 192);
      this.sampleFromLabel.Name = "sampleFromLabel";
      this.sampleFromLabel.Text = "Sample from:";
      // 
      // wholeLayersRadioButton
      // 
      this.wholeLayersRadioButton.AutoSize = true;
      this.wholeLayersRadioButton.Checked = true;
      this.wholeLayersRadioButton.Location = new System.Drawing.Point(110, 190);
      this.wholeLayersRadioButton.Name = "wholeLayersRadioButton";
      this.wholeLayersRadioButton.TabIndex = 2;
      this.wholeLayersRadioButton.TabStop = true;
      this.wholeLayersRadioButton.Text = "Whole layers";
      this.wholeLayersRadioButton.UseVisualStyleBackColor = true;
      // 
      // selectedFeaturesRadioButton
      // 
      this.selectedFeaturesRadioButton.AutoSize = true;
      this.selectedFeaturesRadioButton.Location = new System.Drawing.Point(230, 190);
      this.selectedFeaturesRadioButton.Name = "selectedFeaturesRadioButton";
      this.selectedFeaturesRadioButton.TabIndex = 3;
      this.selectedFeaturesRadioButton.Text = "Selected features";
      this.selectedFeaturesRadioButton.UseVisualStyleBackColor = true;
      // 
      // sampleTypeLabel
      // 
      this.sampleTypeLabel.AutoSize = true;
      this.sampleTypeLabel.Location = new System.Drawing.Point(12, 222);
      this.sampleTypeLabel.Name = "sampleTypeLabel";
      this.sampleTypeLabel.Text = "Sample type:";
      // 
      // sampleTypeComboBox
      // 
      this.sampleTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.sampleTypeComboBox.Location = new System.Drawing.Point(110, 219);
      this.sampleTypeComboBox.Name = "sampleTypeComboBox";
      this.sampleTypeComboBox.Size = new System.Drawing.Size(120, 21);
      this.sampleTypeComboBox.TabIndex = 4;
      this.sampleTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.SampleTypeChangedHandler);
      // 
      // sampleValueNumericUpDown
      // 
      this.sampleValueNumericUpDown.Location = new System.Drawing.Point(240, 219);
      this.sampleValueNumericUpDown.Minimum = new decimal(new int[] {1, 0, 0, 0});
      this.sampleValueNumericUpDown.Name = "sampleValueNumericUpDown";
      this.sampleValueNumericUpDown.Size = new System.Drawing.Size(80, 20);
      this.sampleValueNumericUpDown.TabIndex = 5;
      this.sampleValueNumericUpDown.Value = new decimal(new int[] {10, 0, 0, 0});
      // 
      // breakpointLabel
      // 
      this.breakpointLabel.AutoSize = true;
      this.breakpointLabel.Location = new System.Drawing.Point(12, 252);
      this.breakpointLabel.Name = "breakpointLabel";
      this.breakpointLabel.Text = "Breakpoint:";
      // 
      // breakpointNumericUpDown
      // 
      this.breakpointNumericUpDown.Location = new System.Drawing.Point(110, 249);
      this.breakpointNumericUpDown.Maximum = new decimal(new int[] {int.MaxValue, 0, 0, 0});
      this.breakpointNumericUpDown.Minimum = new decimal(new int[] {1, 0, 0, 0});
      this.breakpointNumericUpDown.Name = "breakpointNumericUpDown";
      this.breakpointNumericUpDown.Size = new System.Drawing.Size(80, 20);
      this.breakpointNumericUpDown.TabIndex = 6;
      this.breakpointNumericUpDown.Value = new decimal(new int[] {100, 0, 0, 0});
      // 
      // identifierLabel
      // 
      this.identifierLabel.AutoSize = true;
      this.identifierLabel.Location = new System.Drawing.Point(12, 282);
      this.identifierLabel.Name = "identifierLabel";
      this.identifierLabel.Text = "Identifier field:";
      // 
      // identifierComboBox
      // 
      this.identifierComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.identifierComboBox.Location = new System.Drawing.Point(110, 279);
      this.identifierComboBox.Name = "identifierComboBox";
      this.identifierComboBox.Size = new System.Drawing.Size(298, 21);
      this.identifierComboBox.TabIndex = 7;
      // 
      // whereClauseLabel
      // 
      this.whereClauseLabel.AutoSize = true;
      this.whereClauseLabel.Location = new System.Drawing.Point(12, 312);
      this.whereClauseLabel.Name = "whereClauseLabel";
      this.whereClauseLabel.Text = "Where clause:";
      // 
      // whereClauseTextBox
      // 
      this.whereClauseTextBox.Location = new System.Drawing.Point(110, 309);
      this.whereClauseTextBox.Name = "whereClauseTextBox";
      this.whereClauseTextBox.Size = new System.Drawing.Size(298, 20);
      this.whereClauseTextBox.TabIndex = 8;
      // 
      // reviewerLabel
      // 
      this.reviewerLabel.AutoSize = true;
      this.reviewerLabel.Location = new System.Drawing.Point(12, 342);
      this.reviewerLabel.Name = "reviewerLabel";
      this.reviewerLabel.Text = "Reviewer:";
      // 
      // reviewerComboBox
      // 
      this.reviewerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.reviewerComboBox.Location = new System.Drawing.Point(110, 339);
      this.reviewerComboBox.Name = "reviewerComboBox";
      this.reviewerComboBox.Size = new System.Drawing.Size(298, 21);
      this.reviewerComboBox.TabIndex = 9;
      // 
      // createButton
      // 
      this.createButton.Location = new System.Drawing.Point(252, 378);
      this.createButton.Name = "createButton";
      this.createButton.Size = new System.Drawing.Size(75, 23);
      this.createButton.TabIndex = 10;
      this.createButton.Text = "Create";
      this.createButton.UseVisualStyleBackColor = true;
      this.createButton.Click += new System.EventHandler(this.CreateButtonClickHandler);
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(333, 378);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 11;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // CreateSampleView
      // 
      this.AcceptButton = this.createButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(420, 413);
      this.Controls.Add(this.layersLabel);
      this.Controls.Add(this.layersListBox);
      this.Controls.Add(this.perLayerCheckBox);
      this.Controls.Add(this.sampleFromLabel);
      this.Controls.Add(this.wholeLayersRadioButton);
      this.Controls.Add(this.selectedFeaturesRadioButton);
      this.Controls.Add(this.sampleTypeLabel);
      this.Controls.Add(this.sampleTypeComboBox);
      this.Controls.Add(this.sampleValueNumericUpDown);
      this.Controls.Add(this.breakpointLabel);
      this.Controls.Add(this.breakpointNumericUpDown);
      this.Controls.Add(this.identifierLabel);
      this.Controls.Add(this.identifierComboBox);
      this.Controls.Add(this.whereClauseLabel);
      this.Controls.Add(this.whereClauseTextBox);
      this.Controls.Add(this.reviewerLabel);
      this.Controls.Add(this.reviewerComboBox);
      this.Controls.Add(this.createButton);
      this.Controls.Add(this.cancelButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CreateSampleView";
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Create Sample";
      this.Load += new System.EventHandler(this.LoadView);
      ((System.ComponentModel.ISupportInitialize) (this.sampleValueNumericUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize) (this.breakpointNumericUpDown)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
