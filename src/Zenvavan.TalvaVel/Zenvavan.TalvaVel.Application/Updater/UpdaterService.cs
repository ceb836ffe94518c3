using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Zenvavan.TalvaVel.Tools;
using Zenvavan.TalvaVel.Tools.Area.ViewModel;
using GalaSoft.MvvmLight.Ioc;
using System;

namespace Zenvavan.TalvaVel.Application
{
    public interface IUpdaterService
    {
        void RegisterUpdater(UIControlledApplication a);
        void UnregisterUpdater();
    }

    public class UpdaterService : IUpdaterService
    {
        private IUpdater areaUPD;

        public void RegisterUpdater(UIControlledApplication a)
        {
            areaUPD = new Updater(a.ActiveAddInId, ChangePriority.RoomsSpacesZones, data => SimpleIoc.Default.GetInstance<Vm_area>().Load(data.GetDocument()),
                "TalvaVel_area", new Guid("6F0A4B43-B47C-4975-8AAA-4E9C7D34F188"));
            UpdaterId updaterId = areaUPD.GetUpdaterId();
            if (!UpdaterRegistry.IsUpdaterRegistered(updaterId))
            {
                UpdaterRegistry.RegisterUpdater(areaUPD);
                ElementCategoryFilter categoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_Areas);
                UpdaterRegistry.AddTrigger(updaterId, categoryFilter, Element.GetChangeTypeAny());
                UpdaterRegistry.AddTrigger(updaterId, categoryFilter, Element.GetChangeTypeElementAddition());
                UpdaterRegistry.AddTrigger(updaterId, categoryFilter, Element.GetChangeTypeElementDeletion());
                UpdaterRegistry.SetIsUpdaterOptional(updaterId, true);
            }
            RevitExternalEvent.ExEvent.Raise();
        }

        public void UnregisterUpdater()
        {
            if (areaUPD != null && UpdaterRegistry.IsUpdaterRegistered(areaUPD.GetUpdaterId()))
            {
                UpdaterRegistry.UnregisterUpdater(areaUPD.GetUpdaterId());
            }
        }
    }
}
