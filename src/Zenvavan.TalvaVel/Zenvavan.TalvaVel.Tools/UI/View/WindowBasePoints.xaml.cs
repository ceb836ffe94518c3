using Autodesk.Revit.DB;
using System.Linq;
using System.Windows;

namespace Zenvavan.TalvaVel.Tools.UI.View
{
    public partial class WindowBasePoints : Window
    {
        private const double MetersPerFoot = 0.3048;

        public WindowBasePoints(Document doc)
        {
            InitializeComponent();
            points.ItemsSource = new FilteredElementCollector(doc).OfClass(typeof(BasePoint)).Cast<BasePoint>()
                .Select(e => $"{(e.IsShared ? "Survey Point" : "Project Base Point")}: {e.Position.X * MetersPerFoot:0.000}, {e.Position.Y * MetersPerFoot:0.000}, {e.Position.Z * MetersPerFoot:0.000} m")
                .ToList();
        }
    }
}
