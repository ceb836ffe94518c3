using Autodesk.Revit.UI;
using Zenvavan.TalvaVel.Tools.Area.ViewModel;
using GalaSoft.MvvmLight.Ioc;

namespace Zenvavan.TalvaVel.Tools
{
    public class RevitExternalEvent : IExternalEventHandler
    {
        public static ExternalEvent ExEvent { get; set; }

        public void Execute(UIApplication app) => SimpleIoc.Default.GetInstance<Vm_area>().Load(app.ActiveUIDocument.Document);

        public string GetName() => nameof(RevitExternalEvent);
    }
}
