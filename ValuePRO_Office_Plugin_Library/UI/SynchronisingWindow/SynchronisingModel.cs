/*
 * Immutable description of one upload: SharedRibbon.DoSyncProcess puts JobId, ReportTemplateId and
 * ScenarioId into the service path and reads the file at DocumentPath. Every value is set once by
 * the constructor; ReOpenDoc is carried but not read there.
 */
namespace ValuePRO_Office_Plugin_Library.UI.SynchronisingWindow
{
    /// <summary>
    /// The synchronising step: which job's document to upload, and from where.
    /// </summary>
    public class SynchronisingModel
    {
        public SynchronisingModel(int jobId, int reportTemplateId, int scenarioId, bool reOpenDoc, string documentPath)
        {
            JobId = jobId;
            ReportTemplateId = reportTemplateId;
            ScenarioId = scenarioId;
            ReOpenDoc = reOpenDoc;
            DocumentPath = documentPath;
        }

        public int JobId { get; }
        public int ReportTemplateId { get; }
        public int ScenarioId { get; }
        public bool ReOpenDoc { get; }
        public string DocumentPath { get; }
    }
}
