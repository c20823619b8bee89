using System;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;

namespace ValuePRO_Office_Word_Plugin
{
    public partial class ThisAddIn
    {
        /// <summary>Set while the add-in saves a document itself.</summary>
        public bool SilentSave { get; set; }

        /// <summary>Runs work on the thread that started the add-in.</summary>
        internal Dispatcher Dispatcher { get; private set; }

        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            Dispatcher = new Dispatcher(SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext());
        }

        /// <summary>
        /// Adds the job's two task panes to the window, docked left and right.
        /// </summary>
        public void SetupPanels(Document currentWordDoc, int jobId, int reportTemplateId, Window window)
        {
            foreach (var dock in new[] { MsoCTPDockPosition.msoCTPDockPositionLeft, MsoCTPDockPosition.msoCTPDockPositionRight })
            {
                var pane = CustomTaskPanes.Add(new UserControl(), $"Job {jobId}, report template {reportTemplateId}", window);
                pane.DockPosition = dock;
                pane.Visible = true;
            }
        }
    }
}
