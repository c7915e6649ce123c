/*
 * Connects to a geodatabase through the shared SessionManager, shows the suites held by a
 * SuitesController in a bound grid, and queues report runs of the selected suites on a RunQueue.
 * The constructor reads SentrySettings, starts the Logger, binds the grid and wires the queue
 * events. Run options are written back into SentrySettings and saved before each run is queued.
 * Every queue event is passed through OnUiThread into a ListView row, which is found again by the
 * QueueRun kept in its Tag. Closing the form disposes the queue and unbinds the grid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Controllers;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Runs;
using SelviTix.GeoData.Sentry.Ui.SelectionControls;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SelviTix.Tests")]

namespace SelviTix.GeoData.Sentry.Ui
{
    /// <summary>
    /// The main window of GeoData Sentry: the connection, the list of suites and the run queue
    /// that writes their reports.
    /// </summary>
    public partial class SuitesForm : Form, IErrorView
    {
        /// <summary>
        /// Owns the suite list bound to the grid and does the copy, remove, load and import work
        /// for the buttons below.
        /// </summary>
        private readonly SuitesController controller;
        /// <summary>
        /// Created and owned by this form, which disposes it when it closes.
        /// </summary>
        private readonly RunQueue runQueue = new RunQueue();

        public SuitesForm()
        {
            // Must run first, because every control assigned below is created here.
            InitializeComponent();
            var settings = SentrySettings.Default;
            // Started before anything else so the catch blocks below can log failures.
            Logger.Initialize(settings.LogLocation, settings.LogFilename, settings.LogMaxSize, settings.LogLevel);

            controller = new SuitesController(this, SessionManager.Instance);
            // With automatic columns off, the grid shows only the columns defined on it, not one
            // column per property of the suites.
            suitesGrid.AutoGenerateColumns = false;
            suitesGrid.DataSource = controller.ListOfSuites;

            reportFolderTextBox.Text = settings.ReportLocation;
            // NumericUpDown.Value throws when it is given a value outside Minimum..Maximum, so the
            // saved value is clamped first; with a range of 1 to 1000, a saved 5000 becomes 1000.
            maxErrorsUpDown.Value = Math.Max(maxErrorsUpDown.Minimum, Math.Min(maxErrorsUpDown.Maximum, settings.MaxErrors));
            exportAllErrorsCheckBox.Checked = settings.ExportAllErrors;
            exportSpreadsheetCheckBox.Checked = settings.ExportSpreadsheet;

            // Added and updated rows both go through OnUiThread, and a completed run reuses
            // UpdateQueueItem to show its result.
            runQueue.ItemAddedEvent += run => OnUiThread(() => AddQueueItem(run));
            runQueue.ProgressUpdate += run => OnUiThread(() => UpdateQueueItem(run));
            runQueue.ItemCompletedEvent += run => OnUiThread(() => UpdateQueueItem(run));
            // Sets the buttons for the state the session is in when the window opens.
            UpdateConnectionStatus();
        }

        public void Error(string message)
        {
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Queue events arrive on worker and timer threads; the list is changed on the UI thread.
        /// </summary>
        private void OnUiThread(Action action)
        {
            // Events can still arrive after the form is closed, and BeginInvoke on a disposed form
            // would throw.
            if (IsDisposed)
                return;
            // BeginInvoke does not wait, so the queue thread that raised the event is not held up
            // by the UI thread.
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        private List<SuiteRunData> SelectedSuites()
        {
            // SelectedRows follows the order of selection, not of the grid, so sorting by Index
            // gives top-to-bottom order; the edit and copy buttons use the topmost suite.
            return suitesGrid.SelectedRows.Cast<DataGridViewRow>().OrderBy(row => row.Index)
                .Select(row => (SuiteRunData)row.DataBoundItem).ToList();
        }

        #region Connection

        private void connectButton_Click(object sender, EventArgs e)
        {
            using (var form = new ConnectForm(string.Empty, false))
            {
                // A cancelled dialog leaves the connection and status unchanged.
                if (form.ShowDialog(this) == DialogResult.OK)
                    Connect(form);
            }
        }

        private void Connect(IConnectForm form)
        {
            try
            {
                SessionManager.Instance.GeodatabaseManager.Connect(form.ConnectionString, form.DbUser);
                // Settings are saved only when Connect returns; if it throws, the save is skipped
                // and the error is logged and shown.
                SentrySettings.Default.Save();
            }
            catch (Exception ex)
            {
                Logger.Error("Connecting failed", ex);
                Error(ex.Message);
            }
            // Runs after failures too, so the label and buttons show the real state of the
            // manager.
            UpdateConnectionStatus();
        }

        private void UpdateConnectionStatus()
        {
            var manager = SessionManager.Instance.GeodatabaseManager;
            connectionStatusLabel.Text = manager.IsConnected ? "Connected to " + manager.FullLastConnectionString : "Not connected";
            // These buttons and Run work only while connected; copy, remove, load, import and save
            // stay enabled.
            foreach (var button in new ToolStripItem[] { newSuiteButton, editSuiteButton, generateButton })
                button.Enabled = manager.IsConnected;
            runButton.Enabled = manager.IsConnected;
        }

        #endregion

        #region Suites

        private void newSuiteButton_Click(object sender, EventArgs e)
        {
            using (var form = new SuitePropertiesForm(null))
            {
                form.ShowDialog(this);
            }
        }

        private void editSuiteButton_Click(object sender, EventArgs e)
        {
            // Only the topmost selected suite is edited; with nothing selected the button does
            // nothing.
            var suite = SelectedSuites().FirstOrDefault();
            if (suite == null)
                return;
            using (var form = new SuitePropertiesForm(suite))
            {
                form.ShowDialog(this);
            }
            // The dialog changes the suite object in place, so the grid is redrawn to show the new
            // values.
            suitesGrid.Refresh();
        }

        private void copySuiteButton_Click(object sender, EventArgs e)
        {
            var suite = SelectedSuites().FirstOrDefault();
            if (suite != null)
                controller.Copy(controller.ListOfSuites.IndexOf(suite));
        }

        private void removeSuiteButton_Click(object sender, EventArgs e)
        {
            var suites = SelectedSuites();
            // All selected suites are removed in one call.
            if (suites.Count > 0)
                controller.Remove(suites);
        }

        private void generateButton_Click(object sender, EventArgs e)
        {
            using (var form = new GenerateWizardForm(controller))
            {
                form.ShowDialog(this);
            }
        }

        private void loadButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = SuitesFileFilter })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    LoadSuites(dialog.FileName);
            }
        }

        internal void LoadSuites(string fileName)
        {
            // The file is remembered only once LoadSuite returns; a failure is not caught here and
            // leaves the setting unchanged.
            controller.LoadSuite(fileName);
            SentrySettings.Default.LastSuitesLocation = fileName;
            SentrySettings.Default.Save();
        }

        private void importButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = SuitesFileFilter, Multiselect = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    controller.ImportSuite(dialog.FileNames);
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            // A name typed without an extension gets ".lh" added.
            using (var dialog = new SaveFileDialog { Filter = SuitesFileFilter, DefaultExt = "lh" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    SaveSuites(dialog.FileName);
            }
        }

        internal void SaveSuites(string fileName)
        {
            try
            {
                // Failures from saving the settings or persisting the session are logged and
                // shown, not thrown.
                SentrySettings.Default.LastSuitesLocation = fileName;
                SentrySettings.Default.Save();
                SessionManager.Instance.Persist();
            }
            catch (Exception ex)
            {
                Logger.Error("Saving suites failed", ex);
                Error(ex.Message);
            }
        }

        private const string SuitesFileFilter = "Sentry suites (*.lh)|*.lh";

        #endregion

        #region Run queue

        private void browseReportFolderButton_Click(object sender, EventArgs e)
        {
            // The browser opens at the folder already typed in the box.
            using (var dialog = new FolderBrowserDialog { SelectedPath = reportFolderTextBox.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    reportFolderTextBox.Text = dialog.SelectedPath;
            }
        }

        private void runButton_Click(object sender, EventArgs e)
        {
            var suites = SelectedSuites();
            var folder = reportFolderTextBox.Text.Trim();
            var name = reportNameTextBox.Text.Trim();
            // All three are needed: at least one suite, a non-empty name and a folder that exists
            // now.
            if (suites.Count == 0 || name.Length == 0 || !Directory.Exists(folder))
            {
                Error("Select the suites to run, an existing report folder and a report name.");
                return;
            }
            // For example "north/east" is rejected, since '/' cannot be part of a file name.
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                Error("The report name can't be used as a folder name.");
                return;
            }

            var settings = SentrySettings.Default;
            settings.ReportLocation = folder;
            // The options are saved before queueing so the next window opens with them.
            settings.MaxErrors = (int)maxErrorsUpDown.Value;
            settings.ExportAllErrors = exportAllErrorsCheckBox.Checked;
            settings.ExportSpreadsheet = exportSpreadsheetCheckBox.Checked;
            settings.Save();

            var data = new RunQueueData(name, folder, suites, settings.MaxErrors, settings.ExportAllErrors, settings.ExportSpreadsheet);
            // No row is added here; it appears when the queue raises ItemAddedEvent.
            runQueue.Add(new QueueRun(data));
        }

        private ListViewItem FindQueueItem(QueueRun run)
        {
            // Rows are matched by reference to the QueueRun object, so two runs with equal data
            // still get separate rows.
            return queueListView.Items.Cast<ListViewItem>().FirstOrDefault(item => ReferenceEquals(item.Tag, run));
        }

        private void AddQueueItem(QueueRun run)
        {
            // Guards against a run being shown twice if the event is raised again.
            if (FindQueueItem(run) != null)
                return;
            // Four columns: the run id, its state, the current test or completion code, and the
            // report path.
            var item = new ListViewItem(new[] { run.Data.Id, string.Empty, string.Empty, string.Empty }) { Tag = run };
            queueListView.Items.Add(item);
            // Fills in the state straight away instead of waiting for the next event.
            UpdateQueueItem(run);
        }

        /// <summary>
        /// Shows the state, the test being run and, once finished, the result and report.
        /// </summary>
        private void UpdateQueueItem(QueueRun run)
        {
            var item = FindQueueItem(run);
            // Events for a run that has no row are ignored.
            if (item == null)
                return;
            item.SubItems[1].Text = run.State.ToString();
            if (run.State == RunState.Completed)
            {
                var result = run.Result as QueueRunResult;
                // A Result that is not a QueueRunResult leaves the code and report columns blank.
                item.SubItems[2].Text = result == null ? string.Empty : result.CompletionCode.ToString();
                item.SubItems[3].Text = result?.ReportUrl ?? string.Empty;
            }
            else if (run.State == RunState.Running)
            {
                var test = run.CurrentTest;
                // Progress is shown only when the current test reports it.
                var progress = (test as ITestRunProgress)?.Progress;
                // A test with id 7 and progress 42.6 shows "Test 7 (43%)", since "0" rounds to a
                // whole number; without progress it shows "Test 7".
                item.SubItems[2].Text = test == null ? string.Empty : string.Format("Test {0}{1}", test.Data.Id,
                    progress.HasValue ? string.Format(" ({0:0}%)", progress.Value) : string.Empty);
            }
            // The changed run may be the selected one, so Stop and Open report are re-checked.
            UpdateQueueButtons();
        }

        private QueueRun SelectedRun()
        {
            // Only the first selected row counts; its Tag is the QueueRun set when the row was
            // added.
            return queueListView.SelectedItems.Count == 0 ? null : (QueueRun)queueListView.SelectedItems[0].Tag;
        }

        private void UpdateQueueButtons()
        {
            var run = SelectedRun();
            // Any run that has not completed, queued or running, can be stopped.
            stopButton.Enabled = run != null && run.State != RunState.Completed;
            // Opening needs a completed run whose report file exists on disk.
            openReportButton.Enabled = run != null && run.State == RunState.Completed && ReportUrl(run) != null;
        }

        private void queueListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateQueueButtons();
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            var run = SelectedRun();
            if (run != null)
                runQueue.Stop(run.RunQueueId);
        }

        /// <summary>
        /// The written report of a finished run; null when the run wrote none.
        /// </summary>
        private static string ReportUrl(QueueRun run)
        {
            var url = (run.Result as QueueRunResult)?.ReportUrl;
            // An empty path or one whose file has gone gives null, which keeps the Open report
            // button disabled.
            return !string.IsNullOrEmpty(url) && File.Exists(url) ? url : null;
        }

        private void openReportButton_Click(object sender, EventArgs e)
        {
            var run = SelectedRun();
            // Checked again, since the file may have been removed after the button was enabled.
            var url = run == null ? null : ReportUrl(run);
            if (url == null)
                return;
            try
            {
                Process.Start(url);
            }
            catch (Exception ex)
            {
                Logger.Error("Opening the report failed", ex);
                // The path is shown so the user can still find the report when no program opens
                // it.
                Error("The report is at " + url + ", but it could not be opened: " + ex.Message);
            }
        }

        #endregion

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Disposed first, so the queue is done with before the form's own closing runs.
            runQueue.Dispose();
            // The controller stays subscribed to the session, so the closed grid lets go of its list.
            suitesGrid.DataSource = null;
            base.OnFormClosed(e);
        }
    }
}
