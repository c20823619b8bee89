// Stands in for the Office add-in runtime (Microsoft.Office.Tools and the attribute that marks an
// add-in's start-up class): only the members that the add-in and its host call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index) { }
    }
}

namespace Microsoft.Office.Tools
{
    public abstract class AddInBase
    {
        public CustomTaskPaneCollection CustomTaskPanes { get; } = new CustomTaskPaneCollection();

        public event EventHandler Startup;

        /// <summary>Called by the host once it has loaded the add-in.</summary>
        public void OnStartup() => Startup?.Invoke(this, EventArgs.Empty);

        /// <summary>The ribbons that the host loads for the add-in.</summary>
        public virtual RibbonBase[] CreateRibbonObjects() => new RibbonBase[0];
    }

    public class CustomTaskPaneCollection : List<CustomTaskPane>
    {
        public CustomTaskPane Add(UserControl control, string title, object window)
        {
            var pane = new CustomTaskPane { Title = title, Window = window };
            Add(pane);
            return pane;
        }
    }

    public class CustomTaskPane
    {
        public string Title { get; set; }
        public object Window { get; set; }
        public MsoCTPDockPosition DockPosition { get; set; }
        public bool Visible { get; set; }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonBase
    {
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();

        /// <summary>Called by the host when it loads the ribbon.</summary>
        public void OnLoad(IRibbonUI ribbonUI) => Tabs.ForEach(tab => tab.RibbonUI = ribbonUI);
    }

    public class RibbonTab
    {
        public string ControlId { get; set; }
        public IRibbonUI RibbonUI { get; internal set; }
    }

    public class RibbonButton
    {
        public bool Visible { get; set; }
        public Image Image { get; set; }
    }
}
