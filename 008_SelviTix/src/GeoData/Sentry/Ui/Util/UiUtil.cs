/*
 * Fills Windows Forms list boxes, combo boxes and grid combo columns, and selects entries in them
 * by value or by text. The string and column overloads wrap each entry in an LhListItem, sort the
 * wrappers, then hand them to the LhListItem[] overload, which adds them in order. The
 * feature-class overloads filter through LhFeatureClassUtil.FilterByEsriType. They then either
 * bind a sorted list that shows and returns Name, or add sorted name strings. GetColumns tries the
 * feature classes first, then the tables, and logs each lookup that fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Common.DataAccess;

namespace SelviTix.GeoData.Sentry.Ui.Util {
    /// <summary>
    /// This class holds static helpers only; the extension forms are called on the controls.
    /// </summary>
    public static class UiUtil {

        /// <summary>
        /// Forces no index, so the selection is whatever the control keeps after its items change.
        /// </summary>
        public static void PopulateDropDown(ListControl box, LhListItem[] items) {
            PopulateDropDown(box, items, false);
        }

        /// <summary>
        /// Only ComboBox and ListBox are handled: anything that is not a ComboBox is cast to
        /// ListBox. Items keep the array's order. With selectFirst, index 0 is chosen only if
        /// something was added, so an empty array leaves nothing selected.
        /// </summary>
        public static void PopulateDropDown(ListControl box, LhListItem[] items, bool selectFirst) {
            if (box is ComboBox) { (box as ComboBox).Items.Clear(); }
            else { ((ListBox)box).Items.Clear(); }
            foreach (LhListItem item in items) {
                if (box is ListBox) { ((ListBox)box).Items.Add(item); }
                else { ((ComboBox)box).Items.Add(item); }
            }

            if (selectFirst) {
                if (box is ListBox) {
                    if (((ListBox)box).Items.Count > 0) { ((ListBox)box).SelectedIndex = 0; }
                }
                else {
                    if (((ComboBox)box).Items.Count > 0) { ((ComboBox)box).SelectedIndex = 0; }
                }
            }
        }

        /// <summary>
        /// Unlike the LhListItem[] form, this string form selects the first sorted entry by
        /// default.
        /// </summary>
        public static void PopulateDropDown(ListControl box, string[] items) {
            PopulateDropDown(box, items, true);
        }

        /// <summary>
        /// Each string is both text and value of its LhListItem. ArrayList.Sort uses the items' own
        /// comparison, so {"b","a"} becomes a, b, with a selected when selectFirst is true.
        /// </summary>
        private static void PopulateDropDown(ListControl box, string[] items, bool selectFirst) {
            if (box is ComboBox) { (box as ComboBox).Items.Clear(); }
            else { ((ListBox)box).Items.Clear(); }
            ArrayList al = new ArrayList();
            foreach (string item in items) {
                al.Add(new LhListItem(item, item));
            }
            al.Sort();
            PopulateDropDown(box, (LhListItem[])al.ToArray(typeof(LhListItem)),
                selectFirst);
        }

        /// <summary>
        /// The column's Name is the shown text and the LhColumn object itself is the value. The
        /// result is sorted and nothing is selected.
        /// </summary>
        public static void PopulateDropDown(this ListControl box, LhColumn[] items) {
            if (box is ComboBox) { (box as ComboBox).Items.Clear(); }
            else { ((ListBox)box).Items.Clear(); }
            ArrayList al = new ArrayList();
            foreach (LhColumn item in items) {
                al.Add(new LhListItem(item.Name, item));
            }
            al.Sort();
            PopulateDropDown(box, (LhListItem[])al.ToArray(typeof(LhListItem)), false);
        }

        /// <summary>
        /// Feature classes are gathered before tables, but the generic overload sorts the combined
        /// list, so the final order comes from LhDataset's comparison rather than input order.
        /// </summary>
        public static void PopulateDropDown(ComboBox box, IEnumerable<KeyValuePair<string, LhFeatureClass>> featureClasses,
            IEnumerable<KeyValuePair<string, LhTable>> tables) {
            box.Items.Clear();

            List<LhDataset> dsets = new List<LhDataset>();

            foreach (KeyValuePair<string, LhFeatureClass> kv in featureClasses) {
                dsets.Add(kv.Value);
            }
            foreach (KeyValuePair<string, LhTable> kv in tables) {
                dsets.Add(kv.Value);
            }

            PopulateDropDown(box, dsets);

        }

        /// <summary>
        /// Same as the overload below with no empty first entry.
        /// </summary>
        public static void PopulateDropDown(ComboBox box,
            LhStringKeyDictionary<LhFeatureClass> featureClasses, params LhNetworkType[] networkTypes) {
            PopulateDropDown(box, featureClasses, false, networkTypes);
        }

        /// <summary>
        /// Nothing is bound here: the combo receives plain name strings. The name of
        /// LhFeatureClass.Null is sorted with the others, so it stays on top only if it sorts
        /// first.
        /// </summary>
        public static void PopulateDropDownText(ComboBox box,
            LhStringKeyDictionary<LhFeatureClass> featureClasses, Boolean firstIsEmpty, params LhNetworkType[] networkTypes) {
            box.Items.Clear();

            List<LhFeatureClass> lFeatureClasses = new List<LhFeatureClass>();
            if (firstIsEmpty) {
                lFeatureClasses.Add(LhFeatureClass.Null);
            }
            lFeatureClasses.AddRange(LhFeatureClassUtil.FilterByEsriType(featureClasses, networkTypes));

            PopulateDropDownText(box, lFeatureClasses.Select(w => w.Name).ToList());

        }

        /// <summary>
        /// Sorts the caller's list in place, so the caller sees the new order too. The Cast is
        /// needed because AddRange takes an object array.
        /// </summary>
        public static void PopulateDropDownText(ComboBox box, List<string> featureClasses) {
            featureClasses.Sort();
            box.Items.Clear();
            box.Items.AddRange(featureClasses.Cast<object>().ToArray());
        }

        public static void PopulateDropDown(ComboBox box,
            LhStringKeyDictionary<LhFeatureClass> featureClasses, Boolean firstIsEmpty, params LhNetworkType[] networkTypes) {
            // A bound ComboBox refuses changes to Items, so the binding must be dropped before the
            // clear below.
            box.DataSource = null;
            box.Items.Clear();

            List<LhFeatureClass> lFeatureClasses = new List<LhFeatureClass>();
            if (firstIsEmpty) {
                lFeatureClasses.Add(LhFeatureClass.Null);
            }
            lFeatureClasses.AddRange(LhFeatureClassUtil.FilterByEsriType(featureClasses, networkTypes));

            PopulateDropDown(box, lFeatureClasses);
        }

        /// <summary>
        /// T must expose a Name property for both members. The list is sorted in place and bound
        /// directly. Clearing DataSource first makes the assignment rebind even when the same list
        /// object is passed again.
        /// </summary>
        public static void PopulateDropDown<T>(ListControl box, List<T> featureClasses) {
            box.DataSource = null;
            featureClasses.Sort();
            box.DataSource = featureClasses;
            box.ValueMember = "Name";
            box.DisplayMember = "Name";
        }

        /// <summary>
        /// Every selected object is cast to LhListItem, and its LhValue must be a string for the
        /// typed ToArray. For example, selected values "a" and "c" give {"a","c"}.
        /// </summary>
        public static string[] ToArray(ListBox.SelectedObjectCollection collection) {
            ArrayList al = new ArrayList();
            foreach (LhListItem item in collection) {
                al.Add(item.LhValue);
            }
            return (string[])al.ToArray(typeof(string));
        }

        /// <summary>
        /// Uses each item's ToString instead of LhValue, so the result is whatever text the items
        /// produce.
        /// </summary>
        public static string[] ToStringArray(this ListBox.SelectedObjectCollection collection) {
            List<string> results = new List<string>();
            foreach (object item in collection) {
                results.Add(item.ToString());
            }

            return results.ToArray();
        }

        /// <summary>
        /// Matches are gathered before any is selected. On a multi-select box each SelectedItem
        /// assignment adds to the selection; on a single-select box the last match wins.
        /// </summary>
        public static void SelectItems(this ListBox box, string[] values) {
            box.ClearSelected();
            // An empty values array leaves the box with nothing selected.
            if (values.Length > 0) {
                List<LhListItem> toSelect = new List<LhListItem>();
                foreach (LhListItem item in box.Items) {
                    foreach (string value in values) {
                        if (!string.IsNullOrEmpty(value) && value.Equals(item.LhValue.ToString(),
                            StringComparison.OrdinalIgnoreCase)) {
                            toSelect.Add(item);
                            // Stops at the first matching value, so each item is added once even
                            // if the values hold duplicates.
                            break;
                        }
                    }
                }

                foreach (LhListItem item in toSelect) {
                    box.SelectedItem = item;
                }
            }
        }

        /// <summary>
        /// Matching works as in the extension form. With clear false, matches are added to the
        /// selection already present on a multi-select box.
        /// </summary>
        public static void SelectItems(ListBox box, string[] values, bool clear) {
            if (clear) { box.ClearSelected(); }
            if (values.Length > 0) {
                ArrayList al = new ArrayList();
                foreach (LhListItem item in box.Items) {
                    foreach (string value in values) {
                        if (!string.IsNullOrEmpty(value) && value.Equals(item.LhValue.ToString(),
                            StringComparison.OrdinalIgnoreCase)) {
                            al.Add(item);
                            break;
                        }
                    }
                }

                foreach (object obj in al) {
                    box.SelectedItem = obj;
                }
            }
        }

        /// <summary>
        /// Uses the given value's own Equals against each LhValue, so a null value throws. No match
        /// leaves the selection unchanged.
        /// </summary>
        public static void SelectItem(ComboBox box, object value) {
            foreach (LhListItem item in box.Items) {
                if (value.Equals(item.LhValue)) {
                    box.SelectedItem = item;
                    return;
                }
            }
        }

        /// <summary>
        /// A string argument binds to this overload, so matching is on displayed text, not on
        /// LhValue.
        /// </summary>
        public static void SelectItem(ComboBox box, string value) {
            SelectIndex(box, value);
        }

        public static void SelectIndex(ComboBox box, string value) {
            // FindStringExact ignores case but needs the whole text to match. It returns -1 when
            // nothing matches, and the selection is then left as is.
            int index = box.FindStringExact(value);
            if (index != -1) {
                box.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Null dictionaries are skipped and duplicate names are kept. The string overload then
        /// sorts the names and selects the first.
        /// </summary>
        public static void PopulateComboBoxFeatureClassesAndTables(ComboBox comboBox,
           LhStringKeyDictionary<LhTable> tables,
           LhStringKeyDictionary<LhFeatureClass> features) {
            // populate value combo box
            List<string> valueItems = new List<string>();

            if (tables != null) {
                foreach (KeyValuePair<string, LhTable> kv in tables) {
                    valueItems.Add(((LhDataset)kv.Value).Name);
                }
            }
            if (features != null) {
                foreach (KeyValuePair<string, LhFeatureClass> kv in features) {
                    valueItems.Add(((LhDataset)kv.Value).Name);
                }
            }

            PopulateDropDown(comboBox, valueItems.ToArray());
        }

        /// <summary>
        /// Returns the columns sorted by LhColumn's comparison. If neither dictionary has the key,
        /// an empty array is returned.
        /// </summary>
        public static LhColumn[] GetColumns(string searchKey,
            IDictionary<string, LhTable> tables, IDictionary<string, LhFeatureClass> featureClasses) {
            LhColumn[] columns = new LhColumn[] { };
            LhFeatureClass table = null;

            try {
                table = featureClasses[searchKey];
                columns = table.Columns;
            }
            catch (Exception ex) {
                Logger.Error(ex);
            }
            // The tables are tried only when the feature-class lookup found nothing and produced
            // no columns.
            if (table == null && columns.Length == 0) {
                try {
                    columns = tables[searchKey].Columns;
                }
                catch (Exception ex) {
                    Logger.Error(ex);
                }
            }

            Array.Sort(columns);
            return columns;
        }

        /// <summary>
        /// Filters by the given network types and sorts by LhFeatureClass's comparison before
        /// taking the names.
        /// </summary>
        public static void PopulateDataGridComboBox(this DataGridViewComboBoxColumn box,
           LhStringKeyDictionary<LhFeatureClass> featureClasses, params LhNetworkType[] networkTypes) {
            LhFeatureClass[] fcs = LhFeatureClassUtil.FilterByEsriType(featureClasses, networkTypes).ToArray();
            Array.Sort(fcs);
            // The names are given as items, not a bound list: Mono's drop-down for a bound list shows
            // the list's last position instead of the cell's own table. A new list replaces the old.
            box.Items.Clear();
            box.Items.AddRange(fcs.Select(fc => fc.Name).ToArray());
        }

        public static void PopulateDataGridComboBox(DataGridViewComboBoxColumn box,
            LhListItem[] items) {
            // "Text" and "lhValue" are resolved by name at binding time, so they must match
            // LhListItem member names exactly.
            box.DataSource = items;
            box.DisplayMember = "Text";
            box.ValueMember = "lhValue";
        }
    }
}
