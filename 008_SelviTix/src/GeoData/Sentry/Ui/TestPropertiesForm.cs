/*
 * Shows a modal dialog that creates or edits one test. The constructor builds the settings panel
 * that matches the test type and docks it in the scrolling panel. It then fills the panel with
 * defaults or from the given test, using the geodatabase the session manager currently holds. When
 * OK is clicked, the panel is asked whether its settings are valid; if they are not, an error text
 * is shown and the dialog stays open. Otherwise the panel's built test is copied to Data and the
 * dialog closes with OK. Cancel closes the dialog through the button's Cancel result without
 * setting Data, which then stays null.
 */
using System;
using System.Windows.Forms;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Ui.RunControls;

namespace SelviTix.GeoData.Sentry.Ui
{
    /// <summary>
    /// Edits one test through the settings panel (RunControl) of its test type, on the connected
    /// geodatabase.
    /// </summary>
    public partial class TestPropertiesForm : Form
    {
        /// <summary>
        /// Created once in the constructor and kept for the OK handler, which reads the panel's
        /// validity and the test it builds.
        /// </summary>
        private readonly RunControl runControl;

        /// <summary>
        /// A null test creates a new test of the type; otherwise the test is edited.
        /// </summary>
        public TestPropertiesForm(TestDataType testDataType, TestData test)
        {
            // InitializeComponent must run first so that runControlPanel and errorLabel exist
            // before the panel is added to them.
            InitializeComponent();
            runControl = CreateRunControl(testDataType, test);
            Text = testDataType.ToUiString() + " Test";
            runControl.Dock = DockStyle.Fill;
            runControlPanel.Controls.Add(runControl);

            var gdb = SessionManager.Instance.GeodatabaseManager.Db;
            // The panel is filled only after it sits in the form: a new test takes the panel's
            // defaults for the geodatabase, while an existing test is loaded into the controls
            // from its own data.
            if (test == null)
                runControl.InitializeControls(gdb);
            else
                runControl.InitializeControlsWithOriginalData(gdb, test);
        }

        /// <summary>
        /// The test built by the panel once OK was accepted.
        /// </summary>
        public TestData Data { get; private set; }

        /// <summary>
        /// The test types that have a settings panel.
        /// </summary>
        public static readonly TestDataType[] EditableTypes =
        {
            TestDataType.ColumnLength, TestDataType.CustomQuery, TestDataType.Cutback, TestDataType.DisconnectedEdge,
            TestDataType.Duplicate, TestDataType.DuplicateVertex, TestDataType.Geometry, TestDataType.Intersect,
            TestDataType.UNConnectivity
        };

        /// <summary>
        /// Picks the panel class by test type, with one case for each entry of EditableTypes (nine
        /// in both). A null test selects the constructor for a new test; otherwise the constructor
        /// that takes the test to edit is used. ColumnLengthControl is the only panel that also
        /// receives the test type.
        /// </summary>
        private static RunControl CreateRunControl(TestDataType testDataType, TestData test)
        {
            var isNew = test == null;
            switch (testDataType)
            {
                case TestDataType.ColumnLength:
                    return isNew ? new ColumnLengthControl(testDataType) : new ColumnLengthControl(test, testDataType);
                case TestDataType.CustomQuery:
                    return isNew ? new CustomQueryControl() : new CustomQueryControl(test);
                case TestDataType.Cutback:
                    return isNew ? new CutbackControl() : new CutbackControl(test);
                case TestDataType.DisconnectedEdge:
                    return isNew ? new DisconnectedEdgeControl() : new DisconnectedEdgeControl(test);
                case TestDataType.Duplicate:
                    return isNew ? new DuplicateControl() : new DuplicateControl(test);
                case TestDataType.DuplicateVertex:
                    return isNew ? new DuplicateVertexControl() : new DuplicateVertexControl(test);
                case TestDataType.Geometry:
                    return isNew ? new GeometryControl() : new GeometryControl(test);
                case TestDataType.Intersect:
                    return isNew ? new IntersectControl() : new IntersectControl(test);
                case TestDataType.UNConnectivity:
                    return isNew ? new ConnectivityControl() : new ConnectivityControl(test);
                default:
                    return null;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Validation is left to the panel. When it fails, the form stays open and the label
            // keeps showing the message, since nothing clears it before the next click.
            if (!runControl.IsValid)
            {
                errorLabel.Text = "Please complete the required settings.";
                return;
            }
            // Data is set before DialogResult, so a caller that sees OK returned from ShowDialog
            // can read the built test at once.
            Data = runControl.Data;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
