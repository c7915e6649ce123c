using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SelviTix.Pro.GeoData.Sentry.Ui.Common
{
    /// <summary>
    /// How the check boxes of a <see cref="CheckBoxComboBox"/> are drawn.
    /// </summary>
    public class CheckBoxProperties
    {
        public Color ForeColor { get; set; } = SystemColors.ControlText;
    }

    /// <summary>
    /// One entry of a <see cref="CheckBoxComboBox"/>.
    /// </summary>
    public class CheckBoxComboBoxItem
    {
        public bool Checked { get; set; }
    }

    /// <summary>
    /// A drop-down list whose entries carry a check box: picking an entry ticks or clears it, and
    /// the closed box shows the ticked entries separated by commas.
    /// </summary>
    public class CheckBoxComboBox : ComboBox
    {
        private readonly Dictionary<string, CheckBoxComboBoxItem> checkBoxItems = new Dictionary<string, CheckBoxComboBoxItem>();
        private bool resetting;

        public CheckBoxComboBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public CheckBoxProperties CheckBoxProperties { get; set; } = new CheckBoxProperties();

        /// <summary>
        /// Set by the designer; entries are shown by their own text.
        /// </summary>
        public string DisplayMemberSingleItem { get; set; }

        /// <summary>
        /// The check state of each entry, by its text.
        /// </summary>
        public IReadOnlyDictionary<string, CheckBoxComboBoxItem> CheckBoxItems
        {
            get
            {
                foreach (var text in Items.Cast<object>().Select(GetItemText).Where(t => !checkBoxItems.ContainsKey(t)).ToList())
                    checkBoxItems[text] = new CheckBoxComboBoxItem();
                return checkBoxItems;
            }
        }

        /// <summary>
        /// The texts of the ticked entries, in list order.
        /// </summary>
        public IEnumerable<string> CheckedItems =>
            Items.Cast<object>().Select(GetItemText).Where(t => CheckBoxItems[t].Checked).ToList();

        protected override void OnDropDown(System.EventArgs e)
        {
            // Clears the selection without events so that picking the last entry again toggles it.
            resetting = true;
            SelectedIndex = -1;
            resetting = false;
            base.OnDropDown(e);
        }

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            if (resetting)
                return;
            if (SelectedIndex >= 0)
            {
                var item = CheckBoxItems[GetItemText(SelectedItem)];
                item.Checked = !item.Checked;
            }
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if ((e.State & DrawItemState.ComboBoxEdit) != 0 || e.Index < 0)
            {
                TextRenderer.DrawText(e.Graphics, string.Join(", ", CheckedItems), Font, e.Bounds, ForeColor, TextFormatFlags.Left);
                return;
            }
            var text = GetItemText(Items[e.Index]);
            var box = new Rectangle(e.Bounds.X + 1, e.Bounds.Y + 1, e.Bounds.Height - 2, e.Bounds.Height - 2);
            ControlPaint.DrawCheckBox(e.Graphics, box, CheckBoxItems[text].Checked ? ButtonState.Checked : ButtonState.Normal);
            var textBounds = new Rectangle(box.Right + 2, e.Bounds.Y, e.Bounds.Width - box.Width - 3, e.Bounds.Height);
            TextRenderer.DrawText(e.Graphics, text, Font, textBounds, CheckBoxProperties.ForeColor, TextFormatFlags.Left);
        }
    }
}
