// Stands in for Office's core library (Microsoft.Office.Core): only the members that the add-in
// calls, the custom properties object among them, which the add-in reaches by late binding.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum MsoDocProperties { msoPropertyTypeString = 4 }

    public enum MsoCTPDockPosition { msoCTPDockPositionLeft = 0, msoCTPDockPositionRight = 2 }

    public interface IRibbonUI
    {
        void ActivateTab(string ControlID);
    }

    /// <summary>The ribbon that Office hands an add-in's ribbon when it loads it.</summary>
    public class RibbonUI : IRibbonUI
    {
        public string ActiveTab { get; private set; }

        public void ActivateTab(string ControlID) => ActiveTab = ControlID;
    }

    public class DocumentProperties
    {
        internal List<DocumentProperty> Items { get; } = new List<DocumentProperty>();

        public int Count => Items.Count;

        public DocumentProperty this[int index] => Items[index - 1];

        public DocumentProperty Add(string Name, bool LinkToContent, MsoDocProperties Type, object Value)
        {
            var property = new DocumentProperty { Name = Name, Value = Value };
            Items.Add(property);
            return property;
        }
    }

    public class DocumentProperty
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }
}
