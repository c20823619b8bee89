using Microsoft.Office.Tools.Ribbon;
using ValuePRO_Office_Plugin_Library.UI;

namespace ValuePRO_Office_Word_Plugin
{
    /// <summary>
    /// The add-in's ribbon: its tab, VPRibbon, with the Show/Hide button, hidden until a render
    /// file is prepared.
    /// </summary>
    public partial class MainRibbon : RibbonBase
    {
        internal RibbonButton btnShowHide = new RibbonButton();
        internal SharedRibbon shared = new SharedRibbon();

        public MainRibbon()
        {
            Tabs.Add(new RibbonTab { ControlId = "VPRibbon" });
        }
    }
}
