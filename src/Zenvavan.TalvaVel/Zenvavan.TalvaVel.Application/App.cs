/*
 * Sets up a Revit add-in: at startup it registers a dockable pane, creates an external event,
 * hooks application events, answers check requests sent through the MVVM Light messenger, and
 * builds the ribbon. Two updater services share the work. The static `updater` is registered only
 * while the pane is visible, through the deferred `registerUpdater` action captured at startup.
 * `codeUpdater` is rebuilt for each non-family document whose view becomes active. Switching or
 * creating documents hides the pane, which in turn unregisters `updater`. OnShutdown undoes the
 * registrations in reverse.
 */
using Autodesk.Revit.UI;
using Zenvavan.RevitRibbonUtility;
using Zenvavan.TalvaVel.Application.Cmd;
using Zenvavan.TalvaVel.Application.Resources.Localization;
using Zenvavan.TalvaVel.Tools;
using Zenvavan.TalvaVel.Tools.UI.View;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Reflection;
using System.Windows;

namespace Zenvavan.TalvaVel.Application
{
    public class App : IExternalApplication
    {
        /// <summary>
        /// Created lazily by the first Action&lt;int&gt; message and reused for every later one.
        /// </summary>
        private IChecker IChecker;

        /// <summary>
        /// Shared by all instances; registered when the pane is shown and unregistered when it is
        /// hidden or Revit shuts down.
        /// </summary>
        internal static IUpdaterService updater = new UpdaterService();


        /// <summary>
        /// Bound to a single project document; replaced whenever a view of a non-family document is
        /// activated.
        /// </summary>
        private static IUpdaterService codeUpdater;
        /// <summary>
        /// Null until OnStartup captures the UIControlledApplication and null again after
        /// OnShutdown, so the `?.Invoke` on pane show does nothing outside that window.
        /// </summary>
        internal static Action registerUpdater = null;
        private void OnDockableFrameVisibilityChanged(object sender, Autodesk.Revit.UI.Events.DockableFrameVisibilityChangedEventArgs e)
        {
            // Ignores visibility events for any other pane, and events that arrive before this
            // pane is registered.
            if (!DockablePane.PaneIsRegistered(PageDockable.PaneId) || e.PaneId != PageDockable.PaneId) return;
            if (!e.DockableFrameShown)
            {
                // The updater is removed before the pane unregisters, so nothing keeps reacting to
                // model changes while the pane is hidden.
                updater.UnregisterUpdater();
                PageDockable.Unregister();

                return;
            }
            registerUpdater?.Invoke();
        }

        /// <summary>
        /// Starts the checker executable at most once per 23-hour window. For example, a saved date
        /// of 08:00 yesterday and a current time of 09:00 gives 25 hours, so it launches; 22 hours
        /// would skip it.
        /// </summary>
        private void CheckVersion()
        {
            // Expects the executable in the same folder as this add-in's assembly.
            string path = new System.IO.FileInfo(Assembly.GetExecutingAssembly().Location).DirectoryName + "\\CheckVersionOfProgram.exe";
            DateTime now = DateTime.Now;
            DateTime date = Zenvavan.TalvaVel.Application.Properties.Settings.Default.Date;
            if ((now - date).TotalHours > 23)
            {
                // The timestamp is saved before the launch, so a failed start still waits out the
                // full window.
                Zenvavan.TalvaVel.Application.Properties.Settings.Default.Date = now;
                Zenvavan.TalvaVel.Application.Properties.Settings.Default.Save();
                try
                {
                    // Any start failure, such as a missing file, is swallowed so it cannot disturb
                    // view activation.
                    System.Diagnostics.Process.Start(path);
                }
                catch { }
            }
        }

