using Autodesk.Revit.DB;
using Zenvavan.TalvaVel.Tools.Model;
using System.Windows;

namespace Zenvavan.TalvaVel.Tools.UI.View
{
    public partial class WindowCodeList : Window
    {
        public WindowCodeList(Document doc, DataArea dataArea)
        {
            InitializeComponent();
            categories.ItemsSource = Category.GetCategories(dataArea.ProjectType);
        }

        public Category SelCategory { get; private set; }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            SelCategory = categories.SelectedItem as Category;
            DialogResult = true;
        }
    }
}
