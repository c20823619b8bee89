using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using ValuePRO_Office_Plugin_Library.Common;
using ValuePRO_Office_Plugin_Library.Properties;
using ValuePRO_Office_Word_Plugin;
using ValuePRO_Office_Word_Plugin.Common;
using Xunit;

namespace Tests
{
    /// <summary>The add-in loaded into Word's stand-in as the example host loads it.</summary>
    public class AddInTests
    {
        /// <summary>
        /// This port differs from the 8085 default in Settings, so it does not collide with a
        /// SyncServer started without arguments.
        /// </summary>
        private const string ServiceUrl = "http://localhost:8086/";
        /// <summary>
        /// These lines use the stub's render format, so each line becomes a document variable. The
        /// upload test expects them to produce the path jobs/42/templates/7/scenarios/3/document.
        /// </summary>
        private const string JobVariables = "variable JobID=42\nvariable ReportTemplateID=7\nvariable ScenarioID=3\n";
        /// <summary>
        /// The folder is static because the listener thread receives it only once, in the static
        /// constructor.
        /// </summary>
        private static readonly string received = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own root. The trailing
        /// separator is needed because library code appends names such as "Logs" and
        /// "UploadDocuments" straight onto it.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + Path.DirectorySeparatorChar;
        private readonly Application word = new Application();

        static AddInTests()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(ServiceUrl);
            listener.Start();
            // The thread is a background thread so that Serve's endless loop does not keep the
            // test process alive.
            new Thread(() => SyncServer.Server.Serve(listener, received)) { IsBackground = true }.Start();
        }

        public AddInTests()
        {
            Directory.CreateDirectory(root);
            // Both settings are set before Load so that everything the add-in does uses this
            // test's root and listener.
            Settings.RootDirectory = root;
            Settings.ServiceUrl = ServiceUrl;
            Example.WordHost.Load(word);
        }

        private Document Open(string renderFile)
        {
            // Each call overwrites render.txt, and LoadRenderFile reads it into a new document.
            File.WriteAllText(root + "render.txt", renderFile);
            return RenderDataSetLoaderMin.LoadRenderFile(root + "render.txt");
        }

