/*
 * Opens a rendered report in Word and prepares the add-in around it, then saves and synchronises
 * the report when it is closed. LoadRenderFile creates the document and marks it with custom
 * properties. LoadRenderFileVariables switches the window to print layout, upgrades old
 * compatibility modes, shows the ribbon tab and builds the side panels, and sets
 * SkipAllValuePROEvents around a series of view changes. ExtractBookmarks reads the JobID,
 * ReportTemplateID and ScenarioID variables, saves a copy through AutoSave and passes the saved
 * path to the sync process, with the add-in's SilentSave flag held true around that save.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Text;
using ValuePRO_Office_Plugin_Library.Common;
using Settings = ValuePRO_Office_Plugin_Library.Common.Settings;


namespace ValuePRO_Office_Word_Plugin.Common
{
    public static class RenderDataSetLoaderMin
    {
        /// <summary>
        /// Failures while activating or converting are swallowed by the empty catch, so the ribbon
        /// and panels are still set up even when the document cannot be activated or converted.
        /// </summary>
        public static void LoadRenderFileVariables(Microsoft.Office.Interop.Word.Document currentWordDoc, int jobId, int scenarioId, int reportTemplateId)
        {
            Globals.ThisAddIn.Application.ActiveWindow.ActivePane.View.Type = WdViewType.wdPrintView;

            try
            {
                if (currentWordDoc != null)
                {
                    currentWordDoc.Activate();

                    // A document whose compatibility mode is below 15 is upgraded in place by
                    // Convert before the panels are built.
                    if (currentWordDoc.CompatibilityMode < 15)
                    {
                        currentWordDoc.Convert();
                    }
                }
            }
            catch { }

            //Draw the panels            
            Globals.Ribbons.MainRibbon.Tabs[0].RibbonUI.ActivateTab("VPRibbon");

            Globals.Ribbons.MainRibbon.btnShowHide.Visible = true;
            Globals.Ribbons.MainRibbon.btnShowHide.Image = ValuePRO_Office_Plugin_Library.Properties.Resources.Show;

            Globals.ThisAddIn.Application.StatusBar = ValuePRO_Office_Plugin_Library.Properties.Resources.TextConstructingLeftRightPanels;
            // Dispatcher.Invoke runs SetupPanels synchronously on the dispatcher's thread, so the
            // panels exist before the property and view changes that follow.
            Globals.ThisAddIn.Dispatcher.Invoke(delegate
            {
                Globals.ThisAddIn.SetupPanels(currentWordDoc, jobId, reportTemplateId, currentWordDoc.ActiveWindow);
            });

            // SkipAllValuePROEvents is stored as text and reads "true" while the view changes
            // below run; GetSkipAllValuePROEvents reads it back as a bool.
            DocumentHelper.SetProperties(currentWordDoc, "SkipAllValuePROEvents", "false");
            DocumentHelper.SetProperties(currentWordDoc, "SkipAllValuePROEvents", "true");

            // A SplitSpecial other than wdPaneNone means the window is split, so the second pane is
            // closed before the view is reset.
            if (Globals.ThisAddIn.Application.ActiveWindow.View.SplitSpecial != WdSpecialPane.wdPaneNone)
            {
                Globals.ThisAddIn.Application.ActiveWindow.Panes[2].Close();
            }

            // Normal and outline views show no page header, so they are switched to print layout
            // before the header is entered.
            if (Globals.ThisAddIn.Application.ActiveWindow.ActivePane.View.Type == WdViewType.wdNormalView ||
                Globals.ThisAddIn.Application.ActiveWindow.ActivePane.View.Type == WdViewType.wdOutlineView)
            {
                Globals.ThisAddIn.Application.ActiveWindow.ActivePane.View.Type = WdViewType.wdPrintView;
            }
            if (Globals.ThisAddIn.Application.ActiveWindow.ActivePane.View.Type == WdViewType.wdPrintView)
            {
                // The pane enters the current page header here and returns to the main document
                // further down, which leaves it editing the body in print layout.
                Globals.ThisAddIn.Application.ActiveWindow.ActivePane.View.SeekView = WdSeekView.wdSeekCurrentPageHeader;
            }
            // When the window is split, the view type is set on the window's View instead of the
            // active pane's View.
            if (Globals.ThisAddIn.Application.ActiveWindow.View.SplitSpecial == WdSpecialPane.wdPaneNone)
            {
                Globals.ThisAddIn.Application.ActiveWindow.ActivePane.View.Type = WdViewType.wdPrintView;
            }
            else
            {
                Globals.ThisAddIn.Application.ActiveWindow.View.Type = WdViewType.wdPrintView;
            }
            if (Globals.ThisAddIn.Application.ActiveWindow.ActivePane.View.Type == WdViewType.wdPrintView)
            {
                Globals.ThisAddIn.Application.ActiveWindow.ActivePane.View.SeekView = WdSeekView.wdSeekMainDocument;
            }
            if (Globals.ThisAddIn.Application.ActiveWindow.View.SplitSpecial == WdSpecialPane.wdPaneNone)
            {
                Globals.ThisAddIn.Application.ActiveWindow.ActivePane.View.Type = WdViewType.wdPrintView;
            }
            else
            {
                Globals.ThisAddIn.Application.ActiveWindow.View.Type = WdViewType.wdPrintView;
            }

            // SkipAllValuePROEvents is set back to "false" once the views are settled, and
            // SilentSave is then cleared.
            DocumentHelper.SetProperties(currentWordDoc, "SkipAllValuePROEvents", "false");
            DocumentHelper.SetProperties(currentWordDoc, "SkipAllValuePROEvents", "false");

            Globals.ThisAddIn.SilentSave = false;
        }

        /// <summary>
        /// Documents.Add uses the file at renderFilePath as a template, so the result is a new
        /// unsaved document based on that file rather than the file itself; Type.Missing keeps
        /// Word's defaults for the other arguments.
        /// </summary>
        public static Microsoft.Office.Interop.Word.Document LoadRenderFile(string renderFilePath)
        {
            object obj = renderFilePath;
            object missing = System.Type.Missing;
            Microsoft.Office.Interop.Word.Document currentWordDoc = Globals.ThisAddIn.Application.Documents.Add(ref obj, ref missing, ref missing, ref missing);

            DocumentHelper.SetProperties(currentWordDoc, "RunOpenDocument", "false");
            DocumentHelper.SetProperties(currentWordDoc, "IsReOpenDoc", "false");

            return currentWordDoc;
        }

        /// <summary>
        /// Returns false straight away when there is no JobID variable; ReportTemplateID and
        /// ScenarioID stay as empty strings when they are absent.
        /// </summary>
        public static bool ExtractBookmarks(Microsoft.Office.Interop.Word.Document currentWordDoc, bool docClose)
        {
            bool reOpenDoc = false;
            try
            {
                string jobId = "";
                string reportTemplateId = "";
                string scenarioId = "";

                foreach (Variable var in currentWordDoc.Variables)
                {
                    switch (var.Name)
                    {
                        case "ReportTemplateID":
                            reportTemplateId = var.Value;
                            break;

                        case "JobID":
                            jobId = var.Value;
                            break;

                        case "ScenarioID":
                            scenarioId = var.Value;
                            break;
                    }
                }

                if (string.IsNullOrEmpty(jobId))
                {
                    return false;
                }

                if (docClose)
                {
                    // SilentSave is held true only around the upload save; the catch below resets
                    // it if AutoSave throws.
                    Globals.ThisAddIn.SilentSave = true;                    
                    var newDocToUploadPath = AutoSave(currentWordDoc, "UploadDocuments");
                    Globals.ThisAddIn.SilentSave = false;

                    // A failed save gives no path, and there is nothing to upload.
                    if (string.IsNullOrEmpty(newDocToUploadPath))
                    {
                        return false;
                    }

                    // int.Parse throws a FormatException when ReportTemplateID or ScenarioID was
                    // missing and stayed empty; the catch publishes the error and no sync runs.
                    var syncModel = new ValuePRO_Office_Plugin_Library.UI.SynchronisingWindow.SynchronisingModel(
                        int.Parse(jobId),
                        int.Parse(reportTemplateId),
                        int.Parse(scenarioId),
                        !docClose, newDocToUploadPath);

                    Globals.Ribbons.MainRibbon.shared.DoSyncProcess(syncModel);
                }

            }
            catch (Exception exception)
            {
                Globals.ThisAddIn.SilentSave = false;
                //Send exception
                ExceptionPublisher.PublishEx(exception, true);
            }
            return reOpenDoc;
        }
        /// <summary>
        /// Saves the document as .DOCX under Settings.RootDirectory plus folder, named by fileName
        /// or by a new GUID, and returns the full path. The root and folder are joined by plain
        /// concatenation, so RootDirectory must end with a separator: a root of C:\Data\ with the
        /// folder UploadDocuments gives C:\Data\UploadDocuments\ followed by the GUID name and
        /// .DOCX.
        /// </summary>
        public static string AutoSave(Microsoft.Office.Interop.Word.Document currentDocument, string folder, string fileName = null)
        {
            string pathToSave = Settings.RootDirectory + folder;
            // Create new folder if nessasery
            if (!System.IO.Directory.Exists(pathToSave))
            {
                System.IO.Directory.CreateDirectory(pathToSave);
            }

            //Save the document in the new folder
            var newFullPathName = "";

            try
            {
                // Create the folder if any case if doesn't exist
                if (!System.IO.Directory.Exists(pathToSave))
                {
                    System.IO.Directory.CreateDirectory(pathToSave);
                }

                // Create new Guid name
                String newFileName = Guid.NewGuid().ToString();
                // A supplied fileName should carry no extension, since .DOCX is appended to every
                // path.
                if (fileName != null)
                {
                    pathToSave = System.IO.Path.Combine(pathToSave, fileName);
                }
                else
                {
                    pathToSave = System.IO.Path.Combine(pathToSave, newFileName);
                }

                // A failed save returns "", so callers get no path without a file behind it.
                newFullPathName = pathToSave + ".DOCX";

                currentDocument.SaveAs(newFullPathName);
            }

            catch (Exception exception)
            {
                newFullPathName = "";
                //Send exception
                ExceptionPublisher.PublishEx(exception, true);
            }

            return newFullPathName;
        }
    }
}
