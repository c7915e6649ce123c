// Stand-in for the host's part that ArcMap and ArcCatalog play for the GeoData Random Sampler. It opens a .gdb as
// the focus map of a document (feature classes as feature layers, those of a feature dataset in a group layer,
// tables as standalone tables), finds the component classes by ProgId as the COM registry would, loads and starts
// the extensions (Startup, then State) and raises the document's OpenDocument event, creates the commands of the
// menus on the menu bar by their ProgIds (OnCreate), creates the dockable windows, and plays ArcCatalog with the
// .gdb as the selected object for the commands on its toolbar. MainForm shows it all and forwards the user's clicks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;

namespace ArcMap
{
    /// <summary>A command placed on a menu or toolbar; Command is null when no class has the ProgId.</summary>
    public sealed class HostCommand
    {
        public HostCommand(string progId, ICommand command)
        {
            ProgId = progId;
            Command = command;
        }

        public string ProgId { get; }
        public ICommand Command { get; }
    }

    public sealed class HostMenu
    {
        public string Caption { get; set; }
        public List<HostCommand> Items { get; } = new List<HostCommand>();
    }

    public sealed class ArcMapHost
    {
        public const string MenuBarId = "esriArcMapUI.MxMenuBar";

        /// <summary>The ArcCatalog toolbar as the user customised it: the ProgIds of the commands placed on it.</summary>
        public static readonly string[] CatalogToolbar = { "SelviTix.GeoData.RandomSampler.Commands.RandomSampleTableGenerateCommand" };

        private readonly Dictionary<string, Type> registry;
        private readonly Dictionary<string, HostMenu> menus = new Dictionary<string, HostMenu>(StringComparer.OrdinalIgnoreCase);

        public ArcMapHost(string gdbPath, IEnumerable<Assembly> components)
        {
            registry = components.SelectMany(a => a.GetTypes())
                                 .Where(t => !t.IsAbstract && t.GetCustomAttribute<ProgIdAttribute>() != null)
                                 .ToDictionary(t => t.GetCustomAttribute<ProgIdAttribute>().Value, StringComparer.OrdinalIgnoreCase);
            GdbPath = Path.GetFullPath(gdbPath);
            Workspace = (IFeatureWorkspace)new FileGDBWorkspaceFactoryClass().OpenFromFile(GdbPath, 0);
            Map = CreateMap(Workspace);
            Document = new MxDocumentClass(Map);
            Application = new MxApplicationClass(Document);
            MenuBar = new CommandBarClass(new UIDClass { Value = MenuBarId });
            var commandBars = (CommandBarsClass)Document.CommandBars;
            commandBars.Items.Add(MenuBar);
            foreach (var component in registry.Where(c => Is<IMenuDef>(c.Value) || Is<ICommand>(c.Value)))
            {
                var type = Is<IMenuDef>(component.Value) ? esriCommandTypes.esriCmdTypeMenu : esriCommandTypes.esriCmdTypeCommand;
                commandBars.Items.Add(new CommandItemClass(new UIDClass { Value = component.Key }, type));
            }
            Catalog = new GxApplicationClass { SelectedObject = new GxDatabaseClass((IWorkspace)Workspace) };
        }

        public string GdbPath { get; }
        public IFeatureWorkspace Workspace { get; }
        public MapClass Map { get; }
        public MxDocumentClass Document { get; }
        public MxApplicationClass Application { get; }
        public CommandBarClass MenuBar { get; }
        public GxApplicationClass Catalog { get; }
        public List<HostCommand> CatalogCommands { get; } = new List<HostCommand>();

        /// <summary>What failed while components were created (the host goes on without them).</summary>
        public List<string> Problems { get; } = new List<string>();

        /// <summary>Loads the extensions and dockable windows, then opens the document, as ArcMap starts.</summary>
        public void Start()
        {
            foreach (var type in registry.Values.Where(Is<IExtension>))
            {
                var extension = Create<IExtension>(type);
                if (extension == null)
                    continue;
                Application.Extensions.Add(extension);
                object initializationData = Application;
                extension.Startup(ref initializationData);
                // Ticked in the Extensions dialog.
                if (extension is IExtensionConfig config)
                    config.State = esriExtensionState.esriESEnabled;
            }
            foreach (var type in registry.Values.Where(Is<IDockableWindowDef>))
            {
                var definition = Create<IDockableWindowDef>(type);
                if (definition == null)
                    continue;
                definition.OnCreate(Application);
                Application.DockableWindows.Add(new DockableWindowClass(definition));
            }
            Document.OnOpenDocument();
            CatalogCommands.AddRange(CatalogToolbar.Select(id => CreateCommand(id, Catalog)));
        }

