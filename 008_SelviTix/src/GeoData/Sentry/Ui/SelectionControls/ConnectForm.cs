/*
 * Dialog for choosing a file geodatabase (.gdb) or SDE connection file (.sde) and, for SDE, an
 * owner name. OnLoad pre-fills the path and owner from SentrySettings. Every text change and every
 * browse result runs ValidateValues, which turns the path into an ArcGIS Connector, caching it by
 * path text, and enables OK only when the path parses and, for database connections, an owner is
 * entered. OK writes the trimmed path to a static field and back to the settings, so
 * ConnectionString reflects the latest choice made by any instance of the form.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ArcGIS.Core.Config;
using ArcGIS.Core.Data;
using SelviTix.GeoData.Common.Util;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace SelviTix.GeoData.Sentry.Ui.SelectionControls
{
    /// <summary>
    /// Callers read ConnectionString and DbUser after the dialog returns OK.
    /// </summary>
    public class ConnectForm : Form, IConnectForm
    {
        /// <summary>
        /// Select a connection for the Geodatabase workspace to connect to
        /// </summary>
        /// <param name="version">Geodatabase version name</param>
        public ConnectForm(string version, bool personalOnly)
        {
            this.version = version;
            this.personalOnly = personalOnly;
            InitializeComponent();
        }
        #region Event Handlers
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // An empty saved connection leaves the box empty, and ValidateValues then keeps OK
            // disabled.
            geodatabaseLocationBox.Text = GetConnectionStringFromConfiguration();
            if (!string.IsNullOrEmpty(geodatabaseLocationBox.Text))
            {
                // The previous owner is restored only when a saved location exists.
                ownerTextBox.Text = SentrySettings.Default.DefaultOwnerLastSelection;
            }
            // Sets the initial enabled state of OK and the owner box before the form is shown.
            ValidateValues();
        }
        #endregion

        #region properties
        /// <summary>
        /// The SDE connection String used for the selected Geodatabase
        /// </summary>
        public string ConnectionString
        {
            get { return connectionString; }
        }
        /// <summary>
        /// The GIS database user to use in creating a connection string
        /// </summary>
        public string DbUser
        {
            get { return dbUser; }
        }

        #endregion

        #region private methods

        private void okButton_Click(object sender, EventArgs e)
        {
            ValidateValues();
            // A whitespace-only path is rejected here with a message rather than stored.
            if (string.IsNullOrEmpty(geodatabaseLocationBox.Text.Trim()))
            {
                MessageBox.Show(UiSettings.Default.GdbRequired);
                return;
            }
            try
            {
                SetDbUser();
                SetConnectionString(geodatabaseLocationBox.Text.Trim());
                // OK is the result only if both setters succeed.
                DialogResult = DialogResult.OK;

            }
            catch (Exception ex)
            {
                // On failure the error is only logged, and the form closes without the OK result.
                Logger.Error("Error selecting Geodatabase", ex);
            }
            Close();
        }

        private void SetDbUser()
        {
            dbUser = string.Empty;
            if (!string.IsNullOrEmpty(ownerTextBox.Text))
                dbUser = ownerTextBox.Text.Trim();
            // An empty owner is remembered too, which clears the last selection.
            SentrySettings.Default.DefaultOwnerLastSelection = dbUser;
        }

        private static string GetConnectionStringFromConfiguration()
        {
            string connectionString = string.Empty;
            if (!String.IsNullOrEmpty(SentrySettings.Default.PersonalGdbConnection))
                connectionString = SentrySettings.Default.PersonalGdbConnection;
            return connectionString;
        }

        /// <summary>
        /// The field is static, so the value is shared by every ConnectForm instance.
        /// </summary>
        private static void SetConnectionString(string configConnectionString)
        {
            //Sets the connectionString used to connect to the database
            ConnectForm.connectionString = configConnectionString;
            //Update the connection string used the last time SENTRY was used. This string is used to pre populate the box.
            SentrySettings.Default.PersonalGdbConnection = configConnectionString;
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            GeodatabaseOpenFileDialog dialog = new GeodatabaseOpenFileDialog();
            CommonFileDialogResult result = CommonFileDialogResult.None;
            // Reopens the picker until the user cancels or picks a path ending in .gdb or .sde,
            // compared case-insensitively; picking C:\data\roads.shp, for example, resets result
            // to None and the picker opens again.
            while (result != CommonFileDialogResult.Cancel && result != CommonFileDialogResult.Ok)
            {
                if (!string.IsNullOrEmpty(SentrySettings.Default.LastDataPath))
                {
                    dialog.InitialDirectory = SentrySettings.Default.LastDataPath;
                }

                result = dialog.ShowDialog();

                if (result == CommonFileDialogResult.Cancel)
                    break;

                var path = dialog.FileName;
                if (path.ToLower().EndsWith(".gdb") || path.ToLower().EndsWith(".sde"))
                {
                    geodatabaseLocationBox.Text = path;
                    // Remembers the folder and saves the settings at once, so the next browse
                    // starts there.
                    SentrySettings.Default.LastDataPath = Path.GetDirectoryName(path);
                    SentrySettings.Default.Save();
                }
                else
                {
                    result = CommonFileDialogResult.None;
                }
            }
            ValidateValues();
        }

        private void ValidateValues()
        {
            bool valid = true;
            // Returns early on an empty path, leaving the owner box as it was.
            if (geodatabaseLocationBox.Text == "")
            {
                okButton.Enabled = false;
                return;
            }

            // The connector is rebuilt only when the path text changes, so typing in the owner box
            // reuses the cached result.
            if (_lastWorkspacePath != geodatabaseLocationBox.Text)
            {
                _lastWorkspacePath = geodatabaseLocationBox.Text;
                _lastWorkspace = GetWorkspaceName(geodatabaseLocationBox.Text);
            }

            if (_lastWorkspace == null)
            {
                valid = false;
            }
            else if (_lastWorkspace is DatabaseConnectionFile || _lastWorkspace is DatabaseConnectionProperties)
            {
                //enter owner for SDE files only
                ownerTextBox.Enabled = true;
                // SDE connections require an owner before OK is enabled.
                if (string.IsNullOrEmpty(ownerTextBox.Text))
                    valid = false;
            }
            else
            {
                ownerTextBox.Enabled = false;
                // Clearing the owner raises TextChanged and re-enters this method; the path is
                // unchanged, so it hits the cache and ends in this branch again with no further
                // change.
                ownerTextBox.Text = "";
            }

            okButton.Enabled = valid;
        }

        /// <summary>
        /// Chooses the connector type by suffix, case-insensitively: C:\a\b.GDB gives a
        /// FileGeodatabaseConnectionPath. Any other suffix, or a path the Uri constructor rejects,
        /// such as a relative one, gives null.
        /// </summary>
        [SuppressMessage("ReSharper", "InvertIf")]
        private static Connector GetWorkspaceName(string path)
        {
            try
            {
                if (path.ToLower().EndsWith(".sde"))
                {
                    return new DatabaseConnectionFile(new Uri(path));
                }
                if (path.ToLower().EndsWith(".gdb"))
                {
                    return new FileGeodatabaseConnectionPath(new Uri(path));
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        private void TextChangedHandler(object sender, EventArgs e)
        {
            ValidateValues();
        }

        #endregion


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both text boxes share TextChangedHandler. Cancel closes the form through its
        /// DialogResult, and the right-to-left panel places it at the far right.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectForm));
            okButton = new Button();
            cancelButton = new Button();
            browseButton = new Button();
            geodatabaseLocationBox = new TextBox();
            label3 = new Label();
            label1 = new Label();
            flowLayoutPanel1 = new FlowLayoutPanel();
            ownerTextBox = new TextBox();
            ownerLabel = new Label();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // okButton
            // 
            okButton.FlatStyle = FlatStyle.System;
            okButton.Location = new Point(226, 3);
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 4;
            okButton.Text = "OK";
            okButton.Click += okButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.FlatStyle = FlatStyle.System;
            cancelButton.Location = new Point(307, 3);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 5;
            cancelButton.Text = "Cancel";
            // 
            // browseButton
            // 
            browseButton.FlatStyle = FlatStyle.System;
            browseButton.Location = new Point(307, 27);
            browseButton.Name = "browseButton";
            browseButton.Padding = new Padding(10);
            browseButton.Size = new Size(75, 23);
            browseButton.TabIndex = 2;
            browseButton.Text = "Browse...";
            browseButton.Click += browseButton_Click;
            // 
            // geodatabaseLocationBox
            // 
            geodatabaseLocationBox.BackColor = SystemColors.ControlLightLight;
            geodatabaseLocationBox.Location = new Point(78, 29);
            geodatabaseLocationBox.Name = "geodatabaseLocationBox";
            geodatabaseLocationBox.Size = new Size(223, 20);
            geodatabaseLocationBox.TabIndex = 1;
            geodatabaseLocationBox.TextChanged += TextChangedHandler;
            // 
            // label3
            // 
            label3.FlatStyle = FlatStyle.System;
            label3.Location = new Point(3, 30);
            label3.Name = "label3";
            label3.Size = new Size(74, 23);
            label3.TabIndex = 10;
            label3.Text = "Geodatabase:";
            // 
            // label1
            // 
            label1.FlatStyle = FlatStyle.System;
            label1.Location = new Point(3, 6);
            label1.Name = "label1";
            label1.Size = new Size(312, 14);
            label1.TabIndex = 9;
            label1.Text = "Please select a Geodatabase to connect.";
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(cancelButton);
            flowLayoutPanel1.Controls.Add(okButton);
            flowLayoutPanel1.Dock = DockStyle.Bottom;
            flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            flowLayoutPanel1.Location = new Point(0, 84);
            flowLayoutPanel1.Margin = new Padding(0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(385, 30);
            flowLayoutPanel1.TabIndex = 16;
            // 
            // ownerTextBox
            // 
            ownerTextBox.Location = new Point(78, 56);
            ownerTextBox.Name = "ownerTextBox";
            ownerTextBox.Size = new Size(167, 20);
            ownerTextBox.TabIndex = 3;
            ownerTextBox.TextChanged += TextChangedHandler;
            // 
            // ownerLabel
            // 
            ownerLabel.AutoSize = true;
            ownerLabel.Location = new Point(31, 59);
            ownerLabel.Name = "ownerLabel";
            ownerLabel.Size = new Size(41, 13);
            ownerLabel.TabIndex = 1;
            ownerLabel.Text = "Owner:";
            // 
            // ConnectForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(385, 114);
            Controls.Add(ownerTextBox);
            Controls.Add(ownerLabel);
            Controls.Add(flowLayoutPanel1);
            Controls.Add(browseButton);
            Controls.Add(geodatabaseLocationBox);
            Controls.Add(label3);
            Controls.Add(label1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "ConnectForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Connect to Geodatabase";
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        // Required designer variable.
        private IContainer components = null;

        /// <summary>
        /// The sde connection string used to connect to the selected
        /// Geodatabase
        /// </summary>
        private static string connectionString;

        private string version;

        /// <summary>
        /// The database user 
        /// </summary>
        private string dbUser;

        private bool personalOnly;

        /// <summary>
        /// Starts empty so the first non-empty path always builds a connector.
        /// </summary>
        private string _lastWorkspacePath = "";
        private Button okButton;
        private Button cancelButton;
        private Button browseButton;
        private TextBox geodatabaseLocationBox;
        private Label label3;
        private Label label1;
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// Valid only for the path held in _lastWorkspacePath; null means that path could not be
        /// used.
        /// </summary>
        private Connector _lastWorkspace;
        #region Controls


        private TextBox ownerTextBox;

        private Label ownerLabel;


        #endregion

    }
}
