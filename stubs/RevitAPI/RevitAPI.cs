// Stand-in for Revit's RevitAPI.dll (Revit can't run here): Revit's names and signatures, plain data.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter { ROOM_NUMBER = -1006900 }
    public enum BuiltInCategory { OST_Areas = -2003200 }
    public enum ChangePriority { RoomsSpacesZones, Views }

    public class ElementId
    {
        public ElementId(int id) { IntegerValue = id; }
        public int IntegerValue { get; }
        public override bool Equals(object obj) => obj is ElementId e && e.IntegerValue == IntegerValue;
        public override int GetHashCode() => IntegerValue;
        public static bool operator ==(ElementId a, ElementId b) => a?.IntegerValue == b?.IntegerValue;
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }

    public class Parameter { private string value; public Parameter(string value = null) { this.value = value; } public string AsString() => value; public bool Set(string value) { this.value = value; return true; } }

    public class Element
    {
        public ElementId Id { get; internal set; }
        public string Name { get; set; }
        public Dictionary<object, Parameter> Parameters { get; } = new Dictionary<object, Parameter>(); // stand-in only: by Guid or BuiltInParameter
        public Parameter get_Parameter(Guid guid) => Parameters.TryGetValue(guid, out Parameter p) ? p : null;
        public Parameter get_Parameter(BuiltInParameter parameterId) => Parameters.TryGetValue(parameterId, out Parameter p) ? p : null;
        public static ChangeType GetChangeTypeAny() => new ChangeType { Text = "Any" };
        public static ChangeType GetChangeTypeElementAddition() => new ChangeType { Text = "Addition" };
        public static ChangeType GetChangeTypeElementDeletion() => new ChangeType { Text = "Deletion" };
        public static ChangeType GetChangeTypeParameter(ElementId id) => new ChangeType { Text = "Parameter " + id.IntegerValue };
    }

    public class ChangeType { internal string Text; }
    public class View : Element { public Document Document { get; } }
    public class ViewSchedule : View { }
    public class Level : Element { }
    public class ProjectInfo : Element { }
    public class SharedParameterElement : Element { public Guid GuidValue { get; set; } }
    public class BasePoint : Element { public bool IsShared { get; set; } public XYZ Position { get; set; } }
    public class SpatialElement : Element { public double Area { get; set; } public Level Level { get; set; } }
    public class Area : SpatialElement { }
    public class XYZ { public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; } public double X { get; } public double Y { get; } public double Z { get; } }
    public class ElementSet { }
    public abstract class Definition { }
    public class InternalDefinition : Definition { public ElementId Id { get; set; } }
    public abstract class Binding { }
    public abstract class ElementFilter { internal string Text; }
    public class ElementCategoryFilter : ElementFilter { public ElementCategoryFilter(BuiltInCategory category) { Text = category.ToString(); } }
    public class AddInId { public AddInId(Guid val) { } }
    public class UpdaterId { private readonly Guid guid; public UpdaterId(AddInId addInId, Guid guid) { this.guid = guid; } public Guid GetGUID() => guid; }
    public interface IUpdater { void Execute(UpdaterData data); string GetAdditionalInformation(); ChangePriority GetChangePriority(); UpdaterId GetUpdaterId(); string GetUpdaterName(); }
    public class Transaction : IDisposable { public Transaction(Document document, string name) { } public void Start() { } public void Commit() { } public void Dispose() { } }

    public class BindingMap : List<Definition>
    {
        public bool Insert(Definition key, Binding item) { Add(key); return true; }
        public DefinitionBindingMapIterator ForwardIterator() => new DefinitionBindingMapIterator { keys = GetEnumerator() };
    }

    public class DefinitionBindingMapIterator { internal IEnumerator<Definition> keys; public Definition Key => keys.Current; public bool MoveNext() => keys.MoveNext(); public void Reset() => keys.Reset(); }

    public class Document
    {
        internal readonly Dictionary<ElementId, Element> elements = new Dictionary<ElementId, Element>();
        public View ActiveView { get; set; }
        public bool IsFamilyDocument { get; set; }
        public ProjectInfo ProjectInformation { get; set; }
        public BindingMap ParameterBindings { get; } = new BindingMap();
        public Element GetElement(ElementId id) => elements.TryGetValue(id, out Element e) ? e : null;

        // Stand-in only: adds an element as Revit's creation methods do.
        public T Add<T>(T element) where T : Element
        {
            element.Id = new ElementId(elements.Count + 1);
            elements[element.Id] = element;
            return element;
        }
    }

    public class FilteredElementCollector : List<Element>
    {
        public FilteredElementCollector(Document document) : base(document.elements.Values) { }
        public FilteredElementCollector OfClass(Type type) { RemoveAll(e => !type.IsInstanceOfType(e)); return this; }
    }

    public class UpdaterData
    {
        private readonly Document document;
        private readonly ICollection<ElementId> ids;
        public UpdaterData(Document document, ICollection<ElementId> ids) { this.document = document; this.ids = ids; }
        public Document GetDocument() => document;
        public ICollection<ElementId> GetModifiedElementIds() => ids;
    }

    public static class UpdaterRegistry
    {
        // Stand-in only: the updaters and their triggers ("filter change").
        public static Dictionary<Guid, IUpdater> Updaters { get; } = new Dictionary<Guid, IUpdater>();
        public static List<(Guid Updater, string Trigger)> Triggers { get; } = new List<(Guid, string)>();
        public static void RegisterUpdater(IUpdater updater) => Updaters.Add(updater.GetUpdaterId().GetGUID(), updater);
        public static bool IsUpdaterRegistered(UpdaterId id) => Updaters.ContainsKey(id.GetGUID());
        public static void AddTrigger(UpdaterId id, ElementFilter filter, ChangeType change) => Triggers.Add((id.GetGUID(), filter.Text + " " + change.Text));
        public static void SetIsUpdaterOptional(UpdaterId id, bool isOptional) { }

        public static void UnregisterUpdater(UpdaterId id)
        {
            Updaters.Remove(id.GetGUID());
            Triggers.RemoveAll(t => t.Updater == id.GetGUID());
        }
    }
}

namespace Autodesk.Revit.DB.Events
{
    public enum RevitAPIEventStatus { Failed = -1, Succeeded, Cancelled }
    public class RevitAPIPostEventArgs : EventArgs { public RevitAPIEventStatus Status { get; } }
    public class DocumentCreatedEventArgs : RevitAPIPostEventArgs { }
}

namespace Autodesk.Revit.ApplicationServices
{
    public class ControlledApplication { public event EventHandler<DB.Events.DocumentCreatedEventArgs> DocumentCreated; }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual }
    public class TransactionAttribute : Attribute { public TransactionAttribute(TransactionMode mode) { } }
}
