// Stand-in for the ArcObjects application framework (ESRI.ArcGIS.ADF, Framework, ArcMapUI, Catalog, CatalogUI).
// COM category registration does nothing here (there is no COM registry to write to). The application shell classes
// are plain bookkeeping of the host's part: its extensions, the document with its map and command bars, dockable
// windows, the running application (AppRef) and the catalog selection. Showing, docking and drawing belong to the
// host program. (The Editor interfaces are declared in Interfaces/Framework.vb; the project only reads the editor
// from the host, which has none.)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.ADF.BaseClasses
{
    /// <summary>A command whose texts come from the m_ fields set by the subclass.</summary>
    public abstract class BaseCommand : ICommand
    {
        protected string m_caption;
        protected string m_category;
        protected string m_message;
        protected string m_toolTip;
        protected string m_name;

        public int Bitmap => 0;
        public string Caption => m_caption;
        public string Category => m_category;
        public bool Checked => false;
        public virtual bool Enabled => true;
        public int HelpContextID => 0;
        public string HelpFile => null;
        public string Message => m_message;
        public string Name => m_name;
        public string Tooltip => m_toolTip;

        public abstract void OnClick();

        public virtual void OnCreate(object hook)
        {
        }
    }
}

namespace ESRI.ArcGIS.ADF.CATIDs
{
    public static class MxCommands
    {
        public static void Register(string regKey) { }
        public static void Unregister(string regKey) { }
    }

    public static class MxCommandBars
    {
        public static void Register(string regKey) { }
        public static void Unregister(string regKey) { }
    }

    public static class MxExtension
    {
        public static void Register(string regKey) { }
        public static void Unregister(string regKey) { }
    }

    public static class MxDockableWindows
    {
        public static void Register(string regKey) { }
        public static void Unregister(string regKey) { }
    }

    public static class GxCommands
    {
        public static void Register(string regKey) { }
        public static void Unregister(string regKey) { }
    }
}

namespace ESRI.ArcGIS.Framework
{
    internal static class Identity
    {
        /// <summary>True when id (a UID or a string) names the object's class: by GUID, ProgID or full name.</summary>
        internal static bool Names(object id, object obj)
        {
            string value = ((id as UID)?.Value ?? id)?.ToString();
            var type = obj.GetType();
            var progId = type.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>().FirstOrDefault()?.Value ?? type.FullName;
            return string.Equals(value, progId, StringComparison.OrdinalIgnoreCase)
                   || (Guid.TryParse(value, out var guid) && guid == type.GUID);
        }

        internal static string Of(object id) => ((id as UID)?.Value ?? id)?.ToString();
    }

    /// <summary>An item on a command bar, named by its UID.</summary>
    public class CommandItemClass : ICommandItem
    {
        public CommandItemClass(UID id, esriCommandTypes type)
        {
            ID = id;
            Type = type;
        }

        internal CommandBarClass Parent { get; set; }
        public UID ID { get; }
        public esriCommandTypes Type { get; }

        /// <summary>The command behind the item, when the host created one.</summary>
        public ICommand Command { get; set; }

        public void Delete() => Parent?.Items.Remove(this);
        public void Refresh() { }
        public void Execute() => Command?.OnClick();
    }

    /// <summary>A toolbar or menu bar holding command items.</summary>
    public class CommandBarClass : CommandItemClass, ICommandBar
    {
        public CommandBarClass(UID id)
            : base(id, esriCommandTypes.esriCmdTypeToolbar)
        {
        }

        internal List<CommandItemClass> Items { get; } = new List<CommandItemClass>();

        public ICommandItem Find(object id, bool noRecurse) =>
            Items.FirstOrDefault(i => string.Equals(Identity.Of(i.ID), Identity.Of(id), StringComparison.OrdinalIgnoreCase));

        /// <summary>Adds an item for id at the given position (at the end for Type.Missing).</summary>
        public ICommandItem Add(object id, ref object index)
        {
            var item = new CommandItemClass(id as UID ?? new UIDClass { Value = id }, esriCommandTypes.esriCmdTypeMenu) { Parent = this };
            Items.Insert(index is int position ? position : Items.Count, item);
            return item;
        }
    }

