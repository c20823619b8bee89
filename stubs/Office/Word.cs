// Stands in for Word (Microsoft.Office.Interop.Word), which these machines don't have: only the
// members that the add-in calls. A document is kept as text lines: "variable NAME=VALUE",
// "property NAME=VALUE", and the rest as its body.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public enum WdViewType { wdNormalView = 1, wdOutlineView = 2, wdPrintView = 3 }

    public enum WdSeekView { wdSeekMainDocument = 0, wdSeekCurrentPageHeader = 9 }

    public enum WdSpecialPane { wdPaneNone = 0, wdPaneComments = 15 }

    public class Application
    {
        public Application() { Documents = new Documents(this); }

        public Documents Documents { get; }
        /// <summary>
        /// With no active document this gives null, unlike Word, which raises an error when no
        /// document window is open.
        /// </summary>
        public Window ActiveWindow => ActiveDocument?.ActiveWindow;
        public string StatusBar { get; set; }
        internal Document ActiveDocument { get; set; }
    }

    public class Documents : List<Document>
    {
        private readonly Application application;

        internal Documents(Application application) { this.application = application; }

        /// <summary>A new, active document based on the template file; a missing file throws.</summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            // NewTemplate, DocumentType and Visible are ignored here, whereas Word honours them,
            // for example by opening the document unseen when Visible is false.
            var document = new Document(application);
            foreach (string line in File.ReadAllLines((string)Template))
            {
                Match field = Regex.Match(line, "^(variable|property) ([^=]+)=(.*)$");
                if (field.Groups[1].Value == "variable")
                    document.Variables.Add(field.Groups[2].Value, field.Groups[3].Value);
                else if (field.Success)
                    document.Properties.Add(field.Groups[2].Value, false, MsoDocProperties.msoPropertyTypeString, field.Groups[3].Value);
                else
                    document.Body.Add(line);
            }
            Add(document);
            document.Activate();
            return document;
        }
    }

    public class _Document
    {
        public Variables Variables { get; } = new Variables();
        public object CustomDocumentProperties => Properties;
        internal DocumentProperties Properties { get; } = new DocumentProperties();
    }

    public class Document : _Document
    {
        private readonly Application application;

        internal Document(Application application) { this.application = application; }

        public int CompatibilityMode { get; set; } = 15;
        public Window ActiveWindow { get; } = new Window();
        internal List<string> Body { get; } = new List<string>();

        public void Activate() => application.ActiveDocument = this;

        public void Convert() => CompatibilityMode = 15;

        public void SaveAs(string FileName) => File.WriteAllLines(FileName,
            Variables.Select(variable => $"variable {variable.Name}={variable.Value}")
                .Concat(Properties.Items.Select(property => $"property {property.Name}={property.Value}"))
                .Concat(Body));
    }

    /// <summary>
    /// Indexing comes from List, so it is 0-based and by number only, unlike Word's Variables,
    /// which is 1-based and also accepts a variable's name.
    /// </summary>
    public class Variables : List<Variable>
    {
        public Variable Add(string Name, string Value)
        {
            var variable = new Variable { Name = Name, Value = Value };
            Add(variable);
            return variable;
        }
    }

    public class Variable
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class Window
    {
        public Window() { View = new View(this); Panes.Items.Add(new Pane(this)); }

        public View View { get; }
        public Panes Panes { get; } = new Panes();
        public Pane ActivePane => Panes[1];
    }

    public class Panes
    {
        internal List<Pane> Items { get; } = new List<Pane>();

        public Pane this[int index] => Items[index - 1];
    }

    public class Pane
    {
        private readonly Window window;

        internal Pane(Window window) { this.window = window; }

        public View View => window.View;

        /// <summary>Closing the second pane ends the window's split.</summary>
        public void Close()
        {
            window.Panes.Items.Remove(this);
            if (window.Panes.Items.Count == 1) window.View.SplitSpecial = WdSpecialPane.wdPaneNone;
        }
    }

    public class View
    {
        private readonly Window window;
        private WdSpecialPane splitSpecial;

        internal View(Window window) { this.window = window; }

        public WdViewType Type { get; set; } = WdViewType.wdPrintView;
        public WdSeekView SeekView { get; set; }

        /// <summary>Any value but wdPaneNone splits the window into two panes.</summary>
        public WdSpecialPane SplitSpecial
        {
            get => splitSpecial;
            set
            {
                splitSpecial = value;
                if (value != WdSpecialPane.wdPaneNone && window.Panes.Items.Count == 1) window.Panes.Items.Add(new Pane(window));
            }
        }
    }
}