        /// <summary>Clicks OK on the messages that PublishEx shows while it lives, as the user would.</summary>
        private static IDisposable ClickOk()
        {
            // On each 100 ms tick the timer closes every form in OpenForms. Disposing the returned
            // timer stops it.
            var timer = new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
            timer.Tick += (sender, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList().ForEach(form => form.Close());
            return timer;
        }

        [Fact]
        public void WordLoadsTheAddInWithItsRibbonAndDispatcher()
        {
            bool ran = false;
            // Invoke uses SynchronizationContext.Send, which runs the action before returning, so
            // ran can be checked on the next line.
            Globals.ThisAddIn.Dispatcher.Invoke(() => ran = true);

            Assert.True(ran);
            Assert.Same(word, Globals.ThisAddIn.Application);
            Assert.NotNull(Globals.Ribbons.MainRibbon.Tabs[0].RibbonUI);
            Assert.False(Globals.Ribbons.MainRibbon.btnShowHide.Visible);
        }

        [Fact]
        public void LoadRenderFileOpensANewDocumentWithTheFilesVariablesAndProperties()
        {
            Document doc = Open("variable JobID=42\nproperty Client=Acme\n");

            Assert.Same(doc.ActiveWindow, word.ActiveWindow);
            Assert.Equal("42", DocumentHelper.GetVariable(doc, "JobID"));
            Assert.Equal("Acme", DocumentHelper.ReadDocumentProperty(doc, "Client"));
            Assert.Equal("false", DocumentHelper.ReadDocumentProperty(doc, "RunOpenDocument"));
            Assert.Equal("false", DocumentHelper.ReadDocumentProperty(doc, "IsReOpenDoc"));
        }

        [Fact]
        public void LoadRenderFileVariablesShowsTheRibbonAndThePanels()
        {
            Document doc = Open("body\n");
            // Normal view is set first because the stub already starts in print view, so the
            // assertion below shows that LoadRenderFileVariables switches the view back.
            doc.ActiveWindow.View.Type = WdViewType.wdNormalView;

            RenderDataSetLoaderMin.LoadRenderFileVariables(doc, 42, 3, 7);

            Assert.Equal(WdViewType.wdPrintView, doc.ActiveWindow.View.Type);
            Assert.Equal("VPRibbon", ((RibbonUI)Globals.Ribbons.MainRibbon.Tabs[0].RibbonUI).ActiveTab);
            Assert.True(Globals.Ribbons.MainRibbon.btnShowHide.Visible);
            Assert.NotNull(Globals.Ribbons.MainRibbon.btnShowHide.Image);
            Assert.Equal(Resources.TextConstructingLeftRightPanels, word.StatusBar);
            // Assert.Collection requires exactly two panes, left then right, in the order that
            // SetupPanels adds them.
            Assert.Collection(Globals.ThisAddIn.CustomTaskPanes,
                left => Assert.Equal(MsoCTPDockPosition.msoCTPDockPositionLeft, left.DockPosition),
                right => Assert.Equal(MsoCTPDockPosition.msoCTPDockPositionRight, right.DockPosition));
            Assert.All(Globals.ThisAddIn.CustomTaskPanes, pane =>
            {
                Assert.True(pane.Visible);
                Assert.Same(doc.ActiveWindow, pane.Window);
                // The arguments (doc, 42, 3, 7) mean job 42, scenario 3 and template 7, so the
                // title shows 42 and 7.
                Assert.Equal("Job 42, report template 7", pane.Title);
            });
        }

        [Fact]
        public void LoadRenderFileVariablesConvertsOldDocumentsUnsplitsAndClearsTheFlags()
        {
            Document doc = Open("body\n");
            // Mode 14 is older than the stub's default of 15, and the comments split gives the
            // window a second pane. The test then checks that both are undone.
            doc.CompatibilityMode = 14;
            doc.ActiveWindow.View.SplitSpecial = WdSpecialPane.wdPaneComments;
            Globals.ThisAddIn.SilentSave = true;

            RenderDataSetLoaderMin.LoadRenderFileVariables(doc, 42, 3, 7);

            Assert.Equal(15, doc.CompatibilityMode);
            Assert.Equal(WdSpecialPane.wdPaneNone, doc.ActiveWindow.View.SplitSpecial);
            Assert.Equal("false", DocumentHelper.ReadDocumentProperty(doc, "SkipAllValuePROEvents"));
            Assert.False(Globals.ThisAddIn.SilentSave);
        }

        [Fact]
        public void ExtractBookmarksSavesACopyAndUploadsItToTheJobsPath()
        {
            Document doc = Open(JobVariables + "body\n");

            // ExtractBookmarks returns false even when it has saved and uploaded.
            Assert.False(RenderDataSetLoaderMin.ExtractBookmarks(doc, true));

            string saved = Assert.Single(Directory.GetFiles(root + "UploadDocuments"));
            // The upload is complete when this check runs: WebClient.UploadData waits for the
            // response, and Serve writes the file before it closes the response. The stored path
            // shows the job, template and scenario order.
            Assert.Equal(File.ReadAllBytes(saved), File.ReadAllBytes(Path.Combine(received, "jobs/42/templates/7/scenarios/3/document")));
            Assert.False(Globals.ThisAddIn.SilentSave);
        }

        [Fact]
        public void ExtractBookmarksSavesNothingWithoutAJobWhenTheDocumentStaysOpenOrTheFolderFails()
        {
            Assert.False(RenderDataSetLoaderMin.ExtractBookmarks(Open("variable ScenarioID=3\n"), true));
            Assert.False(RenderDataSetLoaderMin.ExtractBookmarks(Open(JobVariables), false));
            File.WriteAllText(root + "UploadDocuments", "");
            using (ClickOk())
                Assert.False(RenderDataSetLoaderMin.ExtractBookmarks(Open(JobVariables), true));

            Assert.False(Globals.ThisAddIn.SilentSave);
            // The path exists only as a file, so this also confirms that the first two calls
            // created no folder.
            Assert.False(Directory.Exists(root + "UploadDocuments"));
        }

        [Fact]
        public void AutoSaveSavesUnderTheRootAndFolderWithTheNameOrANewGuid()
        {
            Document doc = Open("variable JobID=42\nbody\n");

            string named = RenderDataSetLoaderMin.AutoSave(doc, "Copies", "report");
            string unnamed = RenderDataSetLoaderMin.AutoSave(doc, "Copies");

            // The file is saved under root plus the folder, with an upper-case .DOCX extension.
            Assert.Equal(Path.Combine(root + "Copies", "report.DOCX"), named);
            // The stub's SaveAs writes variables first, then properties, then the body.
            Assert.Equal(new[] { "variable JobID=42", "property RunOpenDocument=false", "property IsReOpenDoc=false", "body" }, File.ReadAllLines(named));
            Assert.True(Guid.TryParse(Path.GetFileNameWithoutExtension(unnamed), out _));
            Assert.True(File.Exists(unnamed));
            // A folder named like the target file makes the save fail, and AutoSave then returns
            // an empty string.
            Directory.CreateDirectory(root + "Copies/locked.DOCX");
            using (ClickOk())
                Assert.Equal("", RenderDataSetLoaderMin.AutoSave(doc, "Copies", "locked"));
        }

        [Fact]
        public void SetVariableAddsOrReplacesAndGetVariableReadsIt()
        {
            Document doc = Open("body\n");

            DocumentHelper.SetVariable(doc, "JobID", "1");
            DocumentHelper.SetVariable(doc, "JobID", "2");

            Assert.Equal("2", DocumentHelper.GetVariable(doc, "JobID"));
            // The second SetVariable call replaced the variable rather than adding another.
            Assert.Single(doc.Variables);
            Assert.Null(DocumentHelper.GetVariable(doc, "ScenarioID"));
        }

        [Fact]
        public void SetPropertiesAddsOrReplacesAndTheReadersFindIt()
        {
            Document doc = Open("property Client=Acme\n");

            DocumentHelper.SetProperties(doc, "Client", "Globex");
            DocumentHelper.SetProperties(doc, "Region", "North");

            var properties = DocumentHelper.GetCustomProperties(doc.CustomDocumentProperties);
            Assert.Equal("Globex", properties["Client"]);
            Assert.Equal("North", DocumentHelper.ReadDocumentProperty(doc, "Region"));
            // There are four properties: Client, Region, and the two added by LoadRenderFile.
            Assert.Equal(4, properties.Count);
            Assert.Equal("", DocumentHelper.ReadDocumentProperty(doc, "Missing"));
            Assert.Null(DocumentHelper.GetPropertyValue(null, "Count"));
        }

        [Fact]
        public void ReadDocumentPropertyLogsAFailedReadAndGivesEmpty()
        {
            Document doc = Open("body\n");
            ((DocumentProperties)doc.CustomDocumentProperties).Add(null, false, MsoDocProperties.msoPropertyTypeString, "x");

            // The property with a null name makes the read fail. The failure is logged under the
            // test's root and an empty string is returned instead of an exception.
            Assert.Equal("", DocumentHelper.ReadDocumentProperty(doc, "Client"));
            Assert.NotEmpty(File.ReadAllText(root + "Logs/errors.log"));
        }

        [Fact]
        public void SkipFlagsDefaultToTrueFollowThePropertyAndRejectOtherValues()
        {
            // With no SkipAllValuePROEvents property the flag reads as true, while the "maybe"
            // stored here makes the content-control flag throw FormatException.
            Document doc = Open("property SkipContentControlEvents=maybe\n");
            Assert.True(DocumentHelper.GetSkipAllValuePROEvents(doc));

            DocumentHelper.SetProperties(doc, "SkipAllValuePROEvents", "false");

            Assert.False(DocumentHelper.GetSkipAllValuePROEvents(doc));
            Assert.Throws<FormatException>(() => DocumentHelper.GetSkipContentControlEvents(doc));
        }
    }
}