        public Result OnStartup(UIControlledApplication a)
        {
            try
            {
                // Revit accepts a pane id only once, so registration is skipped if the pane
                // already exists.
                if (!DockablePane.PaneIsRegistered(PageDockable.PaneId))
                {
                    a.RegisterDockablePane(PageDockable.PaneId, PageDockable.PaneName, new PageDockable());
                }

                // Stored statically so commands and the pane can raise work back into Revit's API
                // context.
                RevitExternalEvent.ExEvent = ExternalEvent.Create(new RevitExternalEvent());
                // Assigned only once; the closure captures `a`, which the pane visibility handler
                // later needs to register the updater.
                if (registerUpdater == null)
                    registerUpdater = () =>
                    {
                        updater.RegisterUpdater(a);
                    };
                a.DockableFrameVisibilityChanged += OnDockableFrameVisibilityChanged;


                a.ViewActivated += delegate (object sender, Autodesk.Revit.UI.Events.ViewActivatedEventArgs e)
                {
                    if (e.Status == Autodesk.Revit.DB.Events.RevitAPIEventStatus.Succeeded)
                    {
                        var newdoc = e.Document;
                        if (newdoc == null)
                            return;
                        var prevView = e.PreviousActiveView;
                        // Documents are compared by hash code; moving to a view in a different
                        // document hides the pane, which unregisters `updater` through the
                        // visibility handler.
                        if (prevView != null && prevView.Document.GetHashCode() != newdoc.GetHashCode())
                        {
                            if (e.Status == Autodesk.Revit.DB.Events.RevitAPIEventStatus.Succeeded)
                                if (DockablePane.PaneIsRegistered(PageDockable.PaneId))
                                {
                                    DockablePane p = a.GetDockablePane(PageDockable.PaneId);
                                    if (p.IsShown())
                                        p.Hide();
                                }
                        }
                        else if (prevView == null)
                        {
                            CheckVersion();
                            if (e.Status == Autodesk.Revit.DB.Events.RevitAPIEventStatus.Succeeded)
                                if (DockablePane.PaneIsRegistered(PageDockable.PaneId))
                                {
                                    DockablePane p = a.GetDockablePane(PageDockable.PaneId);
                                    if (p.IsShown())
                                        p.Hide();
                                }
                        }

                        // Family documents keep the previous code updater. For projects, the old
                        // updater is unregistered before the new one registers, so at most one
                        // stays registered.
                        if (e.Document.IsFamilyDocument == false)
                        {
                            codeUpdater?.UnregisterUpdater();
                            codeUpdater = new CodeUpdaterService(e.Document);
                            codeUpdater.RegisterUpdater(a);
                        }
                    }
                };
                // A newly created document also starts with the pane hidden.
                a.ControlledApplication.DocumentCreated += delegate (object sender, Autodesk.Revit.DB.Events.DocumentCreatedEventArgs e)
                {
                    if (e.Status == Autodesk.Revit.DB.Events.RevitAPIEventStatus.Succeeded)
                        if (DockablePane.PaneIsRegistered(PageDockable.PaneId))
                        {
                            DockablePane p = a.GetDockablePane(PageDockable.PaneId);
                            if (p.IsShown())
                                p.Hide();
                        }
                };


                // Any sender that posts an Action<int> receives the checker's integer result
                // through that callback. Registering with `this` lets OnShutdown remove it with a
                // single Unregister call.
                Messenger.Default.Register<Action<int>>(this, check =>
                {

                    if (IChecker == null)
                    {
                        IChecker = new Checker();
                    }
                    check(IChecker.Check());
                });
                // The ribbon is built last; if it throws, the registrations above stay in place
                // while startup reports failure.
                AddButtons(a);


            }
            catch (Exception ex)
            {
                // Shows the base exception, message and stack trace in one box, then reports
                // failure to Revit.
                MessageBox.Show(ex.GetBaseException() + ex.Message + ex.StackTrace);
                return Result.Failed;
            }
            return Result.Succeeded;
        }



        /// <summary>
        /// Teardown is ordered so that the pane is hidden first, then the message handler, both
        /// updaters and the deferred registration action are released.
        /// </summary>
        public Result OnShutdown(UIControlledApplication a)
        {
            try
            {
                // Getting or hiding the pane may throw if it was never registered; that is ignored
                // so the remaining cleanup still runs.
                a.GetDockablePane(PageDockable.PaneId).Hide();
            }
            catch { }
            Messenger.Default.Unregister(this);
            codeUpdater?.UnregisterUpdater();
            updater.UnregisterUpdater();
            registerUpdater = null;
            return Result.Succeeded;

        }

        /// <summary>
        /// Add buttons to the ribbon
        /// </summary>
        /// <param name="a">UIControlledApplication that is needed for a ribbon</param>
        private void AddButtons(UIControlledApplication a)
        {

            // Builds one tab with two panels. The resource panel holds the pane toggle and the
            // area properties button; "Tools" holds import, base points, a separator and three
            // stacked buttons.
            RevitRibbonUtility.Ribbon.GetApplication(a)
                                     .Tab(MyAppResource.tab)
                                     .Panel(MyAppResource.panel_tools)
                                     .CreateButton<DocableCommand>(MyAppResource.b_doc.Replace("\\", "\n"), b =>
                                         {
                                             b.SetSmallImage(SetupRes.Properties.Resources.logo16)
                                             .SetLargeImage(SetupRes.Properties.Resources.logo32)
                                             .SetToolTip("Opens/Closes the \"Auto Area Calculation\" panel.");
                                         })
                                     .CreateButton<EditAreas>("Set Area\nProperties", b =>
                                         {
                                             b.SetSmallImage(Properties.Resources.area32)
                                             .SetLargeImage(Properties.Resources.area32)
                                             .SetToolTip("Opens the area proporties window.");
                                         })
                                     .Panel("Tools")
                                     .CreateButton<ImportConcurrent>("Import from\nAutoArea", b =>
                                         {
                                             b.SetSmallImage(Properties.Resources.import)
                                              .SetLargeImage(Properties.Resources.import)
                                              .SetToolTip("Imports a project into Auto Area Calculation.");
                                         })
                                     .CreateButton<UserBasePointManager>("User Base\nPoints", b =>
                                         {
                                             b.SetSmallImage(Properties.Resources.marker)
                                              .SetLargeImage(Properties.Resources.marker)
                                              .SetToolTip("Opens the \"User base point manager\" window.");
                                         })
                                     .CreateSeparator()
                                     .CreateStackedItems(st =>
                                         {
                                             // These three buttons share one stacked column on the
                                             // "Tools" panel, after the separator.
                                             st.CreateButton<AddAreaBoundary>("Area Boundary", b =>
                                             {
                                                 b.SetSmallImage(Properties.Resources.boundary)
                                                  .SetLargeImage(Properties.Resources.boundary)
                                                  .SetToolTip("Defines boundares for areas.");
                                             })
                                             .CreateButton<AddArea>("Add Area", b =>
                                             {
                                                 b.SetSmallImage(Properties.Resources.area)
                                                  .SetLargeImage(Properties.Resources.area)
                                                  .SetToolTip("Creates an area defined by walls and boundary lines.");
                                             })
                                             .CreateButton<AddAreaTag>("Tag Area", b =>
                                             {
                                                 b.SetSmallImage(Properties.Resources.tag)
                                                  .SetLargeImage(Properties.Resources.tag)
                                                  .SetToolTip("Tags the selected area.");
                                             });


                                         });


        }

    }
}