    /// <summary>The document's command bars and the commands the host has created.</summary>
    public class CommandBarsClass : ICommandBars
    {
        public List<CommandItemClass> Items { get; } = new List<CommandItemClass>();

        public ICommandItem Find(object identifier, bool noRecurse, bool noCreate)
        {
            var items = noRecurse ? Items : Items.Concat(Items.OfType<CommandBarClass>().SelectMany(b => b.Items));
            return items.FirstOrDefault(i => string.Equals(Identity.Of(i.ID), Identity.Of(identifier), StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>A dockable window made from its definition; showing and docking it is the host's part.</summary>
    public class DockableWindowClass : IDockableWindow
    {
        public DockableWindowClass(IDockableWindowDef definition)
        {
            Definition = definition;
        }

        public IDockableWindowDef Definition { get; }
        public bool Visible { get; private set; }
        public esriDockFlags DockFlags { get; private set; }
        public object UserData => Definition.UserData;
        public void Show(bool show) => Visible = show;
        public void Dock(esriDockFlags dockFlags) => DockFlags = dockFlags;
    }
}

namespace ESRI.ArcGIS.ArcMapUI
{
    /// <summary>A map document: its focus map and command bars, with the document events the host raises.</summary>
    public class MxDocumentClass : IMxDocument, IDocument, IDocumentEvents_Event
    {
        public MxDocumentClass(IMap focusMap)
        {
            FocusMap = focusMap;
        }

        public event IDocumentEvents_Event.NewDocumentEventHandler NewDocument;
        public event IDocumentEvents_Event.OpenDocumentEventHandler OpenDocument;

        public IMap FocusMap { get; }
        public IActiveView ActiveView => (IActiveView)FocusMap;
        public ICommandBars CommandBars { get; } = new CommandBarsClass();

        public void OnNewDocument() => NewDocument?.Invoke();
        public void OnOpenDocument() => OpenDocument?.Invoke();
    }

    /// <summary>The application: its document, loaded extensions and dockable windows.</summary>
    public class MxApplicationClass : IApplication, IMxApplication, IDockableWindowManager
    {
        public MxApplicationClass(IDocument document)
        {
            Document = document;
            Running = this;
        }

        /// <summary>The application this process runs (the one made last), which AppRefClass stands for.</summary>
        internal static MxApplicationClass Running { get; private set; }

        public IDocument Document { get; }
        public List<IExtension> Extensions { get; } = new List<IExtension>();
        public List<IDockableWindow> DockableWindows { get; } = new List<IDockableWindow>();

        public IExtension FindExtensionByName(string extensionName) => Extensions.FirstOrDefault(e => e.Name == extensionName);

        public IExtension FindExtensionByCLSID(UID extensionCLSID) => Extensions.FirstOrDefault(e => Identity.Names(extensionCLSID, e));

        public IDockableWindow GetDockableWindow(UID dockWindowCLSID) =>
            DockableWindows.OfType<DockableWindowClass>().FirstOrDefault(w => Identity.Names(dockWindowCLSID, w.Definition));
    }
}

namespace ESRI.ArcGIS.Framework
{
    using ESRI.ArcGIS.ArcMapUI;

    /// <summary>AppRef: the running application, reached from code that was given no hook.</summary>
    public class AppRefClass : IApplication
    {
        private readonly IApplication application = MxApplicationClass.Running;

        public IDocument Document => application.Document;
        public IExtension FindExtensionByName(string extensionName) => application.FindExtensionByName(extensionName);
        public IExtension FindExtensionByCLSID(UID extensionCLSID) => application.FindExtensionByCLSID(extensionCLSID);
    }
}

namespace ESRI.ArcGIS.Catalog
{
    public class GxDatabaseClass : IGxDatabase
    {
        public GxDatabaseClass(IWorkspace workspace)
        {
            Workspace = workspace;
        }

        public IWorkspace Workspace { get; }
    }
}

namespace ESRI.ArcGIS.CatalogUI
{
    using ESRI.ArcGIS.Catalog;

    public class GxApplicationClass : IGxApplication
    {
        public IGxObject SelectedObject { get; set; }
    }
}
