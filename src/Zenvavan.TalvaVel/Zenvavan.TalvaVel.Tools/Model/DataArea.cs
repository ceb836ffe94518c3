using Zenvavan.TalvaVel.Tools.Model;
using System.Collections.Generic;
using System.Linq;

namespace Zenvavan.TalvaVel.Tools.Model
{
    public enum ProjectType { Error_0, Residential }

    public class DataArea
    {
        public ProjectType ProjectType { get; set; }
    }
}

namespace Zenvavan.TalvaVel
{
    public class Category
    {
        private static readonly Dictionary<ProjectType, string[]> names = new Dictionary<ProjectType, string[]>
        {
            [ProjectType.Residential] = new[] { "Living area", "Auxiliary area", "Common area" },
        };

        public string Code { get; private set; }
        public string Name { get; private set; }

        public static List<Category> GetCategories(ProjectType projectType) => names.TryGetValue(projectType, out string[] list)
            ? list.Select((name, i) => new Category { Code = (i + 1).ToString(), Name = name }).ToList()
            : new List<Category>();
    }
}
