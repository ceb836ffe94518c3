/*
 * Keeps a category parameter on area elements in step with a shared code parameter through a Revit
 * dynamic model updater. RegisterUpdater must run first: it looks for the code parameter among the
 * shared parameters bound in the constructor's document, wraps UpdateCategory in an Updater and
 * triggers it on changes to that parameter for elements in the areas category. When the trigger
 * fires, UpdateCategory finds the category whose code matches the first modified element. If none
 * matches and a schedule view is active, it lets the user pick one in a dialog, writes the
 * category name, and renames the matching entry in the shared area view model. The updater is kept
 * in a static field so UnregisterUpdater can remove it later.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Zenvavan.Operation;
using Zenvavan.TalvaVel.Tools.Area.Model;
using Zenvavan.TalvaVel.Tools.Area.ViewModel;
using Zenvavan.TalvaVel.Tools.Cmd;
using Zenvavan.TalvaVel.Tools.Model;
using Zenvavan.TalvaVel.Tools.Model.Parameter;
using Zenvavan.TalvaVel.Tools.UI.View;
using Zenvavan.Service;
using GalaSoft.MvvmLight.Ioc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenvavan.TalvaVel.Application
{
    public class CodeUpdaterService : IUpdaterService
    {
        #region Field
        /// <summary>
        /// Shared across all instances: each successful RegisterUpdater call replaces it, and
        /// UnregisterUpdater acts on whichever updater was stored last.
        /// </summary>
        private static IUpdater updater;
        /// <summary>
        /// Used only at registration to find the shared parameter; UpdateCategory works on the
        /// document supplied by UpdaterData instead.
        /// </summary>
        private readonly Document doc;
        #endregion

        /// <summary>
        /// Runs inside Revit's updater pass through Updater.Execute. A single modified element is
        /// handled on its own, while for several elements the first one's code decides the category
        /// that is written to all of them.
        /// </summary>
        private void UpdateCategory(UpdaterData data)
        {
            IOperator op = new Operator();
            var ids = data.GetModifiedElementIds();
            if (ids != null && ids.Count > 0)
            {
                Document doc = data.GetDocument();
                // The project type read here chooses the category list below; nothing is changed
                // when it is the error value.
                op.RunOperation(new GetDataArea(doc), out DataArea dataArea);
                if (dataArea.ProjectType != ProjectType.Error_0)
                {
                    List<Category> userCategory = Category.GetCategories(dataArea.ProjectType);
                    Vm_area vm_area = SimpleIoc.Default?.GetInstance<Vm_area>();
                    // Flattens the areas of the room and space groups in the first area category;
                    // the query is lazy, so it reads the view model's items only when the loops
                    // below run.
                    IEnumerable<AreaItem> areaItems = vm_area.AreaCategories.FirstOrDefault().AreaGroups
                        .Where(e => e.ItemType == ItemType.Room || e.ItemType == ItemType.Space).SelectMany(e => e.Items).SelectMany(e => e.Areas);

                    if (ids != null && ids.Count == 1)
                    {
                        ElementId id = ids.First();
                        if (doc.GetElement(id) is Element element)
                        {
                            // Elements without the code parameter, or without the category
                            // parameter below, are left untouched.
                            Parameter code = element.GetParameter2(ListOfParameters.Get.RoomCodeRenewed.Guid);
                            if (code != null)
                            {
                                Parameter category = element.GetParameter2(ListOfParameters.Get.RoomCategoryRenewed.Guid);
                                if (category != null)
                                {
                                    //Если критерий необходимо определить
                                    Category cat = userCategory.FirstOrDefault(e => e.Code == code.AsString());
                                    // Starts empty so that when no category is resolved the
                                    // category parameter is cleared rather than left stale.
                                    string value = string.Empty;
                                    if (cat != null && !string.IsNullOrEmpty(cat.Code))
                                    {
                                        value = cat.Name;
                                        category.Set(value);
                                    }
                                    else // В остольных случаях показать пользователем окно со списком категорий для выбора
                                    {
                                        // The selection dialog opens only while a schedule is the
                                        // active view; otherwise value stays empty.
                                        if (doc.ActiveView is ViewSchedule)
                                        {
                                            WindowCodeList wCodeList = new WindowCodeList(doc, dataArea);
                                            if (wCodeList.ShowDialog() == true && wCodeList.SelCategory != null)
                                            {
                                                code.Set(wCodeList.SelCategory.Code);
                                                category.Set(wCodeList.SelCategory.Name);
                                                value = wCodeList.SelCategory.Name;
                                            }
                                        }
                                        // After a dialog choice this repeats the name already set;
                                        // after a cancel, a closed dialog or a non-schedule view
                                        // it writes the empty string.
                                        category.Set(value);
                                    }
                                    if (vm_area != null)
                                    {
                                        foreach (AreaItem ai in areaItems)
                                        {
                                            // Area items are matched to the element by its integer
                                            // id.
                                            if (ai.ElementId == id.IntegerValue)
                                            {
                                                string name = element.get_Parameter(BuiltInParameter.ROOM_NUMBER)?.AsString();
                                                // Example: room number "101" and category "Office"
                                                // give "101 Office"; with no category the name
                                                // becomes "101 " with a trailing space.
                                                ai.Name = $"{name} {value}";
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (ids != null && ids.Count > 1)
                    {
                        // Only the first modified element's code is read, and its outcome is
                        // applied to every id in the set.
                        ElementId firstId = ids.First();
                        if (doc.GetElement(firstId) is Element e1)
                        {
                            Parameter p_code = e1.GetParameter2(ListOfParameters.Get.RoomCodeRenewed.Guid);
                            if (p_code != null)
                            {
                                Parameter p_category = e1.GetParameter2(ListOfParameters.Get.RoomCategoryRenewed.Guid);
                                if (p_category != null)
                                {
                                    //Если критерий необходимо определить
                                    Category cat = userCategory.FirstOrDefault(e => e.Code == p_code.AsString());
                                    // Filled only in the dialog branch; the other branches leave
                                    // each element's code parameter unchanged.
                                    string code = string.Empty;
                                    string value = string.Empty;
                                    if (cat != null && !string.IsNullOrEmpty(cat.Code))
                                    {
                                        value = cat.Name;
                                        foreach (ElementId id in ids)
                                        {
                                            Parameter pcat = null;
                                            // The first element reuses the parameter found above,
                                            // and other elements are looked up; an element that is
                                            // missing or lacks the parameter gets a null here and
                                            // is skipped by the null-conditional Set.
                                            if (e1.Id != id && doc.GetElement(id) is Element e2)
                                            {
                                                pcat = e2.GetParameter2(ListOfParameters.Get.RoomCategoryRenewed.Guid);
                                            }
                                            else
                                            {
                                                pcat = p_category;
                                            }
                                            pcat?.Set(value);
                                        }
                                    }
                                    else if (doc.ActiveView is ViewSchedule) //В остольных случаях показать пользователем окно со списком категорий для выбора
                                    {
                                        // One choice in the dialog sets both code and category on
                                        // every modified element.
                                        WindowCodeList wCodeList = new WindowCodeList(doc, dataArea);
                                        if (wCodeList.ShowDialog() == true && wCodeList.SelCategory != null)
                                        {
                                            code = wCodeList.SelCategory.Code;
                                            value = wCodeList.SelCategory.Name;
                                            foreach (ElementId id in ids)
                                            {
                                                Parameter pcat = null;
                                                Parameter pcode = null;
                                                if (e1.Id != id && doc.GetElement(id) is Element e2)
                                                {
                                                    pcat = e2.GetParameter2(ListOfParameters.Get.RoomCategoryRenewed.Guid);
                                                    pcode = e2.GetParameter2(ListOfParameters.Get.RoomCodeRenewed.Guid);
                                                }
                                                else
                                                {
                                                    pcat = p_category;
                                                    pcode = p_code;
                                                }
                                                pcode?.Set(code);
                                                pcat?.Set(value);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // No match and no schedule view: the category parameter is
                                        // cleared on every modified element, because value is
                                        // still empty.
                                        foreach (ElementId id in ids)
                                        {
                                            Parameter pcat = null;
                                            if (e1.Id != id && doc.GetElement(id) is Element e2)
                                            {
                                                pcat = e2.GetParameter2(ListOfParameters.Get.RoomCategoryRenewed.Guid);
                                            }
                                            else
                                            {
                                                pcat = p_category;
                                            }
                                            pcat?.Set(value);
                                        }
                                    }
                                    if (vm_area != null)
                                    {
                                        foreach (AreaItem ai in areaItems)
                                        {
                                            // Only the first element's area item is renamed; items
                                            // for the other modified elements keep their previous
                                            // names.
                                            if (ai.ElementId == firstId.IntegerValue)
                                            {
                                                string name = e1.get_Parameter(BuiltInParameter.ROOM_NUMBER)?.AsString();
                                                ai.Name = $"{name} {value}";
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the document that RegisterUpdater searches for the shared code parameter.
        /// </summary>
        public CodeUpdaterService(Document doc)
        {
            this.doc = doc;
        }

        /// <summary>
        /// When the code parameter is not bound in the document, nothing is registered and the
        /// static updater keeps whatever value it had.
        /// </summary>
        public void RegisterUpdater(UIControlledApplication a)
        {
            SharedParameterElement parameter = GetSharedParameters(doc)?.FirstOrDefault(
                e => e.GuidValue == ListOfParameters.Get.RoomCodeRenewed.Guid);
            if (parameter != null)
            {
                // The fixed GUID, together with the add-in id, gives the updater the same
                // UpdaterId on every registration, which UnregisterUpdater relies on to find it.
                updater = new Updater(a.ActiveAddInId, ChangePriority.Views, UpdateCategory,
                    "TalvaVel_code", new Guid("0E31DCE7-F1D1-4F8C-8C6B-F62D609BCC3D"));
                UpdaterRegistry.RegisterUpdater(updater);
                UpdaterId updaterId = updater.GetUpdaterId();
                ElementCategoryFilter categoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_Areas);
                // Fires only when that parameter changes on elements in the areas category, so
                // other edits never reach UpdateCategory.
                UpdaterRegistry.AddTrigger(updaterId, categoryFilter, Element.GetChangeTypeParameter(parameter.Id));
                // Marks the updater optional, so Revit does not warn about it when a document is
                // opened where it is not registered.
                UpdaterRegistry.SetIsUpdaterOptional(updaterId, true);
            }
        }

        public void UnregisterUpdater()
        {
            // Guards against a registration that never happened or was already removed.
            if (updater != null && UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
            }
        }

        #region Method
        /// <summary>
        /// Walks every parameter binding in the document and keeps only the definitions whose
        /// element is a SharedParameterElement; a null document gives an empty list.
        /// </summary>
        public IEnumerable<SharedParameterElement> GetSharedParameters(Document doc)
        {
            List<SharedParameterElement> elements = new List<SharedParameterElement>();
            if (doc != null)
            {
                DefinitionBindingMapIterator iter = doc.ParameterBindings.ForwardIterator();
                iter.Reset();
                while (iter.MoveNext())
                {
                    // Keys of a document's binding map are internal definitions, whose Id points
                    // at the parameter element.
                    InternalDefinition definition = (InternalDefinition)iter.Key;
                    if (doc.GetElement(definition.Id) is SharedParameterElement e)
                    {
                        elements.Add(e);
                    }
                }
            }
            return elements;
        }
        #endregion
    }

    /// <summary>
    /// Thin IUpdater adapter that reports the values passed to its constructor and forwards Execute
    /// to the supplied delegate.
    /// </summary>
    class Updater : IUpdater
    {
        private readonly AddInId appId;
        private readonly ChangePriority priority;
        private readonly string name;
        private readonly Action<UpdaterData> action;
        private UpdaterId updaterId;

        protected internal Updater(AddInId id, ChangePriority priority, Action<UpdaterData> action, string name, Guid guid)
        {
            this.appId = id;
            this.priority = priority;
            this.name = name;
            this.action = action;
            // Built once from the add-in id and the GUID, so GetUpdaterId returns the same id for
            // the updater's whole lifetime.
            updaterId = new UpdaterId(appId, guid);
        }

        public void Execute(UpdaterData data)
        {
            // The delegate runs directly within Revit's updater call, so any exception it throws
            // reaches Revit.
            action(data);
        }

        public string GetAdditionalInformation()
        {
            return string.Empty;
        }

        public ChangePriority GetChangePriority()
        {
            return priority;
        }

        public UpdaterId GetUpdaterId()
        {
            return updaterId;
        }

        public string GetUpdaterName()
        {
            return name;
        }
    }
}
