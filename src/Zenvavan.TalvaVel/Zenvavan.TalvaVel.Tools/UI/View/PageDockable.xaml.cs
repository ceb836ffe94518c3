using Autodesk.Revit.UI;
using Zenvavan.TalvaVel.Tools.Area.ViewModel;
using GalaSoft.MvvmLight.Ioc;
using System;
using System.Windows.Controls;

namespace Zenvavan.TalvaVel.Tools.UI.View
{
    public partial class PageDockable : Page, IDockablePaneProvider
    {
        public static readonly DockablePaneId PaneId = new DockablePaneId(new Guid("A76D6E75-6EA3-4E0D-8D69-BC189C37A1BF"));
        public const string PaneName = "Auto Area Calculation";

        public PageDockable()
        {
            InitializeComponent();
            SimpleIoc.Default.Register<Vm_area>();
            DataContext = SimpleIoc.Default.GetInstance<Vm_area>();
        }

        public void SetupDockablePane(DockablePaneProviderData data) => data.FrameworkElement = this;

        public static void Unregister() => SimpleIoc.Default.GetInstance<Vm_area>().Clear();
    }
}
