using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Zenvavan.TalvaVel.Tools.Area.Model
{
    public enum ItemType { Room, Space }

    public class AreaItem : ObservableObject
    {
        private string name;

        public int ElementId { get; set; }
        public string Name { get => name; set => SetProperty(ref name, value); }
        public double Area { get; set; }
    }

    public class LevelItem
    {
        public string Name { get; set; }
        public List<AreaItem> Areas { get; set; }
        public double Area => Areas.Sum(e => e.Area);
    }

    public class AreaGroup
    {
        public ItemType ItemType { get; set; }
        public List<LevelItem> Items { get; set; }
    }

    public class AreaCategory
    {
        public string Name { get; set; }
        public ObservableCollection<AreaGroup> AreaGroups { get; } = new ObservableCollection<AreaGroup>();
    }
}
