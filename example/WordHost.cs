// Does Word's part and no more: loads the add-in into Word's stand-in, then runs a render file
// through it as the add-in does when a render file is opened and then closed.
using System;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using ValuePRO_Office_Word_Plugin;
using ValuePRO_Office_Word_Plugin.Common;

namespace Example
{
    public static class WordHost
    {
        public static int Main(string[] args)
        {
            int jobId = 0, scenarioId = 0, reportTemplateId = 0;
            // Expects exactly four arguments in the order render file, job id, scenario id, report
            // template id, so "example.exe render.txt 42 3 7" gives job 42, scenario 3 and
            // template 7. A wrong count or a non-integer id prints the usage line and returns 2
            // before Word is touched.
            if (args.Length != 4 || !int.TryParse(args[1], out jobId) || !int.TryParse(args[2], out scenarioId) || !int.TryParse(args[3], out reportTemplateId))
            {
                Console.Error.WriteLine("usage: example.exe RENDER_FILE JOB_ID SCENARIO_ID REPORT_TEMPLATE_ID");
                return 2;
            }
            // The add-in is started and its ribbons loaded before any render-file step, because
            // Print reads the add-in, its ribbon and its task panes after every step.
            Load(new Application());
            Document doc = RenderDataSetLoaderMin.LoadRenderFile(args[0]);
            Print("LoadRenderFile", doc);
            RenderDataSetLoaderMin.LoadRenderFileVariables(doc, jobId, scenarioId, reportTemplateId);
            Print("LoadRenderFileVariables", doc);
            // The result only goes into the printout; Main returns 0 whatever ExtractBookmarks
            // gives.
            bool returned = RenderDataSetLoaderMin.ExtractBookmarks(doc, true);
            Print($"ExtractBookmarks, which returned {returned}", doc);
            return 0;
        }

        /// <summary>
        /// Loads the add-in into Word as Word does: creates its start-up object, starts it and
        /// hands its ribbons their IRibbonUI.
        /// </summary>
        public static void Load(Application word)
        {
            // Single throws unless exactly one type in the add-in's assembly carries
            // StartupObjectAttribute, and inherit false means only an attribute declared on the
            // type itself counts.
            Type startup = typeof(RenderDataSetLoaderMin).Assembly.GetTypes().Single(type => type.IsDefined(typeof(StartupObjectAttribute), false));
            // The start-up class needs a constructor that takes the Word Application, and it must
            // derive from AddInBase for the cast to succeed.
            var addIn = (AddInBase)Activator.CreateInstance(startup, word);
            addIn.OnStartup();
            foreach (var ribbon in addIn.CreateRibbonObjects())
            {
                // Each ribbon gets its own concrete RibbonUI, which Print later casts back from
                // Tabs[0] to read ActiveTab.
                ribbon.OnLoad(new RibbonUI());
            }
        }

        /// <summary>
        /// Dumps the state that the render-file steps change: variables, custom properties, skip
        /// flags, view, ribbon, status bar, task panes and SilentSave.
        /// </summary>
        private static void Print(string step, Document doc)
        {
            ThisAddIn addIn = Globals.ThisAddIn;
            // In the Word stub, ActiveWindow is null until a document has been activated, so Print
            // is only called after LoadRenderFile has opened one.
            View view = addIn.Application.ActiveWindow.View;
            MainRibbon ribbon = Globals.Ribbons.MainRibbon;
            Console.WriteLine($"== after {step}");
            foreach (Variable variable in doc.Variables)
                Console.WriteLine($"variable {variable.Name}={variable.Value}");
            foreach (var property in DocumentHelper.GetCustomProperties(doc.CustomDocumentProperties))
                Console.WriteLine($"property {property.Key}={property.Value}");
            // As the tests show, a skip property holding a value other than true or false makes
            // these getters throw FormatException, and that ends the run.
            Console.WriteLine($"SkipAllValuePROEvents {DocumentHelper.GetSkipAllValuePROEvents(doc)}, SkipContentControlEvents {DocumentHelper.GetSkipContentControlEvents(doc)}");
            Console.WriteLine($"view {view.Type}, seek {view.SeekView}, split {view.SplitSpecial}");
            Console.WriteLine($"active tab {((RibbonUI)ribbon.Tabs[0].RibbonUI).ActiveTab}, Show/Hide visible {ribbon.btnShowHide.Visible}, status bar \"{addIn.Application.StatusBar}\"");
            foreach (var pane in addIn.CustomTaskPanes)
                Console.WriteLine($"task pane \"{pane.Title}\", {pane.DockPosition}, visible {pane.Visible}");
            Console.WriteLine($"SilentSave {addIn.SilentSave}");
        }
    }
}
