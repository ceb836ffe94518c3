// Stand-in for Revit's RevitAPIUI.dll (Revit can't run here): Revit's names and signatures, plain data;
// what only WPF-bound callers use only compiles.
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded, Cancelled }
    public enum PostableCommand { Area, AreaBoundary, AreaTag }
    public interface IExternalApplication { Result OnStartup(UIControlledApplication application); Result OnShutdown(UIControlledApplication application); }
    public interface IExternalCommand { Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements); }
    public interface IExternalEventHandler { void Execute(UIApplication app); string GetName(); }
    public interface IDockablePaneProvider { void SetupDockablePane(DockablePaneProviderData data); }
    public class ExternalCommandData { public UIApplication Application { get; set; } }
    public class UIDocument { public Document Document { get; set; } public Selection.Selection Selection { get; } = new Selection.Selection(); }

    public class UIApplication
    {
        public UIApplication(Document document) { ActiveUIDocument = new UIDocument { Document = document }; }
        public UIDocument ActiveUIDocument { get; }
        public RevitCommandId PostedCommand { get; private set; } // stand-in only
        /// <summary>
        /// Only records the id, whereas Revit runs a posted command after the current API call
        /// returns.
        /// </summary>
        public void PostCommand(RevitCommandId commandId) => PostedCommand = commandId;
        public DockablePane GetDockablePane(DockablePaneId id) => new DockablePane();
    }

    public class RevitCommandId { public string Name { get; private set; } public static RevitCommandId LookupPostableCommandId(PostableCommand command) => new RevitCommandId { Name = command.ToString() }; }

    public class ExternalEvent
    {
        private IExternalEventHandler handler;
        public static UIApplication Application { get; set; } // stand-in only: the application Revit hands on
        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent { handler = handler };
        /// <summary>
        /// Runs the handler at once on the calling thread, whereas in Revit Raise only queues the
        /// request and Revit calls the handler later.
        /// </summary>
        public void Raise() => handler.Execute(Application);
    }

    public static class TaskDialog { public static string LastShown { get; private set; } public static void Show(string title, string mainInstruction) => LastShown = mainInstruction; }

    public class UIControlledApplication
    {
        public AddInId ActiveAddInId { get; set; }
        public ControlledApplication ControlledApplication { get; }
        public event EventHandler<Events.DockableFrameVisibilityChangedEventArgs> DockableFrameVisibilityChanged;
        public event EventHandler<Events.ViewActivatedEventArgs> ViewActivated;
        public void RegisterDockablePane(DockablePaneId id, string title, IDockablePaneProvider provider) { }
        public DockablePane GetDockablePane(DockablePaneId id) => new DockablePane();
        public void CreateRibbonTab(string tabName) { }
        public RibbonPanel CreateRibbonPanel(string tabName, string panelName) => new RibbonPanel();
        public List<RibbonPanel> GetRibbonPanels(string tabName) => new List<RibbonPanel>();
    }

    public class DockablePaneId { public DockablePaneId(Guid value) { } }
    public class DockablePaneProviderData { public FrameworkElement FrameworkElement { get; set; } }
    public class DockablePane { public static bool PaneIsRegistered(DockablePaneId id) => false; public bool IsShown() => false; public void Show() { } public void Hide() { } }
    public class RibbonItem { }
    public class RibbonItemData { public string ToolTip { get; set; } public ImageSource Image { get; set; } public ImageSource LargeImage { get; set; } }
    public class PushButtonData : RibbonItemData { public PushButtonData(string name, string text, string assemblyName, string className) { } }

    public class RibbonPanel
    {
        public string Name { get; set; }
        public RibbonItem AddItem(RibbonItemData itemData) => new RibbonItem();
        public void AddSeparator() { }
        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3) => new List<RibbonItem>();
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class DockableFrameVisibilityChangedEventArgs : EventArgs { public DockablePaneId PaneId { get; } public bool DockableFrameShown { get; } }
    public class ViewActivatedEventArgs : DB.Events.RevitAPIPostEventArgs { public Document Document { get; } public View PreviousActiveView { get; } }
}

namespace Autodesk.Revit.UI.Selection
{
    public class Selection { public ICollection<ElementId> GetElementIds() => new List<ElementId>(); }
}
