using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Zenvavan.Operation;
using Zenvavan.TalvaVel.Application;
using Zenvavan.TalvaVel.Application.Cmd;
using Zenvavan.TalvaVel.Tools;
using Zenvavan.TalvaVel.Tools.Area.ViewModel;
using Zenvavan.TalvaVel.Tools.Cmd;
using Zenvavan.TalvaVel.Tools.Model;
using Zenvavan.TalvaVel.Tools.Model.Parameter;
using GalaSoft.MvvmLight.Ioc;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Zenvavan.TalvaVel.Tests
{
    public class TalvaVelTests
    {
        private static readonly ListOfParameters parameters = ListOfParameters.Get;
        private readonly Document doc = new Document();
        private readonly UIControlledApplication app = new UIControlledApplication { ActiveAddInId = new AddInId(Guid.NewGuid()) };
        private readonly UIApplication uiapp;
        private readonly List<Area> areas = new List<Area>();
        private readonly Vm_area vm_area;
        private string message;

        public TalvaVelTests()
        {
            // The registry is static and xUnit builds a new instance for each test, so entries
            // from an earlier test would otherwise be counted here.
            UpdaterRegistry.Updaters.Clear();
            UpdaterRegistry.Triggers.Clear();
            SimpleIoc.Default.Register<Vm_area>();
            vm_area = SimpleIoc.Default.GetInstance<Vm_area>();
            // The view model comes from the IoC container and outlives this instance, so its areas
            // are emptied before each test.
            vm_area.Clear();
            // Set before the event is created because Raise hands this application to the handler.
            ExternalEvent.Application = uiapp = new UIApplication(doc);
            RevitExternalEvent.ExEvent = ExternalEvent.Create(new RevitExternalEvent());
            doc.ProjectInformation = doc.Add(new ProjectInfo());
            Level level = doc.Add(new Level { Name = "L1" });
            // The resulting order is areas[0] = 101 on L1, areas[1] = 201 on L2 and areas[2] = 102
            // on L1.
            AddArea(level, "101", 100);
            AddArea(doc.Add(new Level { Name = "L2" }), "201", 80);
            AddArea(level, "102", 50);
        }

        private void AddArea(Level level, string number, double squareFeet)
        {
            Area area = doc.Add(new Area { Level = level, Area = squareFeet });
            area.Parameters[BuiltInParameter.ROOM_NUMBER] = new Parameter(number);
            area.Parameters[parameters.RoomCodeRenewed.Guid] = new Parameter();
            area.Parameters[parameters.RoomCategoryRenewed.Guid] = new Parameter("Hall");
            areas.Add(area);
        }

        private ElementId Bind(SharedParameter parameter)
        {
            ElementId id = doc.Add(new SharedParameterElement { GuidValue = parameter.Guid }).Id;
            doc.ParameterBindings.Insert(new InternalDefinition { Id = id }, null);
            return id;
        }

        [Fact]
        public void Panel_is_loaded_by_the_area_updater_while_registered_and_cleared()
        {
            UpdaterService service = new UpdaterService();
            service.RegisterUpdater(app);
            // A second registration must not add a second updater.
            service.RegisterUpdater(app);
            var updater = UpdaterRegistry.Updaters.Single();
            Assert.Equal(new[] { "OST_Areas Any", "OST_Areas Addition", "OST_Areas Deletion" }, UpdaterRegistry.Triggers.Select(e => e.Trigger));
            var levels = vm_area.AreaCategories.Single().AreaGroups.Single().Items;
            Assert.Equal(new[] { "L1", "L2" }, levels.Select(e => e.Name));
            Assert.Equal(new[] { "101 Hall", "102 Hall" }, levels[0].Areas.Select(e => e.Name));
            // Areas are given in square feet, so L1 holds (100 + 50) × 0.09290304 = 13.935456
            // square metres.
            Assert.Equal(150 * 0.09290304, levels[0].Area, 6);

            // Area 202 becomes areas[3], and Items[1] is L2, which now holds 201 and 202.
            AddArea(areas[1].Level, "202", 20);
            updater.Value.Execute(new UpdaterData(doc, new[] { areas[3].Id }));
            Assert.Equal(2, vm_area.AreaCategories[0].AreaGroups.Single().Items[1].Areas.Count);

            service.UnregisterUpdater();
            Assert.Empty(UpdaterRegistry.Updaters);
            Assert.Empty(UpdaterRegistry.Triggers);
            vm_area.Clear();
            // After clearing, the single category stays but has no groups.
            Assert.Empty(vm_area.AreaCategories.Single().AreaGroups);
        }

        [Fact]
        public void CodeUpdaterService_registers_only_where_RoomCodeRenewed_is_bound()
        {
            // Binding only RoomCode must not register the updater.
            Bind(parameters.RoomCode);
            new CodeUpdaterService(doc).RegisterUpdater(app);
            Assert.Empty(UpdaterRegistry.Updaters);

            int parameterId = Bind(parameters.RoomCodeRenewed).IntegerValue;
            IUpdaterService service = new CodeUpdaterService(doc);
            service.RegisterUpdater(app);
            Assert.Single(UpdaterRegistry.Updaters);
            // The trigger names the id of the bound RoomCodeRenewed parameter element.
            Assert.Equal("OST_Areas Parameter " + parameterId, UpdaterRegistry.Triggers.Single().Trigger);

            service.UnregisterUpdater();
            Assert.Empty(UpdaterRegistry.Updaters);
        }

        [Theory]
        [InlineData("Residential", ProjectType.Residential, "1 Living area, 2 Auxiliary area, 3 Common area")]
        [InlineData(null, ProjectType.Error_0, "")]
        [InlineData("Hotel", ProjectType.Error_0, "")]
        public void GetDataArea_reads_the_project_type_that_GetCategories_lists_for(string value, ProjectType expected, string categories)
        {
            // A null value leaves the parameter unset, and an unset or unknown type both map to
            // Error_0 with no categories.
            if (value != null)
                doc.ProjectInformation.Parameters[parameters.ProjectType.Guid] = new Parameter(value);
            new Operator().RunOperation(new GetDataArea(doc), out DataArea dataArea);
            Assert.Equal(expected, dataArea.ProjectType);
            Assert.Equal(categories, string.Join(", ", Category.GetCategories(dataArea.ProjectType).Select(e => e.Code + " " + e.Name)));
        }

        [Fact]
        public void Commands_import_from_AutoArea_and_post_Revit_area_tools()
        {
            // Only area 201 has a RoomCode, so only it is imported, which gives the count of 1.
            areas[1].Parameters[parameters.RoomCode.Guid] = new Parameter("3");
            areas[1].Parameters[parameters.RoomCategory.Guid] = new Parameter("Common area");
            ExternalCommandData data = new ExternalCommandData { Application = uiapp };
            new ImportConcurrent().Execute(data, ref message, null);
            var renewed = areas.Select(e => e.get_Parameter(parameters.RoomCodeRenewed.Guid).AsString() + " " + e.get_Parameter(parameters.RoomCategoryRenewed.Guid).AsString());
            Assert.Equal(new[] { " Hall", "3 Common area", " Hall" }, renewed);
            Assert.Equal("Areas imported: 1.", TaskDialog.LastShown);

            new AddAreaTag().Execute(data, ref message, null);
            Assert.Equal(nameof(PostableCommand.AreaTag), uiapp.PostedCommand.Name);
        }
    }
}
