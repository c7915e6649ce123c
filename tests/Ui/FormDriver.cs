using System.Linq;
using System.Windows.Forms;

namespace SelviTix.Tests.Ui
{
    /// <summary>
    /// Drives forms the way a person would: finds their controls by name and answers the modal
    /// dialogs they open (a WinForms timer ticks inside the dialog's own message loop).
    /// </summary>
    internal static class FormDriver
    {
        public static T Find<T>(this Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Press(this Control parent, string buttonName)
        {
            parent.Find<Button>(buttonName).PerformClick();
        }

        /// <summary>
        /// Picks the entry shown with exactly this text.
        /// </summary>
        public static void SelectText(this ComboBox box, string text)
        {
            box.SelectedIndex = box.FindStringExact(text);
        }

        /// <summary>
        /// Types a row into the grid's row for new records, cell by cell; a combo box cell takes the entry
        /// shown with the text.
        /// </summary>
        public static void TypeNewRow(this DataGridView grid, params string[] values)
        {
            grid.Focus();
            grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells[0];
            Application.DoEvents();
            int row = grid.CurrentCell.RowIndex;
            for (int i = 0; i < values.Length; i++)
            {
                grid.CurrentCell = grid.Rows[row].Cells[i];
                grid.BeginEdit(true);
                if (grid.EditingControl is ComboBox box)
                    box.SelectText(values[i]);
                else
                    grid.EditingControl.Text = values[i];
                grid.NotifyCurrentCellDirty(true);
                grid.EndEdit();
            }
        }

        /// <summary>
        /// Runs the action on the next visible form of type T, e.g. a dialog that a click opens.
        /// </summary>
        public static void WhenShown<T>(Action<T> action) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            T seen = null;
            timer.Tick += (sender, e) =>
            {
                // The form is used on the tick after it appeared, once its Load has run.
                var form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && !f.IsDisposed);
                if (form == null || form != seen)
                {
                    seen = form;
                    return;
                }
                timer.Stop();
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Lets queued UI work (BeginInvoke, timers) run until the condition holds or time runs out.
        /// </summary>
        public static bool PumpUntil(Func<bool> condition, int timeoutMs = 60000)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }
    }
}

namespace SelviTix.Tests.Ui
{
    /// <summary>
    /// The UI tests share one session and settings and run one after another.
    /// </summary>
    [Xunit.CollectionDefinition("Ui", DisableParallelization = true)]
    public class UiCollection
    {
    }
}
