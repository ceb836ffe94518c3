using Autodesk.Revit.DB;
using Zenvavan.Service;
using Zenvavan.TalvaVel.Tools.Area.Model;
using Zenvavan.TalvaVel.Tools.Model.Parameter;
using System.Collections.ObjectModel;
using System.Linq;

namespace Zenvavan.TalvaVel.Tools.Area.ViewModel
{
    public class Vm_area
    {
        public ObservableCollection<AreaCategory> AreaCategories { get; } = new ObservableCollection<AreaCategory> { new AreaCategory { Name = "Areas" } };

        public void Load(Document doc)
        {
            Clear();
            var levels = new FilteredElementCollector(doc).OfClass(typeof(SpatialElement)).OfType<Autodesk.Revit.DB.Area>().GroupBy(e => e.Level?.Name);
            AreaCategories[0].AreaGroups.Add(new AreaGroup { ItemType = ItemType.Room, Items = levels.Select(g => new LevelItem { Name = g.Key, Areas = g.Select(ToAreaItem).ToList() }).ToList() });
        }

        public void Clear() => AreaCategories[0].AreaGroups.Clear();

        private static AreaItem ToAreaItem(Autodesk.Revit.DB.Area area) => new AreaItem
        {
            ElementId = area.Id.IntegerValue,
            Name = $"{area.get_Parameter(BuiltInParameter.ROOM_NUMBER)?.AsString()} {area.GetParameter2(ListOfParameters.Get.RoomCategoryRenewed.Guid)?.AsString()}",
            Area = area.Area * 0.09290304 // square feet to square metres
        };
    }
}
