using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;

namespace Zenvavan.RevitRibbonUtility
{
    public class Ribbon
    {
        private UIControlledApplication application;
        private string tab;
        private RibbonPanel panel;
        private List<PushButtonData> stacked;

        public static Ribbon GetApplication(UIControlledApplication application) => new Ribbon { application = application };

        public Ribbon Tab(string name)
        {
            try
            {
                application.CreateRibbonTab(name);
            }
            catch { }
            tab = name;
            return this;
        }

        public Ribbon Panel(string name)
        {
            panel = application.GetRibbonPanels(tab).FirstOrDefault(e => e.Name == name) ?? application.CreateRibbonPanel(tab, name);
            return this;
        }

        public Ribbon CreateButton<TCommand>(string text, Action<Button> action) where TCommand : IExternalCommand
        {
            Type type = typeof(TCommand);
            Button button = new Button { Data = new PushButtonData(type.FullName, text, type.Assembly.Location, type.FullName) };
            action(button);
            if (stacked != null)
                stacked.Add(button.Data);
            else
                panel.AddItem(button.Data);
            return this;
        }

        public Ribbon CreateSeparator()
        {
            panel.AddSeparator();
            return this;
        }

        public Ribbon CreateStackedItems(Action<Ribbon> action)
        {
            stacked = new List<PushButtonData>();
            action(this);
            panel.AddStackedItems(stacked[0], stacked[1], stacked[2]);
            stacked = null;
            return this;
        }
    }

    public class Button
    {
        internal PushButtonData Data { get; set; }

        public Button SetSmallImage(byte[] image)
        {
            Data.Image = ToImage(image);
            return this;
        }

        public Button SetLargeImage(byte[] image)
        {
            Data.LargeImage = ToImage(image);
            return this;
        }

        public Button SetToolTip(string toolTip)
        {
            Data.ToolTip = toolTip;
            return this;
        }

        private static BitmapImage ToImage(byte[] bytes)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = new MemoryStream(bytes);
            image.EndInit();
            return image;
        }
    }
}