        /// <summary>The menus on the menu bar now; each is made from its IMenuDef with its commands on first use.</summary>
        public IEnumerable<HostMenu> Menus =>
            registry.Where(c => Is<IMenuDef>(c.Value) && MenuBar.Find(new UIDClass { Value = c.Key }, false) != null)
                    .Select(c => GetMenu(c.Key, c.Value))
                    .Where(m => m != null);

        /// <summary>Selects the features of the layer that match the where clause (the map's selection is replaced).</summary>
        public int Select(IFeatureLayer layer, string whereClause)
        {
            Map.ClearSelection();
            var cursor = layer.FeatureClass.Search(new QueryFilterClass { WhereClause = whereClause }, false);
            int count = 0;
            for (var feature = cursor.NextFeature(); feature != null; feature = cursor.NextFeature(), count++)
                Map.SelectFeature(layer, feature);
            return count;
        }

        /// <summary>Shuts the extensions down, as ArcMap does on exit.</summary>
        public void Shutdown()
        {
            foreach (var extension in Application.Extensions)
                extension.Shutdown();
        }

        private HostMenu GetMenu(string progId, Type type)
        {
            if (!menus.TryGetValue(progId, out var menu))
            {
                var definition = Create<IMenuDef>(type);
                if (definition == null)
                    return null;
                menu = new HostMenu { Caption = definition.Caption };
                for (int position = 0; position < definition.ItemCount; position++)
                {
                    var item = new ItemDef();
                    definition.GetItemInfo(position, item);
                    menu.Items.Add(CreateCommand(item.ID, Application));
                }
                menus.Add(progId, menu);
            }
            return menu;
        }

        private HostCommand CreateCommand(string progId, object hook)
        {
            ICommand command = null;
            if (progId != null && registry.TryGetValue(progId, out var type) && Is<ICommand>(type))
            {
                command = Create<ICommand>(type);
                command?.OnCreate(hook);
            }
            return new HostCommand(progId, command);
        }

        private T Create<T>(Type type) where T : class
        {
            try
            {
                return (T)Activator.CreateInstance(type);
            }
            catch (TargetInvocationException ex)
            {
                Problems.Add(type.FullName + " could not be created: " + ex.InnerException?.Message);
                return null;
            }
        }

        private static bool Is<T>(Type type) => typeof(T).IsAssignableFrom(type);

        private static MapClass CreateMap(IFeatureWorkspace workspace)
        {
            var map = new MapClass();
            var groups = new Dictionary<string, GroupLayerClass>(StringComparer.OrdinalIgnoreCase);
            foreach (var name in Names((IWorkspace)workspace, esriDatasetType.esriDTFeatureClass))
            {
                var featureClass = (IFeatureClass)workspace.OpenTable(name);
                var layer = new FeatureLayerClass { Name = featureClass.AliasName, FeatureClass = featureClass };
                var featureDataset = featureClass.FeatureDataset;
                if (featureDataset == null)
                {
                    map.AddLayer(layer);
                }
                else
                {
                    if (!groups.TryGetValue(featureDataset.Name, out var group))
                    {
                        groups.Add(featureDataset.Name, group = new GroupLayerClass { Name = featureDataset.Name });
                        map.AddLayer(group);
                    }
                    group.Add(layer);
                }
            }
            foreach (var name in Names((IWorkspace)workspace, esriDatasetType.esriDTTable))
                map.AddTable(workspace.OpenTable(name));
            return map;
        }

        private static IEnumerable<string> Names(IWorkspace workspace, esriDatasetType type)
        {
            var names = workspace.get_DatasetNames(type);
            for (var name = names.Next(); name != null; name = names.Next())
                yield return name.Name;
        }

        private sealed class ItemDef : IItemDef
        {
            public string ID { get; set; }
            public bool Group { get; set; }
        }
    }
}
