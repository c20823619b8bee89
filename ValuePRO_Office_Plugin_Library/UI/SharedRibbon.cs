using System.IO;
using System.Net;
using ValuePRO_Office_Plugin_Library.Common;
using ValuePRO_Office_Plugin_Library.UI.SynchronisingWindow;

namespace ValuePRO_Office_Plugin_Library.UI
{
    /// <summary>
    /// The ribbon's work that the Office add-ins share.
    /// </summary>
    public class SharedRibbon
    {
        /// <summary>
        /// Uploads the document to the service for its job, report template and scenario; a failed
        /// upload throws.
        /// </summary>
        public void DoSyncProcess(SynchronisingModel model)
        {
            using (var client = new WebClient())
            {
                client.UploadData($"{Settings.ServiceUrl}jobs/{model.JobId}/templates/{model.ReportTemplateId}/scenarios/{model.ScenarioId}/document",
                    "PUT", File.ReadAllBytes(model.DocumentPath));
            }
        }
    }
}
