// Stand-in for ArcMap's window (part of the host stand-in, see ArcMapHost.cs): the table of contents of the focus
// map, a select-by-attributes bar, the menus the extension put on the menu bar, the ArcCatalog toolbar for the
// opened .gdb, and a bottom dock for the dockable windows. Nothing is drawn on the map.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;

namespace ArcMap
{
    internal sealed class MainForm : Form
    {
        private readonly ArcMapHost host;
        private readonly MenuStrip menuStrip = new MenuStrip();
        private readonly ComboBox layerBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        private readonly TextBox whereBox = new TextBox { Width = 300 };
        private readonly TreeView contents = new TreeView { Dock = DockStyle.Left, Width = 300 };
        private readonly Label mapLabel = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        private readonly Panel dock = new Panel { Dock = DockStyle.Bottom, Height = 320, Visible = false };
        private readonly ToolStripStatusLabel status = new ToolStripStatusLabel();
        private int shownMenus = -1;

        internal MainForm(ArcMapHost host)
        {
            this.host = host;
            Text = "ArcMap (stand-in) - " + host.GdbPath;
            Size = new Size(1440, 800);

            var selectButton = new Button { Text = "Select", AutoSize = true };
            selectButton.Click += SelectClick;
            var clearButton = new Button { Text = "Clear Selection", AutoSize = true };
            clearButton.Click += (s, e) => { host.Map.ClearSelection(); ShowContents(); };
            var selectionBar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            selectionBar.Controls.Add(new Label { Text = "Select features of", AutoSize = true, Anchor = AnchorStyles.Left });
            selectionBar.Controls.Add(layerBox);
            selectionBar.Controls.Add(new Label { Text = "where", AutoSize = true, Anchor = AnchorStyles.Left });
            selectionBar.Controls.Add(whereBox);
            selectionBar.Controls.Add(selectButton);
            selectionBar.Controls.Add(clearButton);

            var statusStrip = new StatusStrip();
            statusStrip.Items.Add(status);
            mapLabel.Text = "Map of " + host.GdbPath + "\r\n(layers are listed on the left; nothing is drawn)";

            Controls.Add(mapLabel);
            Controls.Add(contents);
            Controls.Add(dock);
            Controls.Add(selectionBar);
            Controls.Add(menuStrip);
            Controls.Add(statusStrip);
            MainMenuStrip = menuStrip;

            Shown += (s, e) => StartHost();
            FormClosing += (s, e) => host.Shutdown();
        }

        private void StartHost()
        {
            host.Start();
            status.Text = host.Problems.Count == 0 ? "Extensions loaded." : string.Join("  ", host.Problems);
            ShowContents();
            ShowMenus();
            Application.Idle += (s, e) =>
            {
                ShowMenus();
                ShowDockableWindows();
            };
        }

        /// <summary>Rebuilds the menu strip when the menus on the menu bar change.</summary>
        private void ShowMenus()
        {
            var menus = host.Menus.ToList();
            if (menus.Count == shownMenus)
                return;
            shownMenus = menus.Count;
            menuStrip.Items.Clear();
            var file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("Exit", null, (s, e) => Close());
            menuStrip.Items.Add(file);
            foreach (var menu in menus)
                menuStrip.Items.Add(CreateMenu(menu.Caption, menu.Items));
            menuStrip.Items.Add(CreateMenu("ArcCatalog (" + System.IO.Path.GetFileName(host.GdbPath) + " selected)", host.CatalogCommands));
        }

        private ToolStripMenuItem CreateMenu(string caption, System.Collections.Generic.IEnumerable<HostCommand> commands)
        {
            var menu = new ToolStripMenuItem(caption);
            foreach (var item in commands)
            {
                var command = item.Command;
                var menuItem = new ToolStripMenuItem(command?.Caption ?? item.ProgId + " (not registered)") { Tag = item };
                menuItem.Click += (s, e) =>
                {
                    command.OnClick();
                    ShowContents();
                };
                menu.DropDownItems.Add(menuItem);
            }
            // ArcMap asks each command whether it is enabled when the menu opens.
            menu.DropDownOpening += (s, e) =>
            {
                foreach (ToolStripMenuItem menuItem in menu.DropDownItems)
                    menuItem.Enabled = ((HostCommand)menuItem.Tag).Command?.Enabled ?? false;
            };
            return menu;
        }

        /// <summary>Puts the dockable windows that are shown into the bottom dock.</summary>
        private void ShowDockableWindows()
        {
            foreach (var window in host.Application.DockableWindows.OfType<DockableWindowClass>())
            {
                // Only a window whose UserData is a Form gets shown here. ArcMap instead hosts the
                // window whose handle the definition's ChildHWND returns, whatever UserData holds.
                if (!(window.UserData is Form form))
                    continue;
                if (window.Visible && form.Parent != dock)
                {
                    form.TopLevel = false;
                    form.FormBorderStyle = FormBorderStyle.None;
                    form.Dock = DockStyle.Fill;
                    dock.Controls.Add(form);
                    form.Show();
                    dock.Visible = true;
                    status.Text = window.Definition.Caption + " docked at the bottom.";
                }
                else if (!window.Visible && form.Parent == dock)
                {
                    dock.Controls.Remove(form);
                    dock.Visible = dock.Controls.Count > 0;
                }
            }
        }

        /// <summary>Lists the layers (with selection counts) and standalone tables of the focus map.</summary>
        private void ShowContents()
        {
            int chosenLayer = Math.Max(layerBox.SelectedIndex, 0);
            contents.BeginUpdate();
            contents.Nodes.Clear();
            layerBox.Items.Clear();
            var root = contents.Nodes.Add("Layers");
            for (int i = 0; i < host.Map.LayerCount; i++)
                root.Nodes.Add(LayerNode(host.Map.get_Layer(i)));
            var tables = contents.Nodes.Add("Standalone tables");
            for (int i = 0; i < host.Map.TableCount; i++)
                tables.Nodes.Add(((IObjectClass)host.Map.get_Table(i)).AliasName + " (" + host.Map.get_Table(i).RowCount(null) + " rows)");
            contents.ExpandAll();
            contents.EndUpdate();
            if (layerBox.Items.Count > chosenLayer)
                layerBox.SelectedIndex = chosenLayer;
        }

        private TreeNode LayerNode(ILayer layer)
        {
            var node = new TreeNode(layer.Name);
            if (layer is IFeatureLayer featureLayer)
            {
                int selected = ((IFeatureSelection)layer).SelectionSet.Count;
                node.Text += " (" + featureLayer.FeatureClass.FeatureCount(null) + " features" + (selected > 0 ? ", " + selected + " selected)" : ")");
                layerBox.Items.Add(new LayerItem(featureLayer));
            }
            else if (layer is ICompositeLayer group)
            {
                for (int i = 0; i < group.Count; i++)
                    node.Nodes.Add(LayerNode(group.get_Layer(i)));
            }
            return node;
        }

        private void SelectClick(object sender, EventArgs e)
        {
            if (!(layerBox.SelectedItem is LayerItem item))
                return;
            try
            {
                status.Text = host.Select(item.Layer, whereBox.Text) + " features of " + item.Layer.Name + " selected.";
            }
            catch (Exception ex)
            {
                status.Text = "Selection failed: " + ex.Message;
            }
            ShowContents();
        }

        private sealed class LayerItem
        {
            internal LayerItem(IFeatureLayer layer)
            {
                Layer = layer;
            }

            internal IFeatureLayer Layer { get; }

            public override string ToString() => Layer.Name;
        }
    }
}
